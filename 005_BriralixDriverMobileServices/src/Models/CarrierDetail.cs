/*
 * Carrier profile data: name, MC and DOT numbers, an active flag and an address with optional
 * coordinates.
 */
namespace Briralix.DriverMobile.Services.Models
{
    public partial class CarrierDetail
    {
        public CarrierAddress CarrierAddress { get; set; }

        /// <summary>
        /// IsActive is nullable, so an unknown state reads as null rather than false.
        /// </summary>
        public bool? IsActive { get; set; }

        public string McNumber { get; set; }

        public string DotNumber { get; set; }

        public string CarrierName { get; set; }
    }

    public partial class CarrierAddress
    {
        public string CarrierCode { get; set; }

        public string Address1 { get; set; }

        public string Address2 { get; set; }

        public string CountryCode { get; set; }

        public string City { get; set; }

        public string PostalCode { get; set; }

        public string StateCode { get; set; }

        /// <summary>
        /// Coordinates here are nullable decimals, while City and LoadStop use doubles.
        /// </summary>
        public decimal? Latitude { get; set; }

        public decimal? Longitude { get; set; }
    }
}
