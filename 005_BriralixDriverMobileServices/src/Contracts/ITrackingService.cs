/*
 * Declares one awaitable call that starts or updates tracking.
 */
using Briralix.DriverMobile.Data;
using System.Threading.Tasks;

namespace Briralix.DriverMobile.Services.Contracts
{
    public interface ITrackingService
    {
        Task StartOrUpdateTracking();
    }
}
