/*
 * Holds coordinates with a mile radius, together with postal code, city and state fields, for
 * filtering by location.
 */
namespace Briralix.DriverMobile.Services.Models
{
    public class LocationFilterRequest
    {
        public double latitude { get; set; }
        public double longitude { get; set; }
        public int radiusMiles { get; set; }
        public string postalCode { get; set; }
        public string city { get; set; }
        public string state { get; set; }
    }
}
