// Stand-in for Xamarin.Essentials (device APIs): Location, a position fix.
using System;
using System.Globalization;

namespace Xamarin.Essentials
{
    public class Location
    {
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public double? Altitude { get; set; }
        public double? Accuracy { get; set; }
        public double? Speed { get; set; }
        public DateTimeOffset Timestamp { get; set; }

        // The app writes locations into its logs.
        public override string ToString() => string.Format(CultureInfo.InvariantCulture,
            "Latitude: {0}, Longitude: {1}, Altitude: {2}, Accuracy: {3}, Speed: {4}, Date (UTC): {5:u}",
            Latitude, Longitude, Altitude, Accuracy, Speed, Timestamp.UtcDateTime);
    }
}
