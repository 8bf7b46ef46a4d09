/*
 * Holds one address lookup result: coordinates as doubles plus city, state and zip code strings.
 */
namespace Briralix.DriverMobile.Services.Dto
{
    public class AddressCompletion
    {
        public double latitude { get; set; }

        public double longitude { get; set; }

        public string city { get; set; }

        public string state { get; set; }

        public string zipCode { get; set; }
    }
}
