/*
 * Represents one location suggestion with a label, value, type and coordinates, plus a suggested
 * city name.
 */
namespace Briralix.DriverMobile.Services.Models
{
    public class LocationModel
    {
        public string CitySuggested { get; set; }

        public string label { get; set; }
        public double lat { get; set; }
        public double lon { get; set; }
        public string value { get; set; }
        public string type { get; set; }
    }
}
