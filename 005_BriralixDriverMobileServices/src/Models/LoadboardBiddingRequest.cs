/*
 * Carries a bid on a load board entry: the amount, load, order and carrier identifiers, contact
 * emails, status strings, and eligibility and region flags.
 */
namespace Briralix.DriverMobile.Services.Models
{
    public class LoadboardBiddingRequest
    {
        /// <summary>
        /// Nullable, unlike SubmittingBidRequest.amount, so a request can be built without an
        /// amount.
        /// </summary>
        public decimal? amount { get; set; }
        public string comments { get; set; }
        public string loadId { get; set; }
        public string carrierId { get; set; }
        public string orderId { get; set; }
        public string email { get; set; }
        public string tenderStatus { get; set; }
        public string responseStatus { get; set; }
        public bool isEligible { get; set; }
        public string briralixContactEmail { get; set; }
        public string carrierName { get; set; }
        public bool isEurope { get; set; }
        public string TransactionFlag { get; set; }
        public string PriceSourceCode { get; set; }
    }
}
