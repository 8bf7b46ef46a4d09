/*
 * Names a load, a user and an order source for a loyalty transaction, with a true/false
 * transaction state.
 */
namespace Briralix.DriverMobile.Services.Models
{
    public class LoyaltyTransactionRequest
    {
        public string loadIdentifier { get; set; }
        public string userName { get; set; }
        public string orderSource { get; set; }
        public bool transactionState { get; set; }
    }
}
