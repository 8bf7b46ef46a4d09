/*
 * Defines a Prism pub/sub event and the payload it publishes for a geographic position fix. The
 * payload holds latitude, longitude, altitude, their accuracies, heading and speed, all set once
 * through the constructor.
 */
using Prism.Events;

namespace Briralix.DriverMobile.Common.Events
{
    public class GeoPositionChangedEvent : PubSubEvent<GeoPositionChangedEventData>
    {
        public GeoPositionChangedEvent() : base() { }
    }

    /// <summary>
    /// The setters are private and only the constructor assigns them, so subscribers cannot change
    /// a published snapshot.
    /// </summary>
    public class GeoPositionChangedEventData
    {
        public GeoPositionChangedEventData(
            double latitude,
            double longitude,
            double altitude,
            double accuracy,
            double altitudeAccuracy,
            double heading,
            double speed)
        {
            Latitude = latitude;
            Longitude = longitude;
            Altitude = altitude;
            Accuracy = accuracy;
            AltitudeAccuracy = altitudeAccuracy;
            Heading = heading;
            Speed = speed;
        }

        public double Latitude { get; private set; }
        public double Longitude { get; private set; }
        public double Altitude { get; private set; }
        public double Accuracy { get; private set; }
        public double AltitudeAccuracy { get; private set; }
        public double Heading { get; private set; }
        public double Speed { get; private set; }
    }
}
