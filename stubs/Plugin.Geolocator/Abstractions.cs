// Stand-in for Plugin.Geolocator (Plugin.Geolocator.Abstractions): the position and listener
// types the app uses.
using System;

namespace Plugin.Geolocator.Abstractions
{
    public class Position
    {
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public double Altitude { get; set; }
        public double Accuracy { get; set; }
        public double AltitudeAccuracy { get; set; }
        /// <summary>Degrees clockwise from north.</summary>
        public double Heading { get; set; }
        /// <summary>Metres per second.</summary>
        public double Speed { get; set; }
    }

    public class PositionEventArgs : EventArgs
    {
        public PositionEventArgs(Position position)
        {
            Position = position;
        }

        public Position Position { get; }
    }

    /// <summary>What PositionError carries; this stand-in never raises errors.</summary>
    public class PositionErrorEventArgs : EventArgs
    {
    }

    public enum ActivityType
    {
        AutomotiveNavigation
    }

    /// <summary>iOS power settings; the stand-in keeps them and goes by the interval and distance alone.</summary>
    public class ListenerSettings
    {
        public ActivityType ActivityType { get; set; }
        public bool AllowBackgroundUpdates { get; set; }
        public bool DeferLocationUpdates { get; set; }
        public double? DeferralDistanceMeters { get; set; }
        public TimeSpan? DeferralTime { get; set; }
        public bool ListenForSignificantChanges { get; set; }
        public bool PauseLocationUpdatesAutomatically { get; set; }
    }
}
