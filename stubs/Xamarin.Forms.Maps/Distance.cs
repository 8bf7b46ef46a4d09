// Stand-in for Xamarin.Forms.Maps' Distance: a length kept in metres.
namespace Xamarin.Forms.Maps
{
    public struct Distance
    {
        private const double MetresPerMile = 1609.344;

        private Distance(double meters)
        {
            Meters = meters;
        }

        public double Meters { get; }

        public static Distance FromMiles(double miles)
        {
            return new Distance(miles * MetresPerMile);
        }
    }
}
