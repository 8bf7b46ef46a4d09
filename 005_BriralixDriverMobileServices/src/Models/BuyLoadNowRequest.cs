/*
 * Request body for buying a load at a set price, naming the order, work order, carrier and
 * contacts. buyPrice and tefPrice are nullable, so null stays distinct from a zero price.
 */
namespace Briralix.DriverMobile.Services.Models
{
    public class BuyLoadNowRequest
    {
        public decimal? buyPrice { get; set; }
        public string workOrderIdentifier { get; set; }
        public string orderIdentifier { get; set; }
        public string email { get; set; }
        public string CarrierId { set; get; }
        public decimal? tefPrice { get; set; }
        public bool isEligible { get; set; }
        public string briralixContactEmail { get; set; }
        public string carrierName { get; set; }

        public string TransactionFlag { get; set; }

        public string PriceSourceCode { get; set; }

        public string wtpEntityId { get; set; }
    }
}
