/*
 * Describes an amount of loyalty bonus that expires in a given year and month for a carrier.
 */
namespace Briralix.DriverMobile.Services.Models
{
    public class LoyaltyBonusExpiry
    {
        public int expiryYear { get; set; }
        public int expiryMonth { get; set; }
        public int amountToExpire { get; set; }
        public string carrierCode { get; set; }
        public int denomination { get; set; }
    }
}
