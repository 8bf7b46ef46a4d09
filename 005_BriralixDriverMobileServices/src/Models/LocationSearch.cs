/*
 * Wraps the text of a location lookup in a single property.
 */
namespace Briralix.DriverMobile.Services.Models
{
    public class LocationSearch
    {
        public string searchString { get; set; }

    }
}
