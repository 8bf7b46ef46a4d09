/*
 * Holds the full detail of one searched load: time windows, distances and rates as strings, pickup
 * and delivery places with time zone codes and coordinates, contact details, pricing, bid status
 * and several requirement lists. Nothing here parses or validates; it only carries values between
 * the service and the app.
 */
using System.Collections.Generic;
using Briralix.DriverMobile.Services.Dto.Loads;
using Xamarin.Forms;
namespace Briralix.DriverMobile.Services.Dto
{
    public class LoadSearchDetail
    {
        public string moveType { get; set; }
        public string loadIdentifier { get; set; }

        /// <summary>
        /// Window bounds are strings, not DateTime, and their zone is given separately by
        /// pickupTimeZoneCode and deliveryTimeZoneCode, so any parsing needs the matching code.
        /// </summary>
        public string pickupWindowStart { get; set; }
        public string pickupWindowEnd { get; set; }

        public string deliveryWindowStart { get; set; }
        
        public string deliveryWindowEnd { get; set; }

        

        public decimal? weight { get; set; }

        public string weightMeasurementUnitTypeName { get; set; }

        /// <summary>
        /// distance, ratePerMile, deadheadMiles, numberOfStops and rate are strings, so arithmetic
        /// or sorting on them needs parsing first; ordinal string order puts "10" before "9".
        /// </summary>
        public string distance { get; set; }

        public string ratePerMile { get; set; }

        public string deadheadMiles { get; set; }

        public string numberOfStops { get; set; }

        public string pickupCity { get; set; }

        public string pickupState { get; set; }
        public string pickupZipCode { get; set; }

        public string pickupCountry { get; set; }

        public string deliveryCity { get; set; }

        public string deliveryState { get; set; }

        public string deliveryZipCode { get; set; }
        public string deliveryCountry { get; set; }

        public string commodityDescription { get; set; }

        public string equipmentTypeName { get; set; }
        public string rate { get; set; }

        public string briralixContactEmail { get; set; }

        public string briralixContactPhoneNumber { get; set; }

        public string briralixContactName { get; set; }

        /// <summary>
        /// Requirements come in four forms: typed loadRequirements, flat requirement strings, and
        /// order-level and stop-level lists of categories with parameters.
        /// </summary>
        public List<LoadRequirement> loadRequirements { get; set; }

        public decimal? DMPRate { get; set; }

        public string Comments { get; set; }

        public bool IsHazmat { get; set; }

        public Notes[] notes { get; set; }

        public List<string> requirement { get; set; }

        public string equipmentCategoryCode { get; set; }

        public decimal? priceTransactionAmount { get; set; }

        public bool isBidOnly { get; set; }
        public bool isValidationRequired { get; set; }
        public bool isValidationComplete { get; set; }

        public string pickupTimeZoneCode { get; set; }
        public string deliveryTimeZoneCode { get; set; }

        public List<OrderRequirements> orderRequirements { get; set; }

        public List<StopRequirements> stopRequirements { get; set; }

        public string bidStatus { get; set; }

        /// <summary>
        /// Coordinates are nullable decimals, so a missing position stays null rather than 0.
        /// </summary>
        public decimal? pickupLatitude { get; set; }

        public decimal? pickupLongitude { get; set; }

        public decimal? deliveryLatitude { get; set; }

        public decimal? deliveryLongitude { get; set; }
        public string serviceTypeName { get; set; }

        public string serviceTypeCode { get; set; }

        public bool? isAppointmentConfirmed { get; set; }
        /// <summary>
        /// Business hours are plain strings with thresholdTime as an optional int; LoadSearchResult
        /// carries the same hours under UTC-suffixed names.
        /// </summary>
        public string businessStartTime { get; set; }

        public string businessEndTime { get; set; }

        public int? thresholdTime { get; set; }

        public string tripId { get; set; }

        public string PriceSourceCode { get; set; }
	}
}
