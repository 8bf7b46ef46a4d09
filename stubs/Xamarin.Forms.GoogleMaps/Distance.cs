// Stand-in for Xamarin.Forms.GoogleMaps' Distance: a length kept in metres.
namespace Xamarin.Forms.GoogleMaps
{
    public struct Distance
    {
        private const double MetresPerMile = 1609.344;

        private Distance(double meters)
        {
            Meters = meters;
        }

        public double Meters { get; }

        public static Distance FromMeters(double meters)
        {
            return new Distance(meters);
        }

        public static Distance FromMiles(double miles)
        {
            return new Distance(miles * MetresPerMile);
        }
    }
}
