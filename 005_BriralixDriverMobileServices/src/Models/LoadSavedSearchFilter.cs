/*
 * Holds every choice of a saved load search as the UI sends it. This covers free text and paging,
 * date ranges, origin and destination lanes with radii, equipment, stop, day and status options,
 * commodity and weight limits, trip length, and a set of true/false requirement flags. The helper
 * types below group related parts. DateFilter holds start and end strings for each date kind.
 * LaneFilter holds an origin and a destination with optional coordinates. CheckedOptionFilter
 * pairs option names with checked states. MultiselectOptionFilter is an id and name item. No
 * member validates or links to another, so consistency is left to whoever fills it in.
 */
using Briralix.DriverMobile.Services;

namespace Briralix.DriverMobile.Services.Models
{
    public class LoadSavedSearchFilter
    {
        public string SearchString { get; set; }
        /// <summary>
        /// Page and PageSize are plain ints, so both read 0 when unset.
        /// </summary>
        public int Page { get; set; }
        public int PageSize { get; set; }
        public DateFilter DateFilter { get; set; }
        public LaneFilter LaneFilter { get; set; }
        /// <summary>
        /// Origin and destination each come as three parts: a location array, a radius int and a
        /// search-type array.
        /// </summary>
        public LaneSearchFilter[] OriginLocations { get; set; }
        public int OriginRadius { get; set; }
        public SearchLocationTypeFilter[] OriginSearch { get; set; }
        public LaneSearchFilter[] DestinationLocations { get; set; }
        public int DestinationRadius { get; set; }
        public SearchLocationTypeFilter[] DestinationSearch { get; set; }
        /// <summary>
        /// Each CheckedOptionFilter property may be null when that filter is not in use.
        /// </summary>
        public CheckedOptionFilter EquipmentFilter { get; set; }
        public CheckedOptionFilter StopFilter { get; set; }
        public CheckedOptionFilter DayFilter { get; set; }
        public CheckedOptionFilter StatusFilter { get; set; }
        public string[] OrderCommodity { get; set; }
        public string[] EquipmentSizeFilter { get; set; }
        public CheckedOptionFilter AdditionalAvailabilityFilter { get; set; }
        public CheckedOptionFilter AdditionalRequirementFilter { get; set; }
        public CheckedOptionFilter PickUpTimeFilter { get; set; }
        public CheckedOptionFilter DeliveryTimeFilter { get; set; }
        public bool IsEdit { get; set; }
        public bool IsExcludeCommodity { get; set; }
        /// <summary>
        /// Nullable weight; WeightUnit is a free string, so the unit is not checked here.
        /// </summary>
        public decimal? Weight { get; set; }
        public string WeightUnit { get; set; }
        public MultiselectOptionFilter[] EquipmentMultiselect { get; set; }
        public MultiselectOptionFilter[] CommodityMultiselect { get; set; }

        /// <summary>
        /// Two separate flags; nothing here stops both from being true at once.
        /// </summary>
        public bool IsNoWeekendLoads { get; set; }
        public bool IsOnlyWeekendLoads { get; set; }
        public int DriverId { get; set; }
        public string DriverName { get; set; }

        public string SelectedDriverLocation { get; set; }

        public CheckedOptionFilter Distance { get; set; }
        public CheckedOptionFilter RatePerDistance { get; set; }

        /// <summary>
        /// Both bounds are nullable, so either end of the trip-length range can be open. Nothing
        /// checks that the minimum is below the maximum.
        /// </summary>
        public decimal? TripLengthMax { get; set; }
        public decimal? TripLengthMin { get; set; }

        /// <summary>
        /// From here on, each requirement is its own bool and defaults to false.
        /// </summary>
        public bool IsBtnEnabled { get; set; }
        public bool IsCPAT { get; set; }
        public bool IsSmartway { get; set; }
        public bool IsTSA { get; set; }
        public bool IsPIP { get; set; }
        public bool IsFAST { get; set; }
        public bool IsCSA { get; set; }
        public bool IsCustomsBroker { get; set; }
        public bool IsTWICcard { get; set; }
        public bool IsUIIAcard { get; set; }
        public bool IsDropAndHook { get; set; }
        public bool IsHazmat { get; set; }

        /// <summary>
        /// Typed int despite the Is prefix, so it carries a number rather than true or false.
        /// </summary>
        public int IsHotDeal { get; set; }
    }

    /// <summary>
    /// Each date kind has a start and end pair held as strings, so format and parsing are left to
    /// the consumer.
    /// </summary>
    public class DateFilter
    {
        public string PickStartDate { get; set; }
        public string PickEndDate { get; set; }
        public string DeliveryStartDate { get; set; }
        public string DeliveryEndDate { get; set; }
        public string PickApptStartDate { get; set; }
        public string PickApptEndDate { get; set; }
        public string DeliveryApptStartDate { get; set; }
        public string DeliveryApptEndDate { get; set; }
        public string CreatedOnStartDate { get; set; }
        public string CreatedOnEndDate { get; set; }
        public string ClosedStartDate { get; set; }
        public string ClosedEndDate { get; set; }
        public string PerDiemStartDate { get; set; }
        public string PerDiemEndDate { get; set; }
        public string DemurrageStartDate { get; set; }
        public string DemurrageEndDate { get; set; }
    }

    /// <summary>
    /// Coordinates are nullable, so a lane can be given by name alone. Deadhead values are ints
    /// that default to 0.
    /// </summary>
    public class LaneFilter
    {
        public string Origin { get; set; }
        public double? OriginLongitude { get; set; }
        public double? OriginLatitude { get; set; }
        public int LaneOriginDeadHead { get; set; }
        public string Destination { get; set; }
        public double? DestinationLongitude { get; set; }
        public double? DestinationLatitude { get; set; }
        public int LaneDestDeadHead { get; set; }
    }

    /// <summary>
    /// Two independent arrays. Nothing here ties their lengths or order together.
    /// </summary>
    public class CheckedOptionFilter
    {
        public string[] SelectedOption { get; set; }
        public bool[] CheckedOption { get; set; }
    }

    /// <summary>
    /// One selectable item: a numeric id and its display name.
    /// </summary>
    public class MultiselectOptionFilter
    {
        public int Id { get; set; }
        public string ItemName { get; set; }
    }
}
