/*
 * Pairs a user name with a loyalty alert type code.
 */
namespace Briralix.DriverMobile.Services.Models
{
    public class LoyaltyNotificationRequest
    {
        public string LoyaltyAlertTypeCode { get; set; }
        public string UserName { get; set; }
    }
}
