/*
 * Criteria kept for a saved load search: pickup and delivery dates, lanes and location lists, free
 * text, statuses, equipment and certification flags, commodity, weight, size, driver, and distance
 * and rate ranges. It carries data only; the values are not checked against each other.
 */
using System;

namespace Briralix.DriverMobile.Services
{
    public class SavedSearchLoadFilter
    {
        /// <summary>
        /// Dates are string ranges, so their format is left to whoever fills them, unlike the
        /// DateTime? range in AvailableReloadCountRequest.
        /// </summary>
        public Range<string> DeliveryDate { get; set; }

        /// <summary>
        /// Locations can be given as a lane pair, as separate origin and destination lists, or as
        /// typed search terms, and all of these may be set at once.
        /// </summary>
        public Lane<LaneSearchFilter> LaneSearch { get; set; }

        public LaneSearchFilter[] OriginLocations { get; set; }

        public SearchLocationTypeFilter[] OriginSearch { get; set; }

        public LaneSearchFilter[] DestinationLocations { get; set; }

        public SearchLocationTypeFilter[] DestinationSearch { get; set; }

        public Range<string> PickupDate { get; set; }

        public string Q { get; set; }

        public string[] Status { get; set; }

        #region Bid Request Parameters

        public string[] EquipmentCategory { get; set; }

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

        public string[] AdditionalStops { get; set; }

        public string[] AvailableDays { get; set; }

        public string[] OrderCommodity { get; set; }

        public decimal? Weight { get; set; }

        public string WeightUnit { get; set; }

        public string[] EquipmentSize { get; set; }

        public bool IsExcludeCommodity { get; set; }

        /// <summary>
        /// These two flags are independent bools, so both can be true together.
        /// </summary>
        public bool IsNoWeekendLoads { get; set; }

        public bool IsOnlyWeekendLoads { get; set; }

        public int DriverId { get; set; }

        public String DriverName { get; set; }

        public String SelectedDriverLocation { get; set; }

        public Range<decimal?> Distance { get; set; }

        public Range<decimal?> RatePerDistance { get; set; }

        /// <summary>
        /// IsHotDeal is an int, so it defaults to 0 rather than false.
        /// </summary>
        public int IsHotDeal { get; set; }
        #endregion
    }
}
