// Stand-in for Xamarin.Essentials (device APIs): Geolocation, the position of device.json or
// $BRIRALIX_LOCATION (see DeviceState). No position set means no fix: null, as a device without one.
using System;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public enum GeolocationAccuracy
    {
        Medium
    }

    public class GeolocationRequest
    {
        public GeolocationRequest(GeolocationAccuracy accuracy, TimeSpan timeout)
        {
            DesiredAccuracy = accuracy;
            Timeout = timeout;
        }

        public GeolocationAccuracy DesiredAccuracy { get; set; }
        public TimeSpan Timeout { get; set; }
    }

    public static class Geolocation
    {
        /// <summary>The position as last set on the phone, stamped with when it was set.</summary>
        public static Task<Location> GetLastKnownLocationAsync() => Task.FromResult(DeviceState.ReadLocation());

        /// <summary>A fresh fix: the current position, stamped now.</summary>
        public static Task<Location> GetLocationAsync(GeolocationRequest request)
        {
            var location = DeviceState.ReadLocation();
            if (location != null)
                location.Timestamp = DateTimeOffset.UtcNow;
            return Task.FromResult(location);
        }
    }
}
