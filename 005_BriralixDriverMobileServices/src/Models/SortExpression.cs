/*
 * Chooses a sort: either by a named column, or by geo distance from a latitude and longitude in
 * the given unit. Coordinates default to 0 when unset.
 */
namespace Briralix.DriverMobile.Services.Models
{
    public class SortExpression
    {
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public string DistanceUnit { get; set; }
        public bool IsGeoDistanceSort { get; set; }
        public string Column { get; set; }
        public bool IsDescendingSort { get; set; }
    }
}
