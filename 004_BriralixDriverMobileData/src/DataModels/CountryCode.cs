/*
 * Wraps one country name code string, which the constructor sets and callers may later overwrite.
 */
namespace Briralix.DriverMobile.Data.DataModels
{
    public class CountryCode
    {
        public string CountryNameCode { get; set; }

        public CountryCode(string countryNameCode)
        {
            CountryNameCode = countryNameCode;
        }
    }
}
