using Android.App;
using Briralix.DriverMobile.Common;
using Briralix.DriverMobile.Common.Events;
using Briralix.DriverMobile.Services.Helpers;
using Briralix.DriverMobile.Services.Implementation;
using Plugin.Geofence;
using Prism;
using Prism.Events;
using Prism.Ioc;

namespace Briralix.DriverMobile.Droid
{
    /// <summary>
    /// Starts the Android-side services of the app.
    /// </summary>
    public static class ServicesHelper
    {
        /// <summary>
        /// What the location service does on Android: gives the geofence plugin the app's
        /// listener, and starts tracking, which listens to the device's position and publishes
        /// each fix to the app as a GeoPositionChangedEvent.
        /// </summary>
        public static void StartLocationTrackingService(Activity activity)
        {
            CrossGeofence.Initialize<CrossGeofenceListener>();
            var events = PrismApplicationBase.Current?.Container?.Resolve<IEventAggregator>();
            if (events != null)
            {
                var positionEvent = events.GetEvent<GeoPositionChangedEvent>();
                _ = new TrackingService(new GeoLocationConfiguration(positionEvent), positionEvent).StartOrUpdateTracking();
            }
        }
    }
}
