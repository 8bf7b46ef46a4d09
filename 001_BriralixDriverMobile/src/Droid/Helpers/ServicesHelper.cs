using Android.App;
using Briralix.DriverMobile.Common;
using Briralix.DriverMobile.Common.Events;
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
        /// What the location service does on Android: listens to the device's position and
        /// publishes each fix to the app as a GeoPositionChangedEvent.
        /// </summary>
        public static void StartLocationTrackingService(Activity activity)
        {
            var events = PrismApplicationBase.Current?.Container?.Resolve<IEventAggregator>();
            if (events != null)
                _ = new GeoLocationConfiguration(events.GetEvent<GeoPositionChangedEvent>()).StartOrUpdate();
        }
    }
}
