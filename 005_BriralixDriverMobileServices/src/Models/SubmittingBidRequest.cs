/*
 * Carries a bid submission. It holds the amount, load, order and carrier identifiers, contact
 * details, offer and tender status strings, and eligibility and region flags, with two defaults
 * set at construction.
 */
namespace Briralix.DriverMobile.Services.Models
{
    public class SubmittingBidRequest
    {
        /// <summary>
        /// Non-nullable decimals, so both read 0 when unset.
        /// </summary>
        public decimal amount { get; set; }
        public decimal dmp { get; set; }
        public string salesRepName { get; set; }
        public string comments { get; set; }
        public string loadId { get; set; }
        public string carrierId { get; set; }
        public string email { get; set; }
        public string orderId { get; set; }
        public string briralixContactEmail { get; set; }
        public string carrierName { get; set; }
        public string transactionFlag { get; set; }
        public string priceSourceCode { get; set; }
        public string driverName { get; set;}
        public string phoneNumber { get; set; }
        public string offerStatus { get; set; }
        public string tenderStatus { get; set; }
        /// <summary>
        /// Starts true on every new instance, so a caller must set false explicitly.
        /// </summary>
        public bool isEligible { get; set; } = true; 
        /// <summary>
        /// Nullable but initialised to false, so it is null only if a caller sets null.
        /// </summary>
        public bool? isEurope { get; set; } = false;
        public string wtpEntityId { get; set; }

        /// <summary>
        /// Left null unless set, with no initialiser.
        /// </summary>
        public bool? IsManuallyAccepted { get; set; }

    }
}
