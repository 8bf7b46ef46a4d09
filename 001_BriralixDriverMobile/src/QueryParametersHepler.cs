/*
 * Builds the key/value query dictionaries for load searches. Reload searches start from where and
 * when a delivery ends, and posted-truck searches start from a requested load's pickup and
 * delivery filters. The two reload builders turn the delivery date into a three-day text range
 * through DateFilter and add a fixed radius of 100. Translate resolves localized text, so the
 * Anywhere placeholder that BuildPostedTruckPresentationModel writes for display can be recognised
 * and kept out of the filters. The static PickUpEndTime is shared state that is read each time a
 * posted-truck query is built.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using Briralix.DriverMobile.Extensions;
using Briralix.DriverMobile.PresentationModels;
using Briralix.DriverMobile.Services.Models;

namespace Briralix.DriverMobile
{
    /// <summary>
    /// To query parameter for posted truck
    /// </summary>
    public class QueryParametersHepler
    {
        /// <summary>
        /// Resolves the key with the culture held in TranslateExtension.CultureInfo at call time,
        /// so the Anywhere comparisons below only match text produced under the same culture.
        /// </summary>
        public static string Translate(string key)
        {
            return key.GetTranslation(TranslateExtension.CultureInfo);
        }
        /// <summary>
        /// Gets or sets the pick up start time.
        /// </summary>
        /// <value>
        /// The pick up start time.
        /// </value>
        public static TimeSpan PickUpStartTime { get; set; } = new TimeSpan(0, 0, 0);
        /// <summary>
        /// Gets or sets the pick up end time.
        /// </summary>
        /// <value>
        /// The pick up end time.
        /// </value>
        public static TimeSpan PickUpEndTime { get; set; } = new TimeSpan(23, 59, 0);

        /// <summary>
        /// Populates the reload query parameters from the load details.
        /// </summary>
        /// <param name="PresentationModel">The load details.</param>
        /// <param name="EquipmentName">The equipment name.</param>
        /// <returns></returns>
        public static Dictionary<string, object> PopuplarRelaodsQueryParameters(LoadDetailsPresentationModel PresentationModel, string EquipmentName)
        {
            // The query keys are fixed and each is added once, because Dictionary.Add throws on a
            // duplicate key.
            Dictionary<string, object> QueryParameters = new Dictionary<string, object>();
            // If neither window string is set, the date stays DateTime.MinValue and the range
            // below is built from that.
            DateTime deliveryWindowEnd = DateTime.MinValue;
            if (PresentationModel.deliveryWindowEnd != null && !string.IsNullOrEmpty(PresentationModel.deliveryWindowEnd))
            {
                // DateTimeOffset.Parse throws FormatException on text it cannot read. .DateTime
                // keeps the clock time as written and drops the offset, and .Date then cuts it to
                // midnight.
                var resultDeliveryWindowEnd = DateTimeOffset.Parse(PresentationModel.deliveryWindowEnd, CultureInfo.InvariantCulture);
                deliveryWindowEnd = resultDeliveryWindowEnd.DateTime.Date;
            }
            else if (PresentationModel.deliveryWindowStart != null && !string.IsNullOrEmpty(PresentationModel.deliveryWindowStart))
            {
                var resultDeliveryWindowEnd = DateTimeOffset.Parse(PresentationModel.deliveryWindowStart, CultureInfo.InvariantCulture);
                deliveryWindowEnd = resultDeliveryWindowEnd.DateTime.Date;
            }

            // The "hh" and "tt" specifiers give a 12-hour clock. With the date cut to midnight,
            // the start always ends in "12:00 AM".
            var deliveryWindowStart = deliveryWindowEnd.ToString("M/dd/yy hh:mm tt", CultureInfo.InvariantCulture);
            // The start is midnight of the delivery day D, and the end is D plus 2 days plus 23 h
            // 59 min, i.e. 11:59 PM on D+2. A delivery on D at 2:30 PM therefore searches from D
            // 12:00 AM to D+2 11:59 PM.
            var deliveryWindowEndUpdate = deliveryWindowEnd.AddDays(2).AddHours(23).AddMinutes(59).ToString("M/dd/yy hh:mm tt", CultureInfo.InvariantCulture);
            QueryParameters.Add("pickupDateEarly", DateFilter(deliveryWindowStart, deliveryWindowEndUpdate));
            QueryParameters.Add("PICKUP_CITY", PresentationModel.deliveryCity);
            QueryParameters.Add("PICKUP_STATE", PresentationModel.deliveryState);
            // The coordinates are read through .Value with no check, so this model must have them
            // set.
            QueryParameters.Add("PICKUP_LAT", (double)PresentationModel.deliveryLatitude.Value);
            QueryParameters.Add("PICKUP_LON", (double)PresentationModel.deliveryLongitude.Value);
            // Pickup is searched around the delivery point, so a reload starts where this load
            // ends, within a radius of 100.
            QueryParameters.Add("PICKUP_RADIUS", 100);
            // EQUIPMENT is always a one-element array holding the name passed in.
            QueryParameters.Add("EQUIPMENT", new string[] {EquipmentName});
            QueryParameters.Add("LATITUDE", (double)PresentationModel.deliveryLatitude.Value);
            QueryParameters.Add("LONGITUDE", (double)PresentationModel.deliveryLongitude.Value);
            return QueryParameters;
        }


        /// <summary>
        /// Same date window and keys as the method above, but it takes the string-based
        /// ReloadPresentationModel, and its coordinates must be parsed from text.
        /// </summary>
        public static Dictionary<string, object> PopulateReloadsQueryParameters(ReloadPresentationModel PresentationModel, string EquipmentName)
        {
            Dictionary<string, object> QueryParameters = new Dictionary<string, object>();

            DateTime deliveryWindowEnd = DateTime.MinValue;
            if (PresentationModel.deliveryWindowEnd != null && !string.IsNullOrEmpty(PresentationModel.deliveryWindowEnd))
            {
                var resultDeliveryWindowEnd = DateTimeOffset.Parse(PresentationModel.deliveryWindowEnd, CultureInfo.InvariantCulture);
                deliveryWindowEnd = resultDeliveryWindowEnd.DateTime.Date;
            }
            else if (PresentationModel.deliveryWindowStart != null && !string.IsNullOrEmpty(PresentationModel.deliveryWindowStart))
            {
                var resultDeliveryWindowEnd = DateTimeOffset.Parse(PresentationModel.deliveryWindowStart, CultureInfo.InvariantCulture);
                deliveryWindowEnd = resultDeliveryWindowEnd.DateTime.Date;
            }

            var deliveryWindowStart = deliveryWindowEnd.ToString("M/dd/yy hh:mm tt", CultureInfo.InvariantCulture);
            var deliveryWindowEndUpdate = deliveryWindowEnd.AddDays(2).AddHours(23).AddMinutes(59).ToString("M/dd/yy hh:mm tt", CultureInfo.InvariantCulture);


            double latitude = Convert.ToDouble(PresentationModel.deliveryLatitude, CultureInfo.InvariantCulture);

            double longitude = Convert.ToDouble(PresentationModel.deliveryLongitude, CultureInfo.InvariantCulture);

            QueryParameters.Add("pickupDateEarly", DateFilter(deliveryWindowStart, deliveryWindowEndUpdate));
            QueryParameters.Add("PICKUP_CITY", PresentationModel.deliveryCity);
            QueryParameters.Add("PICKUP_STATE", PresentationModel.deliveryState);
            QueryParameters.Add("PICKUP_LAT", latitude);
            QueryParameters.Add("PICKUP_LON", longitude);
            QueryParameters.Add("PICKUP_RADIUS", 100);
            QueryParameters.Add("EQUIPMENT", new string[] { EquipmentName });
            QueryParameters.Add("LATITUDE", latitude);
            QueryParameters.Add("LONGITUDE", longitude);

            return QueryParameters;
        }

        /// <summary>
        /// Populates the posted truck query parameters.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns></returns>
        public static Dictionary<string, object> PopulatePostedTruckQueryParameters(PostedTruckPresentationModel item)
        {
            // Keys whose input is empty, zero or the Anywhere text are left out instead of being
            // sent empty. The radius, equipment and sort keys are always present.
            var QueryParameters = new Dictionary<string, object>();


            // The block runs only when PickUpEnd has a value too, because .Value is read in it.
            if (item?.ReqLoad?.PickUpStart != null && item.ReqLoad.PickUpEnd != null)
            {
                var pickupDateEarly = item.ReqLoad.PickUpStart;
                // PickUpEndTime is 23:59, so a pickup end at midnight becomes 11:59 PM on the same
                // day.
                var pickupDateLate = item.ReqLoad.PickUpEnd.Value.Add(PickUpEndTime);

                // Unlike the reload methods, the month is written with two digits here ("MM"), so
                // month 3 gives "03".
                QueryParameters.Add("pickupDateEarly", DateFilter(pickupDateEarly.ToString("MM/dd/yy hh:mm tt", CultureInfo.InvariantCulture), pickupDateLate.ToString("MM/dd/yy hh:mm tt", CultureInfo.InvariantCulture)));
            }

            if (!string.IsNullOrEmpty(item?.ReqLoad?.PickUpCity))
            {
                // An explicit Anywhere city means no city filter, even though the string is not
                // empty.
                if (item?.ReqLoad?.PickUpCity != QueryParametersHepler.Translate("Anywhere_Text"))
                {
                    QueryParameters.Add("PICKUP_CITY", item.ReqLoad.PickUpCity);
                }
            }

            if (!string.IsNullOrEmpty(item?.ReqLoad?.PickUpState))
            {
                // The state is added only when the pickup city is not the Anywhere text.
                if (item?.ReqLoad?.PickUpCity != QueryParametersHepler.Translate("Anywhere_Text"))
                {
                    QueryParameters.Add("PICKUP_STATE", item.ReqLoad.PickUpState);
                }
            }

            if (!string.IsNullOrEmpty(item?.ReqLoad?.DeliveryCity))
            {
                if (item?.ReqLoad?.DeliveryCity != QueryParametersHepler.Translate("Anywhere_Text"))
                {
                    QueryParameters.Add("DESTINATION_CITY", item.ReqLoad.DeliveryCity);
                }
            }

            if (!string.IsNullOrEmpty(item?.ReqLoad?.DeliveryState))
            {
                // The destination state is likewise left out when the delivery city is the
                // Anywhere text.
                if (item?.ReqLoad?.DeliveryCity != QueryParametersHepler.Translate("Anywhere_Text"))
                {
                    QueryParameters.Add("DESTINATION_STATE", item.ReqLoad.DeliveryState);
                }
            }

            // A latitude of exactly zero counts as not set. The longitude is copied without its
            // own check.
            if (item?.ReqLoad?.PickupLatitude != null && item?.ReqLoad?.PickupLatitude != 0.0f)
            {

                QueryParameters.Add("PICKUP_LAT", item.ReqLoad.PickupLatitude);
                QueryParameters.Add("PICKUP_LON", item.ReqLoad.PickupLongitude);
            }

            if (item?.ReqLoad?.DeliveryLatitude != null && item?.ReqLoad?.DeliveryLatitude != 0.0f)
            {
                QueryParameters.Add("DELIVERY_LAT", item.ReqLoad.DeliveryLatitude);
                QueryParameters.Add("DELIVERY_LON", item.ReqLoad.DeliveryLongitude);
            }

            // The radii are added even when null, so the key exists with a null value if item or
            // ReqLoad is null.
            QueryParameters.Add("PICKUP_RADIUS", item?.ReqLoad?.PickUpRadius);
            QueryParameters.Add("DESTINATION_RADIUS", item?.ReqLoad?.DeliveryRadius);
            // This gives a one-element array holding VehicleType, or null if it is missing. The
            // same array is used for the equipment and category filters.
            QueryParameters.Add("EQUIPMENT", new List<string>() { item?.VehicleType }.Distinct().ToArray());
            QueryParameters.Add("EQUIPMENT_CATEGORIES", new List<string>() { item?.VehicleType }.Distinct().ToArray());

            // Results are sorted by pickup time, earliest first; the zero latitude and longitude
            // are passed as they stand.
            var sortExpression = new SortExpression()
            {
                Column = "originPickupDateTimeInUTC",
                IsDescendingSort = false,
                Latitude = 0.0,
                Longitude = 0.0
            };

            var sortExpressions = new SortExpression[] { sortExpression };
            QueryParameters.Add("SORT_EXPRESSIONS", sortExpressions);
            return QueryParameters;
        }

        /// <summary>
        /// Builds the posted truck presentation model.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns></returns>
        public static PostedTruckPresentationModel BuildPostedTruckPresentationModel(RequestedLoad item)
        {
            // Maps a stored RequestedLoad back into the display model. The original object is kept
            // in ReqLoad, so PopulatePostedTruckQueryParameters can rebuild the query from it.
            PostedTruckPresentationModel postedTruckPresentationModel = new PostedTruckPresentationModel();
            postedTruckPresentationModel.VehicleType = item.EquipmentCategory;
            // With no format provider, ToString uses the current culture, whose date separator
            // replaces "/". DestinationDate comes from PickUpEnd and is null when PickUpEnd has no
            // value.
            postedTruckPresentationModel.PickupDate = item.PickUpStart.ToString("dd/MM/yyyy");
            postedTruckPresentationModel.DestinationDate = item.PickUpEnd?.ToString("dd/MM/yyyy");
            postedTruckPresentationModel.ReqLoad = item;
            postedTruckPresentationModel.TruckId = item.TruckId.ToString();

            // A state alone shows as the state. A city with a state shows as "City, ST". Without a
            // state the origin falls back to Anywhere, even if a city is set.
            if (!string.IsNullOrEmpty(item.PickUpState) && string.IsNullOrEmpty(item.PickUpCity))
            {
                postedTruckPresentationModel.Origin = item.PickUpState;
            }
            else if (!string.IsNullOrEmpty(item.PickUpState) && !string.IsNullOrEmpty(item.PickUpCity))
            {
                postedTruckPresentationModel.Origin = $"{item.PickUpCity}, {item.PickUpState}";
            }
            else
            {
                postedTruckPresentationModel.Origin = QueryParametersHepler.Translate("Anywhere_Text");
            }

            // Same rules as the origin, applied to the delivery city and state.
            if (!string.IsNullOrEmpty(item.DeliveryState) && string.IsNullOrEmpty(item.DeliveryCity))
            {
                postedTruckPresentationModel.Destination = item.DeliveryState;
            }
            else if (!string.IsNullOrEmpty(item.DeliveryState) && !string.IsNullOrEmpty(item.DeliveryCity))
            {
                postedTruckPresentationModel.Destination = $"{item.DeliveryCity}, {item.DeliveryState}";
            }
            else
            {
                postedTruckPresentationModel.Destination = QueryParametersHepler.Translate("Anywhere_Text");
            }

            return postedTruckPresentationModel;
        }

        /// <summary>
        /// Dates the filter.
        /// </summary>
        /// <param name="minDate">The minimum date.</param>
        /// <param name="maxDate">The maximum date.</param>
        /// <returns></returns>
        public static RangeFilterRequest<string> DateFilter(string minDate, string maxDate)
        {
            // The bounds are passed through as text, with no parsing or check that the minimum
            // comes first.
            return new RangeFilterRequest<string>()
            {
                Minimum = minDate,
                Maximum = maxDate
            };
        }

        /// <summary>
        /// Holds delivery data as raw strings; the dates and coordinates are parsed only in
        /// PopulateReloadsQueryParameters.
        /// </summary>
        public class ReloadPresentationModel
        {
            public string deliveryWindowEnd;
            public string deliveryWindowStart;
            public string deliveryLatitude;
            public string deliveryLongitude;
            public string deliveryCity;
            public string deliveryState;

            /// <summary>
            /// The parameter order is start, end, latitude, longitude, city, state, so callers must
            /// pass the window start before its end.
            /// </summary>
            public ReloadPresentationModel(string deliveryWindowStart, string deliveryWindowEnd, string deliveryLatitude, string deliveryLongitude, string deliveryCity, string deliveryState)
            {
                this.deliveryWindowStart = deliveryWindowStart;
                this.deliveryWindowEnd = deliveryWindowEnd;
                this.deliveryLongitude = deliveryLongitude;
                this.deliveryLatitude = deliveryLatitude;
                this.deliveryCity = deliveryCity;
                this.deliveryState = deliveryState;
            }
        }
    }
}
