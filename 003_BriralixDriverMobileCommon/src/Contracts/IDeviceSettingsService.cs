/*
 * Platform contract for opening settings screens, checking location, network and version state,
 * and starting or stopping location updates.
 */
using System.Threading.Tasks;

namespace Briralix.DriverMobile.Common.Contracts
{
    public interface IDeviceSettingsService
    {
        void OpenDeviceSettings();
        bool CheckLocationSettings();
        string CheckAppVersion();
        bool isNetworkReachable();
        void StopLocationServices();
        void StartLocationServices();
        void StartMonitoringSignificantLocationUpdates();
        string CheckVersionNumber();
        /// <summary>
        /// The only asynchronous check here, so callers must await it.
        /// </summary>
        Task<bool> IsLocationServiceSetToAlways();
        bool IsDeviceLocationEnabled();
        void OpenAppSettings();
        bool IsAndroid13();
    }
}
