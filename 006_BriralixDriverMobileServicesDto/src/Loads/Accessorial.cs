/*
 * One extra charge on a load; amount is nullable, so a missing amount stays null.
 */
namespace Briralix.DriverMobile.Services.Dto.Loads
{
    public class Accessorial
    {
        public double? amount { get; set; }

        public string currency { get; set; }

        public string name { get; set; }

        public string description { get; set; }
    }
}
