// Stand-in for Plugin.Geofence: the region, location, result and listener types the app uses.
using System;

namespace Plugin.Geofence
{
    public enum GeofenceTransition
    {
        Entered,
        Exited,
        Unknown
    }

    public class GeofenceLocation
    {
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public DateTime Date { get; set; }
        public double Accuracy { get; set; }
    }

    public class GeofenceResult
    {
        public GeofenceResult(string regionId, GeofenceTransition transition)
        {
            RegionId = regionId;
            Transition = transition;
        }

        public string RegionId { get; }
        public GeofenceTransition Transition { get; }
    }

    /// <summary>A circle around a point; radius in metres.</summary>
    public class GeofenceCircularRegion
    {
        /// <param name="notifyOnStay">Stays are not reported by this stand-in.</param>
        /// <param name="persistent">Nothing outlives the process in this stand-in.</param>
        public GeofenceCircularRegion(string id, double centerLatitude, double centerLongitude, double radius,
            bool notifyOnEntry, bool notifyOnExit, bool notifyOnStay, bool showNotification, bool persistent,
            bool showEntryNotification, bool showExitNotification, bool showStayNotification)
        {
            Id = id;
            Latitude = centerLatitude;
            Longitude = centerLongitude;
            Radius = radius;
            NotifyOnEntry = notifyOnEntry;
            NotifyOnExit = notifyOnExit;
            ShowNotification = showNotification;
            ShowEntryNotification = showEntryNotification;
            ShowExitNotification = showExitNotification;
            ShowStayNotification = showStayNotification;
        }

        public string Id { get; }
        public double Latitude { get; }
        public double Longitude { get; }
        public double Radius { get; }
        public bool NotifyOnEntry { get; set; }
        public bool NotifyOnExit { get; set; }
        // The stand-in phone shows no system notifications; these are kept as set.
        public bool ShowNotification { get; set; }
        public bool ShowEntryNotification { get; set; }
        public bool ShowExitNotification { get; set; }
        public bool ShowStayNotification { get; set; }
    }

    /// <summary>What the app implements to hear about monitoring and region transitions.</summary>
    public interface IGeofenceListener
    {
        void OnMonitoringStarted(string identifier);
        void OnMonitoringStopped();
        void OnMonitoringStopped(string identifier);
        void OnRegionStateChanged(GeofenceResult result);
        void OnError(string error);
        void OnAppStarted();
        void OnLocationChanged(GeofenceLocation location);
    }
}
