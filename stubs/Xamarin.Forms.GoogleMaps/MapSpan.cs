// Stand-in for Xamarin.Forms.GoogleMaps' MapSpan: the region a map shows, a centre with the
// degrees of latitude and longitude it spans.
using System;

namespace Xamarin.Forms.GoogleMaps
{
    public sealed class MapSpan
    {
        /// <summary>Metres along one degree of latitude (mean earth radius 6,371 km).</summary>
        private const double MetresPerDegree = 6371000 * Math.PI / 180;

        internal MapSpan(Position center, double latitudeDegrees, double longitudeDegrees)
        {
            Center = center;
            LatitudeDegrees = latitudeDegrees;
            LongitudeDegrees = longitudeDegrees;
        }

        internal Position Center { get; }

        internal double LatitudeDegrees { get; }

        internal double LongitudeDegrees { get; }

        /// <summary>
        /// The span reaching radius from center in every direction; a degree of longitude is
        /// shorter away from the equator, so the span takes more of them.
        /// </summary>
        public static MapSpan FromCenterAndRadius(Position center, Distance radius)
        {
            var latitudeDegrees = Math.Min(2 * radius.Meters / MetresPerDegree, 180);
            var longitudeDegrees = Math.Min(latitudeDegrees / Math.Cos(center.Latitude * Math.PI / 180), 360);
            return new MapSpan(center, latitudeDegrees, Math.Abs(longitudeDegrees));
        }
    }
}
