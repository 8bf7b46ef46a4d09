using System.Threading.Tasks;

namespace Briralix.DriverMobile.Services
{
    /// <summary>
    /// Short messages shown to the driver over the current page, by the platform.
    /// </summary>
    public interface IAlertService
    {
        Task ShowErrorAsync(string message);

        Task ShowSuccessAsync(string message);

        Task ShowWarningAsync(string message);
    }
}
