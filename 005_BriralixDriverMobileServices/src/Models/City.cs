/*
 * A suggested city with name, state, country and coordinates. Latitude and Longitude are
 * non-nullable doubles that default to 0.
 */
namespace Briralix.DriverMobile.Services.Models
{
    public class City
    {
        public string CitySuggested { get; set; }
        public string CityName { get; set; }
        public string StateCode { get; set; }
        public string CountryCode { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }
}
