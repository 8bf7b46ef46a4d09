/*
 * Turns one stored saved search into the row that the saved-search lists show and into the query
 * parameters that rerun it as a load search. The constructor reads the count and name directly
 * from the list entry. It deserializes two JSON strings: the UI filter supplies the lane text,
 * city and state (via AddPlace), coordinates and radii, and the load filter supplies equipment,
 * weight, dates and the hot-deal flag. A key is written only when its source value is present, so
 * a search with empty JSON yields an empty parameter dictionary.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Briralix.DriverMobile.Services;
using Briralix.DriverMobile.Services.Dto;
using Briralix.DriverMobile.Services.Models;

namespace Briralix.DriverMobile.Models
{
    /// <summary>
    /// A saved load search as the saved-search lists show it (name, lane, equipment, new loads),
    /// with the load search query parameters its stored filters stand for.
    /// </summary>
    public class SaveSearchModel
    {
        public int FilterId { get; set; }
        public string SaveSearchName { get; set; }
        /// <summary>
        /// Starts out empty; the constructor that takes a saved search and AddPlace add to it by
        /// indexer, so writing a key a second time replaces its value.
        /// </summary>
        public Dictionary<string, object> LoadSearchQueryParameters { get; set; } = new Dictionary<string, object>();
        public string PickupCityStateFilterText { get; set; }
        public string DeliverCityStateFilterText { get; set; }
        public string EquipmentName { get; set; }
        public string SavedSearchCount { get; set; }
        public bool IsSavedSearchCount { get; set; }
        /// <summary>
        /// Defaults to true for both constructors; neither one changes it.
        /// </summary>
        public bool IsSavedSearchList { get; set; } = true;

        public SaveSearchModel()
        {
        }

        public SaveSearchModel(SavedSearchList savedSearch)
        {
            FilterId = savedSearch.FilterId;
            SaveSearchName = savedSearch.SavedSearchName;
            // A LoadCount of 0 gives the text "0" and hides the badge through IsSavedSearchCount.
            SavedSearchCount = savedSearch.LoadCount.ToString();
            IsSavedSearchCount = savedSearch.LoadCount > 0;
            // A null or empty JSON string leaves that filter null, and every later step checks for
            // null before reading from it.
            var filter = string.IsNullOrEmpty(savedSearch.JsonFilter) ? null : JsonConvert.DeserializeObject<SavedSearchLoadFilter>(savedSearch.JsonFilter);
            var uiFilter = string.IsNullOrEmpty(savedSearch.JsonUIFilter) ? null : JsonConvert.DeserializeObject<LoadSavedSearchFilter>(savedSearch.JsonUIFilter);
            var lane = uiFilter?.LaneFilter;
            PickupCityStateFilterText = lane?.Origin;
            DeliverCityStateFilterText = lane?.Destination;
            AddPlace(lane?.Origin, "PICKUP_CITY", "PICKUP_STATE");
            AddPlace(lane?.Destination, "DESTINATION_CITY", "DESTINATION_STATE");
            // Coordinates are written only as a complete pair; a latitude that has no longitude
            // adds neither key.
            if (lane?.OriginLatitude != null && lane.OriginLongitude != null)
            {
                LoadSearchQueryParameters["PICKUP_LAT"] = lane.OriginLatitude.Value;
                LoadSearchQueryParameters["PICKUP_LON"] = lane.OriginLongitude.Value;
            }
            if (lane?.DestinationLatitude != null && lane.DestinationLongitude != null)
            {
                LoadSearchQueryParameters["DELIVERY_LAT"] = lane.DestinationLatitude.Value;
                LoadSearchQueryParameters["DELIVERY_LON"] = lane.DestinationLongitude.Value;
            }
            // The lifted comparison is false when uiFilter is null, so a missing UI filter, like a
            // radius of zero or less, adds no key.
            if (uiFilter?.OriginRadius > 0)
            {
                LoadSearchQueryParameters["PICKUP_RADIUS"] = uiFilter.OriginRadius;
            }
            if (uiFilter?.DestinationRadius > 0)
            {
                LoadSearchQueryParameters["DESTINATION_RADIUS"] = uiFilter.DestinationRadius;
            }
            if (filter?.EquipmentCategory != null && filter.EquipmentCategory.Length > 0)
            {
                // The same categories are stored under two keys: a List copy under
                // EQUIPMENT_CATEGORIES and the array itself under EQUIPMENT. For example,
                // {"V","R"} also gives the EquipmentName "V, R".
                LoadSearchQueryParameters["EQUIPMENT_CATEGORIES"] = filter.EquipmentCategory.ToList();
                LoadSearchQueryParameters["EQUIPMENT"] = filter.EquipmentCategory;
                EquipmentName = string.Join(", ", filter.EquipmentCategory);
            }
            if (filter?.Weight != null)
            {
                LoadSearchQueryParameters["WEIGHT"] = filter.Weight.Value.ToString();
            }
            if (filter?.PickupDate != null)
            {
                LoadSearchQueryParameters["pickupDateEarly"] = new RangeFilterRequest<string> { Minimum = filter.PickupDate.Min, Maximum = filter.PickupDate.Max };
            }
            if (filter?.DeliveryDate != null)
            {
                LoadSearchQueryParameters["deliveryDateEarly"] = new RangeFilterRequest<string> { Minimum = filter.DeliveryDate.Min, Maximum = filter.DeliveryDate.Max };
            }
            if (filter != null)
            {
                // This key is written whenever a load filter exists, so an IsHotDeal other than 1
                // sends an explicit false rather than leaving the key out.
                LoadSearchQueryParameters["HOT_DEAL"] = filter.IsHotDeal == 1;
            }
        }

        /// <summary>
        /// "City, ST" (or "City,ST") as a city and a state, a lone "ST" as a state.
        /// </summary>
        void AddPlace(string place, string cityKey, string stateKey)
        {
            // Null, empty or blank text adds no key.
            if (string.IsNullOrWhiteSpace(place))
            {
                return;
            }
            var parts = place.Split(',');
            // "Dallas, TX" gives city "Dallas" and state "TX". For "A,B,C" only the first two
            // parts are used.
            if (parts.Length > 1)
            {
                LoadSearchQueryParameters[cityKey] = parts[0].Trim();
                LoadSearchQueryParameters[stateKey] = parts[1].Trim();
            }
            else
            {
                // Text with no comma is taken as the state alone, and any city key already set
                // stays as it was.
                LoadSearchQueryParameters[stateKey] = place.Trim();
            }
        }
    }
}
