// Stand-in for Plugin.Geofence: CrossGeofence.Current monitors circular regions. A device would
// watch the position itself; here the app reports each new position through
// CrossGeofence.GeofenceListener.OnLocationChanged (as GPSTrackingService does), so that property
// hands out a relay: it gives the position to Current, which measures (haversine) each monitored
// region against it and tells the app's listener of every entry and exit, then passes the
// position on to the app's listener.
// Like an Android device, a region whose first position is already inside reports Entered; one
// that starts outside reports nothing until it is entered.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Plugin.Geofence
{
    public static class CrossGeofence
    {
        private static IGeofenceListener _appListener;
        private static readonly IGeofenceListener Relay = new ListenerRelay();

        public static GeofenceImplementation Current { get; } = new GeofenceImplementation();

        /// <summary>The relay to the listener given to Initialize.</summary>
        public static IGeofenceListener GeofenceListener => Relay;

        /// <summary>Sets the app's listener, made once here, that hears about every region.</summary>
        public static void Initialize<T>() where T : IGeofenceListener, new()
        {
            _appListener = new T();
        }

        internal static IGeofenceListener AppListener => _appListener;

        private sealed class ListenerRelay : IGeofenceListener
        {
            public void OnLocationChanged(GeofenceLocation location)
            {
                Current.CheckRegions(location);
                _appListener?.OnLocationChanged(location);
            }

            public void OnMonitoringStarted(string identifier) => _appListener?.OnMonitoringStarted(identifier);
            public void OnMonitoringStopped() => _appListener?.OnMonitoringStopped();
            public void OnMonitoringStopped(string identifier) => _appListener?.OnMonitoringStopped(identifier);
            public void OnRegionStateChanged(GeofenceResult result) => _appListener?.OnRegionStateChanged(result);
            public void OnError(string error) => _appListener?.OnError(error);
            public void OnAppStarted() => _appListener?.OnAppStarted();
        }
    }

    public class GeofenceImplementation
    {
        private readonly object _gate = new object();
        private readonly Dictionary<string, GeofenceCircularRegion> _regions = new Dictionary<string, GeofenceCircularRegion>();
        private readonly Dictionary<string, GeofenceTransition> _states = new Dictionary<string, GeofenceTransition>();

        /// <summary>The last position reported, or null before the first.</summary>
        public GeofenceLocation LastKnownLocation { get; private set; }

        /// <summary>Starts (or restarts) watching a region, measured at once if a position is known.</summary>
        public void StartMonitoring(GeofenceCircularRegion region)
        {
            GeofenceLocation known;
            lock (_gate)
            {
                _regions[region.Id] = region;
                _states[region.Id] = GeofenceTransition.Unknown;
                known = LastKnownLocation;
            }
            CrossGeofence.AppListener?.OnMonitoringStarted(region.Id);
            if (known != null)
                Report(Measure(known, region.Id));
        }

        public void StopMonitoringAllRegions()
        {
            List<string> ids;
            lock (_gate)
            {
                ids = _regions.Keys.ToList();
                _regions.Clear();
                _states.Clear();
            }
            var listener = CrossGeofence.AppListener;
            foreach (var id in ids)
                listener?.OnMonitoringStopped(id);
            listener?.OnMonitoringStopped();
        }

        internal void CheckRegions(GeofenceLocation location)
        {
            List<string> ids;
            lock (_gate)
            {
                LastKnownLocation = new GeofenceLocation
                {
                    Latitude = location.Latitude,
                    Longitude = location.Longitude,
                    Date = location.Date == default ? DateTime.Now : location.Date,
                    Accuracy = location.Accuracy
                };
                ids = _regions.Keys.ToList();
            }
            Report(Measure(location, ids.ToArray()));
        }

        /// <summary>Records each region's side of its border at this position; returns the crossings to report.</summary>
        private List<GeofenceResult> Measure(GeofenceLocation location, params string[] ids)
        {
            var results = new List<GeofenceResult>();
            lock (_gate)
            {
                foreach (var id in ids)
                {
                    if (!_regions.TryGetValue(id, out var region))
                        continue;
                    var inside = Distance(location.Latitude, location.Longitude, region.Latitude, region.Longitude) <= region.Radius;
                    var now = inside ? GeofenceTransition.Entered : GeofenceTransition.Exited;
                    var before = _states[id];
                    if (now == before)
                        continue;
                    _states[id] = now;
                    if (before == GeofenceTransition.Unknown && !inside)
                        continue;
                    if ((inside && region.NotifyOnEntry) || (!inside && region.NotifyOnExit))
                        results.Add(new GeofenceResult(id, now));
                }
            }
            return results;
        }

        private static void Report(List<GeofenceResult> results)
        {
            var listener = CrossGeofence.AppListener;
            if (listener == null)
                return;
            foreach (var result in results)
                listener.OnRegionStateChanged(result);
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
    }
}
