namespace Briralix.DriverMobile.Services.Models
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// BidDetailsModel contains all fields related to the available load
    /// </summary>
    public partial class BidDetailsModel
    {
        /// <summary>
        /// Identifier for Alternate Number
        /// </summary>
        public string alternateNumber { get; set; }

        /// <summary>
        /// A Nullable field to hold Bid Amount
        /// </summary>
        public decimal? bidAmount { get; set; }

        /// <summary>
        /// Whether the bid is placed or not.
        /// </summary>
        public bool bidPlaced { get; set; }

        /// <summary>
        /// Comments in XML
        /// </summary>
        public string comments { get; set; }

        /// <summary>
        /// Commodity in XML
        /// </summary>
        public string commodity { get; set; }

        /// <summary>
        /// Represents destination details.
        /// </summary>
        public LoadStop destination { get; set; }

        /// <summary>
        /// Total distance of the load.
        /// </summary>
        public decimal? distance { get; set; }

        /// <summary>
        /// The unit of measurement for distance.
        /// </summary>
        public string distanceUnit { get; set; }

        /// <summary>
        /// The type of equipment.
        /// </summary>
        public string equipmentType { get; set; }

        /// <summary>
        /// An available load number.
        /// </summary>
        public string number { get; set; }


        /// <summary>
        /// A Unique identifier for available load
        /// </summary>
        public string id { get; set; }

        /// <summary>
        /// Represents Origin stop details.
        /// </summary>
        public LoadStop origin { get; set; }

        /// <summary>
        /// Null value If the pickup stop is empty or will have deadhead miles value
        /// </summary>
        public decimal? originDeadhead { get; set; }

        /// <summary>
        /// Represents the connection information for the sales representative.
        /// </summary>
        public SalesRepresentative salesRep { get; set; }

        /// <summary>
        /// List of all stops the load has.
        /// </summary>
        public LoadStop[] stops { get; set; }

        /// <summary>
        /// Unique Identifier for the load
        /// </summary>
        public string suggestionId { get; set; }

        /// <summary>
        /// Total weight of the load.
        /// </summary>
        public decimal? weight { get; set; }

        /// <summary>
        /// Unit of measurement for load wieght.
        /// </summary>
        public string weightUnit { get; set; }

        /// <summary>
        /// No unit is stated; distanceUnit applies to the per-distance rates below.
        /// </summary>
        public decimal? dMPRate { get; set; }

        /// <summary>
        /// Rate divided by loaded distance; for example 2000 over 500 gives 4.
        /// </summary>
        public decimal? ratePerDistance { get; set; }

        /// <summary>
        /// Same rate over loaded plus deadhead distance, so it is never above ratePerDistance when
        /// deadhead is positive; 2000 over 500 plus 100 gives about 3.33.
        /// </summary>
        public decimal? ratePerDistanceWithDeadhead { get; set; }

        /// <summary>
        /// Whether the load is reviewed.
        /// </summary>
        public bool isReviewed { get; set; }

        /// <summary>
        /// Date and time when the bid was created.
        /// </summary>
        public DateTime? bidCreateDate { get; set; }

        /// <summary>
        /// Name of person who created the bid.
        /// </summary>
        public string bidContactName { get; set; }

        /// <summary>
        /// List of commodities of the load.
        /// </summary>
        public AvailableLoadCommodity[] commodities { get; set; }

        /// <summary>
        /// Whether the load is eligible for Buy it now.
        /// </summary>
        public bool isEligibleforBuyitNow { get; set; }

        /// <summary>
        /// Whether the load is eligible for Place a bid.
        /// </summary>
        public bool isEligibleforPlaceBid { get; set; }

        /// <summary>
        /// Status of the bid.
        /// </summary>
        public string bidStatus { get; set; }

        /// <summary>
        /// List of all hot notes to be displayed on a load.
        /// </summary>
        public HotNote[] notes { get; set; }

        /// <summary>
        /// Load requirement flags that mirror the saved search filters, but with lower camel case
        /// names.
        /// </summary>
        public bool isHazmat { get; set; }

        public bool isCPAT { get; set; }

        public bool isSmartway { get; set; }

        public bool isTSA { get; set; }

        public bool isPIP { get; set; }

        public bool isFAST { get; set; }

        public bool isCSA { get; set; }

        public bool isCustomsBroker { get; set; }

        public bool isTWICcard { get; set; }

        public bool isUIIAcard { get; set; }

        public bool isDropAndHook { get; set; }

        public string equipmentCategory { get; set; }

        /// <summary>
        /// Requirements as code and name pairs, alongside the flags above.
        /// </summary>
        public IEnumerable<CarrierRequirement> requirements { get; set; }

        /// <summary>
        /// Whether the load is PlaceBID only eligible or not.
        /// </summary>
        public bool isBidOnly { get; set; }

        /// <summary>
        /// Whether the load needs to be validated by ops or not.
        /// </summary>
        public bool isValidationRequired { get; set; }

        /// <summary>
        /// Whether the load is validation is completed by ops or not.
        /// </summary>
        public bool isValidationComplete { get; set; }

        /// <summary>
        /// Gets the value for facilityWait time Flag
        /// </summary>
        public bool isFacilitiesWaitTime { get; set; }

        /// <summary>
        /// Facilities WaitTimes Api result
        /// </summary>
        public string WaitTimes { get; set; }

        /// <summary>
        /// Facilities Wait Times vs Average
        /// </summary>
        public string WaitTimesvsAverage { get; set; }

        /// <summary>
        /// Facilities Pick up Wait Times (Origin)
        /// </summary>
        public string PickUpWaitTimes { get; set; }

        /// <summary>
        /// Facilities Delivery Wait Times (Destination)
        /// </summary>
        public string DeliveryWaitTimes { get; set; }
    }

    /// <summary>
    /// Commodity carried on an available load.
    /// </summary>
    public class AvailableLoadCommodity
    {
        /// <summary>
        /// A missing value is null, not zero, so totals must skip or default it.
        /// </summary>
        public string commodityName { get; set; }

        public int? quantity { get; set; }

        public decimal? weight { get; set; }

        public string weightUnit { get; set; }

        public decimal? length { get; set; }

        public decimal? width { get; set; }

        public decimal? height { get; set; }

        public string equipmentType { get; set; }

        public decimal? totalDistance { get; set; }

        public string distanceUnit { get; set; }

        public string orderNumber { get; set; }

        /// <summary>
        /// Temperature bounds for controlled loads; both are null when no range applies.
        /// </summary>
        public decimal? temperatureHigh { get; set; }

        public decimal? temperatureLow { get; set; }
    }

    /// <summary>
    /// Stop details of a load.
    /// </summary>
    public class LoadStop
    {
        public string cityName { get; set; }

        public string countryName { get; set; }

        public double? latitude { get; set; }

        public double? longitude { get; set; }

        /// <summary>
        /// Position of the stop on the load, used to order stops.
        /// </summary>
        public int number { get; set; }

        /// <summary>
        /// Earliest and latest arrival bound the appointment window; either may be null.
        /// </summary>
        public DateTime? scheduledArrivalEarly { get; set; }

        public DateTime? scheduledArrivalLate { get; set; }

        public DateTime? actualArrival { get; set; }

        public DateTime? actualDeparture { get; set; }

        public string stateCode { get; set; }

        public string zipCode { get; set; }

        public string locationName { get; set; }

        public string locationAddress1 { get; set; }

        public string locationAddress2 { get; set; }

        public string timeZoneCode { get; set; }

        public string type { get; set; }

        public string cityText { get; set; }

        /// <summary>
        /// Display-ready text prepared by the service, shown as it is.
        /// </summary>
        public string datetimeText { get; set; }

        public string headerText { get; set; }

        public string WaitTimes { get; set; }

        public string WaitTimesvsAverage { get; set; }

        public bool isFacilityWaitTime { get; set; }

        public string appointmentPickupText { get; set; }
    }

    /// <summary>
    /// Contact information of the sales representative.
    /// </summary>
    public class SalesRepresentative
    {
        public string name { get; set; }

        public string email { get; set; }

        public string phoneNumber { get; set; }

        public string userName { get; set; }
    }

    /// <summary>
    /// Requirement a carrier must meet for a load.
    /// </summary>
    public class CarrierRequirement
    {
        /// <summary>
        /// Code is for matching; name is for display.
        /// </summary>
        public string code { get; set; }

        public string name { get; set; }
    }

    /// <summary>
    /// Note displayed on a load.
    /// </summary>
    public class HotNote
    {
        public string text { get; set; }

        /// <summary>
        /// Date and time arrive as separate strings, not as a DateTime.
        /// </summary>
        public string modificationDate { get; set; }

        public string modificationTime { get; set; }

        public bool isHot { get; set; }

        public string noteTypeCode { get; set; }

        public string objectTypecode { get; set; }
    }
}
