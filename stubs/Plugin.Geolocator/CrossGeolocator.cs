// Stand-in for Plugin.Geolocator: CrossGeolocator.Current listens to the position of the device
// stand-in (device.json / $BRIRALIX_LOCATION, through Xamarin.Essentials.Geolocation). While
// listening it reads the position every minimum interval and raises PositionChanged on the
// first fix and whenever the position has moved at least the minimum distance.
using System;
using System.Threading;
using System.Threading.Tasks;
using Plugin.Geolocator.Abstractions;
using Xamarin.Essentials;

namespace Plugin.Geolocator
{
    public static class CrossGeolocator
    {
        public static GeolocatorImplementation Current { get; } = new GeolocatorImplementation();
    }

    public class GeolocatorImplementation
    {
        private readonly object _gate = new object();
        private readonly object _polling = new object();
        private Timer _timer;
        private double _minimumDistance;
        private bool _includeHeading;
        private Position _last;
        private DateTimeOffset _lastTime;

        public event EventHandler<PositionEventArgs> PositionChanged;

        /// <summary>The device stand-in has no failing provider, so this is never raised.</summary>
        public event EventHandler<PositionErrorEventArgs> PositionError;

        // The stand-in phone always has a location provider, switched on; whether it has a
        // position yet is up to the phone's `location` command.
        public bool IsGeolocationAvailable => true;
        public bool IsGeolocationEnabled => true;

        public bool IsListening
        {
            get { lock (_gate) return _timer != null; }
        }

        public Task<bool> StartListeningAsync(TimeSpan minimumTime, double minimumDistance, bool includeHeading = false, ListenerSettings listenerSettings = null)
        {
            if (minimumTime <= TimeSpan.Zero)
                throw new ArgumentOutOfRangeException(nameof(minimumTime));
            lock (_gate)
            {
                if (_timer != null)
                    return Task.FromResult(false);
                _minimumDistance = minimumDistance;
                _includeHeading = includeHeading;
                _last = null;
                // First read at once, then one every interval.
                _timer = new Timer(_ => Poll(), null, TimeSpan.Zero, minimumTime);
            }
            return Task.FromResult(true);
        }

        public Task<bool> StopListeningAsync()
        {
            lock (_gate)
            {
                if (_timer == null)
                    return Task.FromResult(true);
                _timer.Dispose();
                _timer = null;
            }
            return Task.FromResult(true);
        }

        private void Poll()
        {
            // Skip a tick that comes while the previous one still runs.
            if (!Monitor.TryEnter(_polling))
                return;
            try
            {
                var location = Geolocation.GetLastKnownLocationAsync().Result;
                if (location == null)
                    return;

                var now = DateTimeOffset.UtcNow;
                var position = new Position { Latitude = location.Latitude, Longitude = location.Longitude };
                var previous = _last;
                if (previous != null)
                {
                    var metres = Distance(previous.Latitude, previous.Longitude, position.Latitude, position.Longitude);
                    if (metres < _minimumDistance || metres == 0)
                        return;
                    var seconds = (now - _lastTime).TotalSeconds;
                    position.Speed = seconds > 0 ? metres / seconds : 0;
                    if (_includeHeading)
                        position.Heading = Bearing(previous.Latitude, previous.Longitude, position.Latitude, position.Longitude);
                }
                _last = position;
                _lastTime = now;
                PositionChanged?.Invoke(this, new PositionEventArgs(position));
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("Plugin.Geolocator stand-in: " + ex.Message);
            }
            finally
            {
                Monitor.Exit(_polling);
            }
        }

        private const double EarthRadiusMetres = 6371000;

        private static double Radians(double degrees) => degrees * Math.PI / 180;

        /// <summary>Great-circle distance in metres (haversine).</summary>
        private static double Distance(double lat1, double lon1, double lat2, double lon2)
        {
            var dLat = Radians(lat2 - lat1);
            var dLon = Radians(lon2 - lon1);
            var a = Math.Sin(dLat / 2) * Math.Sin(dLat / 2)
                  + Math.Cos(Radians(lat1)) * Math.Cos(Radians(lat2)) * Math.Sin(dLon / 2) * Math.Sin(dLon / 2);
            return 2 * EarthRadiusMetres * Math.Asin(Math.Min(1, Math.Sqrt(a)));
        }

        /// <summary>Initial bearing from the first point to the second, degrees clockwise from north.</summary>
        private static double Bearing(double lat1, double lon1, double lat2, double lon2)
        {
            var dLon = Radians(lon2 - lon1);
            var y = Math.Sin(dLon) * Math.Cos(Radians(lat2));
            var x = Math.Cos(Radians(lat1)) * Math.Sin(Radians(lat2)) - Math.Sin(Radians(lat1)) * Math.Cos(Radians(lat2)) * Math.Cos(dLon);
            return (Math.Atan2(y, x) * 180 / Math.PI + 360) % 360;
        }
    }
}
