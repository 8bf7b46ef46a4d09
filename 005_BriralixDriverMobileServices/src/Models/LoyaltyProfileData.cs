/*
 * Holds a user's loyalty and redeemed point figures, both as strings.
 */
namespace Briralix.DriverMobile.Services.Models
{
    public class LoyaltyProfileData
    {
        public string userName { get; set; }
        public string loyaltyPoints { get; set; }
        public string redeemedPoints { get; set; }
    }
}
