/*
 * Declares a yes-or-no check of whether an app is installed.
 */
namespace Briralix.DriverMobile.Services.Contracts
{
    public interface ICheckApplicationInstallationStatus
    {
        bool CheckIfApplicationIsInstalled(string uri, string packageName);
    }
}
