/*
 * Represents one row of load search results and also its display state: alongside the load data it
 * carries Xamarin.Forms colors, button texts and image paths, plus counters for a round trip's
 * outbound and inbound picks. It can nest another LoadSearchResult through outboundLoad and carry
 * aggregate totals, so one object can reference a second result. No member computes anything;
 * other code sets and reads these values.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace Briralix.DriverMobile.Services.Dto
{
    public  class LoadSearchResult
    {
        public string loadIdentifier { get; set; }
        public string moveType { get; set; }

        public string pickupWindowStart { get; set; }
        public string pickupWindowEnd { get; set; }

        public string deliveryWindowStart { get; set; }
        public string deliveryWindowEnd { get; set; }

        /// <summary>
        /// postedOnDate is the only DateTime here; the pickup and delivery windows stay strings.
        /// </summary>
        public DateTime? postedOnDate { get; set; }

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

        public decimal? weight { get; set; }

        public string weightMeasurementUnitTypeName { get; set; }

        public decimal? pickupLatitude { get; set; }

        public decimal? pickupLongitude { get; set; }

        public decimal? deliveryLatitude { get; set; }

        public decimal? deliveryLongitude { get; set; }

        public string briralixContactPhoneNumber { get; set; }

        public string displayNumber { get; set; }

        /// <summary>
        /// eligibleLoads starts null, so reading its two flags needs a null check first.
        /// </summary>
        public LoadEligibitilyDetail eligibleLoads { get; set; }

        public decimal? DMPRate { get; set; }
        public string briralixContactEmail { get; set; }

        public string equipmentCategoryDescription { get; set; }

        public string equipmentCategoryCode { get; set; }

        public List<string> requirement { get; set; }

        public decimal? priceTransactionAmount { get; set; }

        public bool isBidOnly { get; set; }

        public bool isReviewed { get; set; }

        public bool? isAppointmentConfirmed { get; set; }

        
        public string tripId { get; set; }
        
        /// <summary>
        /// Defaults set at construction: the label text, an empty image source, a fixed hex
        /// background and white text; a deserializer that supplies these fields overwrites them.
        /// </summary>
        public string outBoundText { get; set; } = "SELECT OUTBOUND";
        public string outBoundImgSource { get; set; } = string.Empty;

        public Color outBoundBgColor { get; set; } = Color.FromHex("#0091EA");
        public Color buttonTextColor { get; set; } = Color.White;

        /// <summary>
        /// UI state of a round trip's outbound and inbound buttons: how often the load was picked
        /// on each leg and how its buttons look.
        /// </summary>
        public int outboundCount { get; set; }
        /// <summary>
        /// Unlike the outBound defaults above, these counters, texts and colors have no
        /// initializers: counts start at 0, strings at null and Color fields at their struct
        /// default.
        /// </summary>
        public int inboundCount { get; set; }
        public int inboundCountNumber { get; set; }
        public string outBoundImagePath { get; set; }
        public string outboundImgSource { get; set; }
        public Color outBoundButtonColor { get; set; }
        public Color outBoundCountButtonColor { get; set; }
        public string inboundBtnText { get; set; }
        public string inboundBtnImgPath { get; set; }
        public Color inboundBtnColor { get; set; }
        public Color inboundCountBtnColor { get; set; }

        public bool IsValidationRequired { get; set; }

        public bool IsValidationComplete { get; set; }
        public bool IsExpired { get; set; }

        public string pickupTimeZoneCode { get; set; }
        public string deliveryTimeZoneCode { get; set; }

        public List<OrderRequirements> orderRequirements { get; set; }

        public List<StopRequirements> stopRequirements { get; set; }

        public string bidStatus { get; set; }

        /// <summary>
        /// A long carried on each item rather than on a wrapper, so every row of a page can hold
        /// the same total.
        /// </summary>
        public long TotalItemCount { get; set; }
        public string serviceTypeName { get; set; }

        public string serviceTypeCode { get; set; }

        public int? thresholdTime { get; set; }

        public string businessStartTimeUTC { get; set; }

        public string businessEndTimeUTC { get; set; }

        public string PriceSourceCode { get; set; }

        public string briralixContactName { get; set; }

        /// <summary>
        /// An int, not a bool, so tests against it compare numbers and any value assigned is kept
        /// as is.
        /// </summary>
        public int IsHotDeal { get; set; }

        public string WtpEntityId { get; set; }

        public LoadStop[] stops { get; set; }

        public string selectedtab { get; set; }

        /// <summary>
        /// Totals and average rate are stored values; nothing here recomputes them when
        /// outboundLoad or the row's own figures change.
        /// </summary>
        public decimal? totalPrice { get; set; }

        public decimal? totalDistance { get; set; }

        public decimal? totalDeadHead { get; set; }

        public decimal? avgRatePerMile { get; set; }

        /// <summary>
        /// Points to another LoadSearchResult, so results can nest; a chain that loops back to
        /// itself makes Json.NET report a self-referencing loop during serialization unless its
        /// loop handling is changed.
        /// </summary>
        public LoadSearchResult outboundLoad { get; set; }

        public bool isRecommended { get; set; }

        public int recommendationType { get; set; }
    }
}
