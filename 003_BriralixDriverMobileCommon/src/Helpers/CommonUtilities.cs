using System.Threading.Tasks;
using Briralix.DriverMobile.Common.Contracts;
using Xamarin.Forms;

namespace Briralix.DriverMobile.Common.Helpers
{
    /// <summary>
    /// Helpers shared by the services and pages.
    /// </summary>
    public class CommonUtilities
    {
        /// <summary>
        /// The tracking state shown in the GPS banner and saved as the driver's last tracking status.
        /// </summary>
        public enum GpsBannerStatus
        {
            ContinuousGPSTracking,
            GhostMode,
            Driving,
            BreakStart,
            TrackingOnBreak,
            TrackingDelayed
        }

        /// <summary>
        /// True when the device's location services are off, so no position can be tracked.
        /// </summary>
        public static Task<bool> IsGpsTrackingDisabled()
        {
            var deviceSettings = DependencyService.Get<IDeviceSettingsService>();
            return Task.FromResult(deviceSettings == null || !deviceSettings.CheckLocationSettings());
        }
    }
}
