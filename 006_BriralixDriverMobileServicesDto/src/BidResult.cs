/*
 * Carries one bid on a load: route endpoints, equipment, contact details, offered and
 * counter-offered amounts each with its own currency code, pickup and delivery windows, and status
 * and eligibility flags. No member computes or checks anything; the object only moves values
 * between layers.
 */
using System;

namespace Briralix.DriverMobile.Services.Dto
{
    public  class BidResult
    {
        public string destinationCity { get; set; }

        public string destinationState { get; set; }

        public string destinationStateCode { get; set; }

        public string equipmentType { get; set; }

        public string carrierRepUserName { get; set; }

        public string carrierContactName { get; set; }

        public string carrierContactPhone { get; set; }

        public double buyPrice { get; set; }

        public string buyPriceCurrencyCode { get; set; }

        public DateTime? bidSubmittedDate { get; set; }

        /// <summary>
        /// bidSubmittedDateTime, createdDateTime and originState are typed object, so they take
        /// whatever value shape is assigned and callers must check the runtime type before use.
        /// </summary>
        public object bidSubmittedDateTime { get; set; }

        public int responseStatusId { get; set; }

        public DateTime? createdDate { get; set; }

        public string originZipCode { get; set; }

        public object createdDateTime { get; set; }

        public string originCountry { get; set; }

        public object originState { get; set; }

        public int orderId { get; set; }

        public int tenderId { get; set; }

        public int tenantId { get; set; }

        public string orderCode { get; set; }

        public string tripId { get; set; }

        public string tripCode { get; set; }

        public double offerTransactionAmount { get; set; }

        public string offerCurrencyCode { get; set; }

        /// <summary>
        /// Nullable, unlike offerTransactionAmount, so null means no counter amount is present;
        /// isCounterOffer is a separate flag and is not derived from this value.
        /// </summary>
        public double? counterOfferTransactionAmount { get; set; }

        public string counterOfferCurrencyCode { get; set; }

        public string comments { get; set; }

        public DateTime? pickUpDateTime { get; set; }

        public DateTime? PickUpLateDateTime { get; set; }

        public DateTime? deliveryDateTime { get; set; }

        public DateTime? DeliveryLateDateTime { get; set; }

        public string originCity { get; set; }

        public string originStateCode { get; set; }

        public bool isCounterOffer { get; set; }

        public string status { get; set; }

        public bool IsValidationRequired { get; set; }

        public bool IsValidationComplete { get; set; }

        public string PriceSourceCode { get; set; }

        public string TimeZoneCode { get; set; }


        /// <summary>
        /// The nullable bools from here on keep an absent value (null) apart from an explicit
        /// false, so callers test HasValue or compare with true.
        /// </summary>
        public bool? IsBidOnly { get; set; }


        /// <summary>
        /// These rates are decimals while buyPrice and the offer amounts are doubles, so combining
        /// them needs an explicit conversion.
        /// </summary>
        public decimal? GenericDMPRate { get; set; }


        public decimal? DMPRate { get; set; }


        public string TripCode { get; set; }


        public bool? IsAppointmentConfirmed { get; set; }


        public bool? IsEligibleForBuyItNow { get; set; }


        public string BriralixContactEmail { get; set; }


        public string BriralixContactName { get; set; }

        public string WtpEntityId { get; set; }


        public bool? IsManuallyAccepted { get; set; }
    }
}
