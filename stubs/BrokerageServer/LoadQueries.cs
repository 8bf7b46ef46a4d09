// The stand-in server for the brokerage API: the work behind the load routes (Routes.Loads.cs) on
// the store's data: finding a load by any of its identifiers, the load board search (filter, sort,
// page) over the parameters the app builds, bids and tenders, bookings, posted trucks, saved
// searches, and check calls written onto a load's stops as the app's MoveDetailsDatabase
// (UpdateCheckCallsTimeStamp) records them locally. Each method runs inside store.Read/Write; a
// null answer means an unknown id (the route answers 404).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Briralix.DriverMobile.Services.Dto;
using Briralix.DriverMobile.Services.Dto.Loads;
using Briralix.DriverMobile.Services.Dto.WebserviceModels;
using Briralix.DriverMobile.Services.Implementation;
using Briralix.DriverMobile.Services.Models;
using Newtonsoft.Json.Linq;
using BidStop = Briralix.DriverMobile.Services.Models.LoadStop;
using Stop = Briralix.DriverMobile.Services.Dto.LoadStop;

namespace BrokerageServer
{
    public static class LoadQueries
    {
        public const int DefaultPageSize = 20;

        /// <summary>
        /// The reload search of the app (QueryParametersHepler.PopulateReloadsQueryParameters):
        /// pickups within 100 miles of the delivery point.
        /// </summary>
        const int ReloadRadius = 100;

        const string TimeFormat = "yyyy-MM-ddTHH:mm:ss";

        // ---- finding loads ----

        /// <summary>
        /// A load is named by its identifier, trip id or display number, or by its identifier
        /// without the two-character prefix the app strips (loadIdentifier.Substring(2)).
        /// </summary>
        public static bool IsLoad(string id, string loadIdentifier, string tripId, string displayNumber)
        {
            return !string.IsNullOrEmpty(id) && (Same(id, loadIdentifier) || Same(id, tripId) || Same(id, displayNumber)
                || (loadIdentifier?.Length > 2 && Same(id, loadIdentifier.Substring(2))));
        }

        public static MoveDetail Assigned(BrokerageData d, string id)
        {
            return d.assignedLoads.FirstOrDefault(l => IsLoad(id, l.loadIdentifier, l.tripId, l.displayNumber));
        }

        public static LoadSearchResult Available(BrokerageData d, string id)
        {
            return d.availableLoads.FirstOrDefault(l => IsLoad(id, l.loadIdentifier, l.tripId, l.displayNumber));
        }

        /// <summary>
        /// Assigned loads by the parameters given: carrier, load, driver (username or e-mail, or
        /// the truck's license plate) and driver phone number.
        /// </summary>
        public static LoadsList AssignedLoads(BrokerageData d, string carrier, string loadId, string username = null, string plate = null, string phone = null)
        {
            return ToList(d.assignedLoads.Where(l => (carrier == null || Same(l.PartnerIdentifier, carrier))
                && (loadId == null || IsLoad(loadId, l.loadIdentifier, l.tripId, l.displayNumber))
                && ((username == null && plate == null) || DrivenBy(d, l, username) || (plate != null && Same(plate, l.licensePlateNumber)))
                && (phone == null || Digits(phone) == Digits(l.driverPhoneNumber))));
        }

        public static LoadsList ToList(IEnumerable<MoveDetail> loads)
        {
            var list = new LoadsList();
            foreach (var load in loads)
            {
                list.Add(load);
            }
            return list;
        }

        /// <summary>
        /// The rate confirmation link's guid names a trip document (its ReferenceId) or the load.
        /// </summary>
        public static RateConResult RateCon(BrokerageData d, string guid, string carrier)
        {
            var tripCode = d.documents.FirstOrDefault(doc => Same(doc.ReferenceId?.ToString(), guid))?.TripCode ?? guid;
            var load = Assigned(d, tripCode);
            if (load == null || (carrier != null && !Same(load.PartnerIdentifier, carrier)))
            {
                return new RateConResult { IsError = true, ErrorMessage = "No rate confirmation for this link." };
            }
            return new RateConResult { Items = ToList(new[] { load }), OrderNumber = load.freightList?.FirstOrDefault()?.orderId ?? load.displayNumber };
        }

        public static string Requirements(MoveDetail load)
        {
            return load == null ? null : string.Join(", ", (load.requirements ?? new List<Requirement>()).Select(r => r.workOrderRequirementName)
                .Concat((load.orderRequirements?.Select(r => r.workOrderRequirementName) ?? new string[0]))
                .Concat(load.requirement ?? new List<string>()).Distinct());
        }

        public static Reference References(MoveDetail load)
        {
            if (load == null)
            {
                return null;
            }
            var all = load.referenceNumbers ?? new List<Reference>();
            var pickup = all.FirstOrDefault(r => r.isPickupNumber == "true");
            return new Reference
            {
                referenceNumberType = pickup?.referenceNumberType,
                referenceNumber = pickup?.referenceNumber,
                isPickupNumber = pickup?.isPickupNumber,
                OrderLevelReferenceNumbers = all.Select(r => new LoadDetailReferenceNumbers { Code = r.referenceNumberType, Description = r.referenceNumberType, Value = r.referenceNumber }).ToList(),
                OriginStopReferenceNumbers = new List<LoadDetailReferenceNumbers>(),
                IntermediateStopsReferenceNumbers = new List<LoadDetailReferenceNumbers>(),
                DestinationStopReferenceNumbers = new List<LoadDetailReferenceNumbers>(),
                orderRequirements = load.orderRequirements,
                stopRequirements = load.stopRequirements,
            };
        }

        /// <summary>
        /// The driver details last sent for the load (AssignDriver), with the truck's state as the
        /// dispatch event recorded it.
        /// </summary>
        public static LoadDispatchModel Dispatch(MoveDetail load)
        {
            if (load == null)
            {
                return null;
            }
            var dispatch = load.tripEvents?.LastOrDefault(e => e.type == "DISPATCH");
            var empty = dispatch?.description == "TRUCK_EMPTY";
            return new LoadDispatchModel
            {
                TripCode = load.tripId,
                LoadNumber = load.displayNumber,
                DriverName = load.driverName,
                PhoneNumber = load.driverPhoneNumber,
                TrackingPhoneNumber = load.driverPhoneNumber,
                TruckPlate = load.licensePlateNumber,
                TrailerNumber = load.trailerNumber,
                DestinationCity = load.deliveryCity,
                DestinationStateCode = load.deliveryState,
                DestinationPostalCode = load.deliveryPostalCode,
                DestinationCountryCode = load.deliveryCountry,
                IsTruckEmpty = dispatch == null ? (bool?)null : empty,
                CurrentLocation = empty ? dispatch.location : null,
                ETAToNextStop = empty ? dispatch.occurredAt : null,
                DeliveryLocation = empty ? null : dispatch?.location,
                TruckEmptyDateTime = empty ? null : dispatch?.occurredAt,
            };
        }

        /// <summary>
        /// Assigns the load named by tripId (or tripCode) to the driver and truck of the request,
        /// and records the truck's state as a dispatch event. Null for an unknown load.
        /// </summary>
        public static string AssignDriver(BrokerageData d, AssignMoveToDriverRequest r)
        {
            var load = Assigned(d, r?.tripId) ?? Assigned(d, r?.tripCode);
            if (load == null)
            {
                return null;
            }
            var driver = d.drivers.FirstOrDefault(x => r.driverId != 0 && x.driverId == r.driverId);
            load.driverName = r.driverName ?? load.driverName;
            load.driverPhoneNumber = r.driverPhoneNumber ?? load.driverPhoneNumber;
            load.driverUsernames = driver?.userName ?? load.driverUsernames;
            load.driverEmail = driver?.emailAddress ?? load.driverEmail;
            load.licensePlateNumber = r.truck?.plateNumber ?? load.licensePlateNumber;
            load.trailerNumber = r.trailer?.number ?? load.trailerNumber;
            var empty = r.IsTruckEmpty == true;
            Record(load, "DISPATCH", empty ? "TRUCK_EMPTY" : "TRUCK_LOADED", empty ? r.truckCurrentLocation : r.deliveryLocation, null, null,
                empty ? ParseDate(r.etaToNextStopDate + " " + r.etaToNextStopTime) : ParseDate(r.truckEmptyDate + " " + r.truckEmptyTime));
            return "Success";
        }

        /// <summary>
        /// Weight is asked for at pickup stops. Null for an unknown load or stop.
        /// </summary>
        public static WeightMandate Weight(MoveDetail load, int stopNumber)
        {
            var stop = load?.services?.ElementAtOrDefault(stopNumber - 1);
            return stop == null ? null : new WeightMandate { isMandatoryWeight = IsPickup(stop) };
        }

        // ---- the load board ----

        /// <summary>
        /// One page of the loads matching the app's search parameters, sorted as they ask, with
        /// the carrier's bid status on each and the total number of matches.
        /// </summary>
        public static BrokerageService.LoadsSearchData Search(BrokerageData d, IDictionary<string, JToken> p, string carrierCode, bool recommended)
        {
            var all = Sorted(Matching(d.availableLoads, p), p).ToList();
            var page = Math.Max(1, (int)(Number(p, "PAGENO") ?? 1));
            var size = (int)(Number(p, "PAGESIZE") ?? DefaultPageSize);
            var origin = (Number(p, "LATITUDE") ?? Number(p, "PICKUP_LAT"), Number(p, "LONGITUDE") ?? Number(p, "PICKUP_LON"));
            var items = all.Skip((page - 1) * size).Take(size).Select(l => JsonBody.Copy(l)).ToList();
            foreach (var load in items)
            {
                Describe(d, load, carrierCode);
                load.TotalItemCount = all.Count;
                load.isRecommended = recommended;
                if (origin.Item1 != null && origin.Item2 != null)
                {
                    load.deadheadMiles = Math.Round(Miles(origin.Item1.Value, origin.Item2.Value, (double?)load.pickupLatitude, (double?)load.pickupLongitude)).ToString(CultureInfo.InvariantCulture);
                }
            }
            return new BrokerageService.LoadsSearchData { items = items, totalItemCount = all.Count, IsActive = d.Carrier(carrierCode)?.IsActive ?? true };
        }

        /// <summary>
        /// The loads that match the carrier's available posted trucks (the app's "my matches").
        /// </summary>
        public static BrokerageService.LoadsSearchData Matches(BrokerageData d, string carrier)
        {
            var items = d.postedTrucks.Where(t => t.IsAvailable && Same(t.CarrierId, carrier))
                .SelectMany(t => Matching(d.availableLoads, TruckParameters(t)))
                .Distinct().OrderBy(l => ParseDate(l.pickupWindowStart)).Select(l => JsonBody.Copy(l)).ToList();
            items.ForEach(l => Describe(d, l, carrier));
            return new BrokerageService.LoadsSearchData { items = items, totalItemCount = items.Count, IsActive = d.Carrier(carrier)?.IsActive ?? true };
        }

        public static LoadSearchResult Detail(BrokerageData d, string loadId, string carrier)
        {
            var load = Available(d, loadId);
            return load == null ? null : Describe(d, JsonBody.Copy(load), carrier);
        }

        /// <summary>
        /// Available loads for a reload of the request's origin, dates and equipment.
        /// </summary>
        public static long ReloadsCount(BrokerageData d, AvailableReloadCountRequest r)
        {
            var origin = r?.OriginLocations?.FirstOrDefault() ?? default(LaneSearchFilter);
            return Matching(d.availableLoads, Parameters(new Dictionary<string, object>
            {
                ["PICKUP_CITY"] = origin.Location?.Split(',')[0].Trim(),
                ["PICKUP_LAT"] = origin.Latitude,
                ["PICKUP_LON"] = origin.Longitude,
                ["PICKUP_RADIUS"] = origin.Radius > 0 ? origin.Radius : ReloadRadius,
                ["pickupDateEarly"] = new { Minimum = r?.PickupDate.Min, Maximum = r?.PickupDate.Max },
                ["EQUIPMENT"] = r?.EquipmentCategory,
            })).LongCount();
        }

        /// <summary>
        /// The reloads of an assigned load, searched as the app does
        /// (PopulateReloadsQueryParameters): near its delivery, from the delivery day to two days
        /// later, same equipment. Null for an unknown load.
        /// </summary>
        public static int? Reloads(BrokerageData d, string loadId)
        {
            var load = Assigned(d, loadId);
            if (load == null)
            {
                return null;
            }
            var day = (ParseDate(load.deliveryWindowEnd) ?? ParseDate(load.deliveryWindowStart) ?? DateTime.MinValue).Date;
            return Matching(d.availableLoads, Parameters(new Dictionary<string, object>
            {
                ["pickupDateEarly"] = new { Minimum = day, Maximum = day.AddDays(2).AddHours(23).AddMinutes(59) },
                ["PICKUP_CITY"] = load.deliveryCity,
                ["PICKUP_STATE"] = load.deliveryState,
                ["PICKUP_LAT"] = ParseNumber(load.deliveryLatitude),
                ["PICKUP_LON"] = ParseNumber(load.deliveryLongitude),
                ["PICKUP_RADIUS"] = ReloadRadius,
                ["EQUIPMENT"] = new[] { load.equipmentCategory },
            })).Count();
        }

        /// <summary>
        /// The filter of the app's search parameters: origin and destination (by distance from the
        /// given point within the radius, else by city and state), equipment codes or names,
        /// pickup and delivery date ranges, trip length in miles, maximum weight and hot deals.
        /// </summary>
        static IEnumerable<LoadSearchResult> Matching(IEnumerable<LoadSearchResult> loads, IDictionary<string, JToken> p)
        {
            var equipment = Strings(p, "EQUIPMENT").Concat(Strings(p, "EQUIPMENT_CATEGORIES")).ToList();
            var pickupDates = DateRange(p, "pickupDateEarly");
            var deliveryDates = DateRange(p, "deliveryDateEarly");
            var tripLength = Get(p, "TRIP_LENGTH") as JObject;
            var (minMiles, maxMiles) = ((double?)tripLength?.GetValue("Minimum", StringComparison.OrdinalIgnoreCase), (double?)tripLength?.GetValue("Maximum", StringComparison.OrdinalIgnoreCase));
            var maxWeight = Number(p, "WEIGHT");
            var hotDeal = Get(p, "HOT_DEAL")?.Type == JTokenType.Boolean && (bool)p["HOT_DEAL"];
            return loads.Where(l =>
                Near(l.pickupCity, l.pickupState, l.pickupLatitude, l.pickupLongitude, Text(p, "PICKUP_CITY"), Text(p, "PICKUP_STATE"), Number(p, "PICKUP_LAT"), Number(p, "PICKUP_LON"), Number(p, "PICKUP_RADIUS"))
                && Near(l.deliveryCity, l.deliveryState, l.deliveryLatitude, l.deliveryLongitude, Text(p, "DESTINATION_CITY"), Text(p, "DESTINATION_STATE"), Number(p, "DELIVERY_LAT"), Number(p, "DELIVERY_LON"), Number(p, "DESTINATION_RADIUS"))
                && (equipment.Count == 0 || equipment.Any(e => Same(e, l.equipmentCategoryCode) || Same(e, l.equipmentCategoryDescription)))
                && Within(pickupDates, l.pickupWindowStart) && Within(deliveryDates, l.deliveryWindowStart)
                && (tripLength == null || (ParseNumber(l.distance) is double miles && (minMiles == null || miles >= minMiles) && (maxMiles == null || miles <= maxMiles)))
                && (maxWeight == null || l.weight == null || (double)l.weight <= maxWeight)
                && (!hotDeal || l.IsHotDeal == 1));
        }

        static bool Near(string city, string state, decimal? lat, decimal? lon, string wantCity, string wantState, double? wantLat, double? wantLon, double? radius)
        {
            if (wantLat != null && wantLon != null && radius > 0)
            {
                return Miles(wantLat.Value, wantLon.Value, (double?)lat, (double?)lon) <= radius;
            }
            return (wantCity == null || Same(wantCity, city)) && (wantState == null || Same(wantState, state));
        }

        static bool Within((DateTime? Min, DateTime? Max) range, string value)
        {
            if (range.Min == null && range.Max == null)
            {
                return true;
            }
            var date = ParseDate(value);
            return date != null && (range.Min == null || date >= range.Min) && (range.Max == null || date <= range.Max);
        }

        /// <summary>
        /// SORT_EXPRESSIONS in order: by distance from a point (IsGeoDistanceSort) or by a column,
        /// a LoadSearchResult property (originPickupDateTimeInUTC is the pickup time); by pickup
        /// time when none is given.
        /// </summary>
        static IEnumerable<LoadSearchResult> Sorted(IEnumerable<LoadSearchResult> loads, IDictionary<string, JToken> p)
        {
            var sorts = Get(p, "SORT_EXPRESSIONS") is JArray array ? array.ToObject<List<SortExpression>>() : new List<SortExpression>();
            if (sorts.Count == 0)
            {
                sorts.Add(new SortExpression { Column = "originPickupDateTimeInUTC" });
            }
            var ordered = loads.OrderBy(l => 0);
            foreach (var sort in sorts)
            {
                ordered = sort.IsDescendingSort ? ordered.ThenByDescending(l => SortKey(l, sort), KeyComparer) : ordered.ThenBy(l => SortKey(l, sort), KeyComparer);
            }
            return ordered.ThenBy(l => l.loadIdentifier, StringComparer.Ordinal);
        }

        static object SortKey(LoadSearchResult load, SortExpression sort)
        {
            if (sort.IsGeoDistanceSort)
            {
                return Miles(sort.Latitude, sort.Longitude, (double?)load.pickupLatitude, (double?)load.pickupLongitude);
            }
            var column = Same(sort.Column, "originPickupDateTimeInUTC") ? nameof(LoadSearchResult.pickupWindowStart) : sort.Column ?? string.Empty;
            var value = typeof(LoadSearchResult).GetProperty(column, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase)?.GetValue(load);
            if (value is string text)
            {
                return ParseNumber(text) ?? (object)ParseDate(text) ?? text;
            }
            return value is decimal number ? (double)number : value;
        }

        /// <summary>
        /// Values of one type by their own order, missing values last.
        /// </summary>
        static readonly IComparer<object> KeyComparer = Comparer<object>.Create((a, b) =>
            a == null ? (b == null ? 0 : 1) : b == null ? -1
            : a.GetType() == b.GetType() && a is IComparable comparable ? comparable.CompareTo(b)
            : string.CompareOrdinal(a.ToString(), b.ToString()));

        /// <summary>
        /// The carrier's bid on the load, if any, as its bid status.
        /// </summary>
        static LoadSearchResult Describe(BrokerageData d, LoadSearchResult load, string carrier)
        {
            var bid = d.bids.LastOrDefault(b => Same(b.carrierCode, carrier) && Same(b.tripId, load.tripId));
            load.bidStatus = bid == null ? load.bidStatus : ((BidStatus)bid.responseStatusId).ToString();
            return load;
        }

        /// <summary>
        /// A posted truck as search parameters, as the app builds them
        /// (QueryParametersHepler.PopulatePostedTruckQueryParameters).
        /// </summary>
        static IDictionary<string, JToken> TruckParameters(RequestedLoad t)
        {
            return Parameters(new Dictionary<string, object>
            {
                ["pickupDateEarly"] = new { Minimum = t.PickUpStart, Maximum = t.PickUpEnd?.AddHours(23).AddMinutes(59) },
                ["PICKUP_CITY"] = t.PickUpCity,
                ["PICKUP_STATE"] = t.PickUpState,
                ["DESTINATION_CITY"] = t.DeliveryCity,
                ["DESTINATION_STATE"] = t.DeliveryState,
                ["PICKUP_LAT"] = t.PickupLatitude,
                ["PICKUP_LON"] = t.PickupLongitude,
                ["DELIVERY_LAT"] = t.DeliveryLatitude,
                ["DELIVERY_LON"] = t.DeliveryLongitude,
                ["PICKUP_RADIUS"] = t.PickUpRadius,
                ["DESTINATION_RADIUS"] = t.DeliveryRadius,
                ["EQUIPMENT_CATEGORIES"] = new[] { t.EquipmentCategory },
                ["WEIGHT"] = t.MaxWeight,
            });
        }

        /// <summary>
        /// Search parameters as the route reads them from a request body.
        /// </summary>
        public static IDictionary<string, JToken> Parameters(IDictionary<string, object> values)
        {
            var parameters = new Dictionary<string, JToken>(StringComparer.OrdinalIgnoreCase);
            foreach (var pair in values ?? new Dictionary<string, object>())
            {
                parameters[pair.Key] = pair.Value as JToken ?? (pair.Value == null ? JValue.CreateNull() : JToken.FromObject(pair.Value));
            }
            return parameters;
        }

        // ---- bids, tenders and bookings ----

        /// <summary>
        /// A carrier's bid or its answer to a counter offer. A counter offer answer ("CounterOffer",
        /// offer status Accepted or anything else) accepts or rejects the carrier's open counter
        /// offer on the load; otherwise a new bid under review is placed on the load board's load,
        /// unless one is already open. Null for an unknown load.
        /// </summary>
        public static TenderResponse Bid(BrokerageData d, UserAccount user, string carrier, string loadId, decimal? amount, string comments, string tenderStatus, string offerStatus)
        {
            carrier = carrier ?? user.carrierCodes.FirstOrDefault();
            var load = Available(d, loadId);
            var bid = d.bids.LastOrDefault(b => Same(b.carrierCode, carrier) && (Same(b.tripId, load?.tripId ?? loadId) || Same(b.tripCode, loadId) || Same(b.orderCode, loadId)));
            if (Same(tenderStatus, "CounterOffer"))
            {
                if (bid == null)
                {
                    return null;
                }
                if (bid.responseStatusId != (int)BidStatus.OPENCO)
                {
                    return Refused(bid.orderCode);
                }
                SetStatus(bid, Same(offerStatus, "Accepted") ? BidStatus.ACCEPTEDCO : BidStatus.REJECTEDCO);
                return Created(bid);
            }
            if (load == null)
            {
                return null;
            }
            if (bid != null && (bid.responseStatusId == (int)BidStatus.BIDREVIEW || bid.responseStatusId == (int)BidStatus.OPENCO))
            {
                return Refused(bid.orderCode);
            }
            return Created(NewBid(d, load, carrier, user, (double)(amount ?? 0), comments, BidStatus.BIDREVIEW));
        }

        /// <summary>
        /// Books the load board's load for the carrier at its price: it leaves the board, becomes
        /// the carrier's assigned load (the caller's, when a driver books it) and its tender is
        /// approved. Null for a load no longer on the board.
        /// </summary>
        public static TenderResponse BuyNow(BrokerageData d, UserAccount user, BuyLoadNowRequest r)
        {
            var load = Available(d, r?.workOrderIdentifier);
            if (load == null)
            {
                return null;
            }
            var carrier = r.CarrierId ?? user.carrierCodes.FirstOrDefault();
            var price = r.buyPrice ?? load.priceTransactionAmount;
            d.availableLoads.Remove(load);
            d.assignedLoads.Add(Book(d, load, carrier, Same(user.role, "Driver") ? user : null, price));
            var bid = NewBid(d, load, carrier, user, 0, null, BidStatus.BIDAPPROVED);
            bid.buyPrice = (double)(price ?? 0);
            return Created(bid);
        }

        /// <summary>
        /// The carrier's bids in the statuses asked for (BidStatus names), newest first, one page.
        /// </summary>
        public static BrokerageService.BidResultsData Bids(BrokerageData d, BidsRequest r)
        {
            var all = d.bids.Where(b => Same(b.carrierCode, r?.carrierId)
                    && (r.bidStatus == null || r.bidStatus.Count == 0 || r.bidStatus.Any(s => Same(s, b.status) || Same(s, ((BidStatus)b.responseStatusId).ToString()))))
                .OrderByDescending(b => b.bidSubmittedDate).ToList();
            var size = r?.pageSize > 0 ? r.pageSize : DefaultPageSize;
            var items = all.Skip((Math.Max(1, r?.pageNumber ?? 1) - 1) * size).Take(size).Cast<BidResult>().ToList();
            return new BrokerageService.BidResultsData { items = items, totalItemCount = all.Count };
        }

        public static BidDetailsModel BidDetails(BrokerageData d, string tripCode, string orderId, string carrier)
        {
            var bid = d.bids.LastOrDefault(b => Same(b.carrierCode, carrier) && (Same(b.tripCode, tripCode) || Same(b.tripId, tripCode) || Same(b.orderId.ToString(CultureInfo.InvariantCulture), orderId)));
            if (bid == null)
            {
                return null;
            }
            var load = Available(d, bid.tripId);
            var stops = load == null ? new BidStop[0] : StopsOf(load).Select(s => JsonBody.Read<BidStop>(JsonBody.Write(s))).ToArray();
            return new BidDetailsModel
            {
                id = bid.tripId,
                number = bid.orderCode,
                bidAmount = (decimal)bid.offerTransactionAmount,
                bidPlaced = true,
                bidStatus = bid.status,
                bidCreateDate = bid.bidSubmittedDate,
                bidContactName = bid.carrierContactName,
                comments = bid.comments,
                equipmentType = bid.equipmentType,
                dMPRate = bid.DMPRate,
                isBidOnly = bid.IsBidOnly ?? false,
                salesRep = new SalesRepresentative { name = bid.BriralixContactName, email = bid.BriralixContactEmail },
                stops = stops,
                origin = stops.FirstOrDefault() ?? new BidStop { cityName = bid.originCity, stateCode = bid.originStateCode, scheduledArrivalEarly = bid.pickUpDateTime },
                destination = stops.LastOrDefault() ?? new BidStop { cityName = bid.destinationCity, stateCode = bid.destinationStateCode, scheduledArrivalEarly = bid.deliveryDateTime },
                commodity = load?.commodityDescription,
                weight = load?.weight,
                distance = ParseNumber(load?.distance) is double miles ? (decimal)miles : (decimal?)null,
                distanceUnit = "Miles",
                ratePerDistance = ParseNumber(load?.ratePerMile) is double rate ? (decimal)rate : (decimal?)null,
                equipmentCategory = load?.equipmentCategoryCode,
                isEligibleforBuyitNow = load?.eligibleLoads?.isEligibleForBuyItNow ?? false,
                isEligibleforPlaceBid = load?.eligibleLoads?.isEligibleForPlaceBid ?? false,
            };
        }

        static CarrierBid NewBid(BrokerageData d, LoadSearchResult load, string carrier, UserAccount user, double amount, string comments, BidStatus status)
        {
            var stops = StopsOf(load);
            var bid = new CarrierBid
            {
                carrierCode = carrier,
                tenderId = d.nextId++,
                orderId = d.nextId++,
                tenantId = 1,
                orderCode = "O-" + load.displayNumber,
                tripId = load.tripId,
                tripCode = load.tripId,
                TripCode = load.tripId,
                originCity = load.pickupCity,
                originStateCode = load.pickupState,
                originZipCode = load.pickupZipCode,
                originCountry = load.pickupCountry,
                destinationCity = load.deliveryCity,
                destinationStateCode = load.deliveryState,
                equipmentType = load.equipmentCategoryDescription,
                carrierRepUserName = user.username,
                carrierContactName = user.name,
                carrierContactPhone = user.phoneNumber,
                offerTransactionAmount = amount,
                offerCurrencyCode = "USD",
                buyPriceCurrencyCode = "USD",
                comments = comments,
                IsBidOnly = load.isBidOnly,
                bidSubmittedDate = DateTime.Now,
                createdDate = DateTime.Now,
                pickUpDateTime = stops.First().scheduledArrivalEarly,
                PickUpLateDateTime = stops.First().scheduledArrivalLate,
                deliveryDateTime = stops.Last().scheduledArrivalEarly,
                DeliveryLateDateTime = stops.Last().scheduledArrivalLate,
                TimeZoneCode = load.pickupTimeZoneCode,
                PriceSourceCode = load.PriceSourceCode,
                DMPRate = load.DMPRate,
                BriralixContactName = load.briralixContactName,
                BriralixContactEmail = load.briralixContactEmail,
            };
            SetStatus(bid, status);
            d.bids.Add(bid);
            return bid;
        }

        static void SetStatus(CarrierBid bid, BidStatus status)
        {
            bid.responseStatusId = (int)status;
            bid.status = status.ToString();
            bid.isCounterOffer = bid.isCounterOffer || status == BidStatus.OPENCO;
        }

        static TenderResponse Created(CarrierBid bid)
        {
            return new TenderResponse { IsSuccess = true, CreatedId = bid.tenderId, OrderCode = bid.orderCode };
        }

        /// <summary>
        /// A bid already open on the load (the app warns "already placed" for any ErrorType but 0).
        /// </summary>
        static TenderResponse Refused(string orderCode)
        {
            return new TenderResponse { IsBusinessException = true, ErrorType = 1, OrderCode = orderCode };
        }

        /// <summary>
        /// The load board's load as an assigned load of the carrier, not started yet.
        /// </summary>
        static MoveDetail Book(BrokerageData d, LoadSearchResult l, string carrier, UserAccount driver, decimal? price)
        {
            var stops = StopsOf(l);
            return new MoveDetail
            {
                loadIdentifier = l.loadIdentifier,
                displayNumber = l.displayNumber,
                tripId = l.tripId,
                PartnerIdentifier = carrier,
                status = "Accepted",
                trackingStatusCode = "NOT_STARTED",
                equipmentType = l.equipmentCategoryDescription,
                equipmentCategory = l.equipmentCategoryDescription,
                totalRate = (double?)price,
                distance = ParseNumber(l.distance),
                distanceUnitOfMeasure = "Miles",
                pickupWindowStart = l.pickupWindowStart,
                pickupWindowEnd = l.pickupWindowEnd,
                pickupCity = l.pickupCity,
                pickupState = l.pickupState,
                pickupPostalCode = l.pickupZipCode,
                pickupCountry = l.pickupCountry,
                pickupLatitude = Invariant(l.pickupLatitude),
                pickupLongitude = Invariant(l.pickupLongitude),
                deliveryWindowStart = l.deliveryWindowStart,
                deliveryWindowEnd = l.deliveryWindowEnd,
                deliveryCity = l.deliveryCity,
                deliveryState = l.deliveryState,
                deliveryPostalCode = l.deliveryZipCode,
                deliveryCountry = l.deliveryCountry,
                deliveryLatitude = Invariant(l.deliveryLatitude),
                deliveryLongitude = Invariant(l.deliveryLongitude),
                pickupTimeZoneCode = l.pickupTimeZoneCode,
                deliveryTimeZoneCode = l.deliveryTimeZoneCode,
                briralixContactName = l.briralixContactName,
                briralixContactEmail = l.briralixContactEmail,
                briralixContactPhone = l.briralixContactPhoneNumber,
                driverUsernames = driver?.username,
                driverName = driver?.name,
                driverEmail = driver?.email,
                driverPhoneNumber = driver?.phoneNumber,
                licensePlateNumber = driver?.licensePlateNumber,
                services = stops.Select(s => new MoveService
                {
                    sequence = s.number,
                    serviceType = s.type,
                    addressSite = s.locationName,
                    addressLine1 = s.locationAddress1,
                    city = s.cityName,
                    state = s.stateCode,
                    postalCode = s.zipCode,
                    latitude = Invariant(s.latitude),
                    longitude = Invariant(s.longitude),
                    appointmentWindowStart = s.scheduledArrivalEarly?.ToString(TimeFormat, CultureInfo.InvariantCulture),
                    appointmentWindowEnd = s.scheduledArrivalLate?.ToString(TimeFormat, CultureInfo.InvariantCulture),
                    TimeZoneCode = s.timeZoneCode,
                    loadStopId = d.nextId++,
                    loadStopLineItemId = s.number,
                    serviceNotes = new List<object>(),
                }).ToList(),
                freightList = new List<Freight> { new Freight { orderId = "O-" + l.displayNumber, totalWeight = (double?)l.weight, weightUnits = "lb", name = l.commodityDescription, stopLineItemIds = stops.Select(s => (long)s.number).ToList() } },
                tripEvents = new List<TripEvents>(),
                referenceNumbers = new List<Reference>(),
                loadNotes = new List<Notes>(),
                accessorials = new List<Accessorial>(),
            };
        }

        /// <summary>
        /// The load's stops, or its pickup and delivery when it lists none.
        /// </summary>
        static Stop[] StopsOf(LoadSearchResult l)
        {
            return l.stops?.Length > 0 ? l.stops : new[]
            {
                new Stop { number = 1, type = "Pickup", cityName = l.pickupCity, stateCode = l.pickupState, zipCode = l.pickupZipCode, latitude = (double?)l.pickupLatitude, longitude = (double?)l.pickupLongitude, scheduledArrivalEarly = ParseDate(l.pickupWindowStart), scheduledArrivalLate = ParseDate(l.pickupWindowEnd), timeZoneCode = l.pickupTimeZoneCode },
                new Stop { number = 2, type = "Delivery", cityName = l.deliveryCity, stateCode = l.deliveryState, zipCode = l.deliveryZipCode, latitude = (double?)l.deliveryLatitude, longitude = (double?)l.deliveryLongitude, scheduledArrivalEarly = ParseDate(l.deliveryWindowStart), scheduledArrivalLate = ParseDate(l.deliveryWindowEnd), timeZoneCode = l.deliveryTimeZoneCode },
            };
        }

        // ---- posted trucks and saved searches ----

        /// <summary>
        /// Posts a new truck, or changes the one the request names (the app sends the truck id as
        /// TruckPostingId). Null when it names an unknown one.
        /// </summary>
        public static bool? PostTruck(BrokerageData d, UserAccount user, RequestLoadsModal m)
        {
            var posted = JsonBody.Read<RequestedLoad>(JsonBody.Write(m));
            posted.CarrierId = m.CarrierId ?? user.carrierCodes.FirstOrDefault();
            if (m.TruckPostingId != null)
            {
                var existing = PostedTruck(d, m.TruckPostingId);
                if (existing == null)
                {
                    return null;
                }
                posted.TruckPostingId = existing.TruckPostingId;
                posted.TruckId = existing.TruckId;
                posted.TruckPostingNotificationId = existing.TruckPostingNotificationId;
                d.postedTrucks[d.postedTrucks.IndexOf(existing)] = posted;
                return true;
            }
            posted.TruckPostingId = posted.TruckId = posted.TruckPostingNotificationId = d.nextId++;
            d.postedTrucks.Add(posted);
            return true;
        }

        public static bool? RemoveTruck(BrokerageData d, int? id)
        {
            var truck = PostedTruck(d, id);
            return truck == null ? (bool?)null : d.postedTrucks.Remove(truck);
        }

        static RequestedLoad PostedTruck(BrokerageData d, int? id)
        {
            return id == null ? null : d.postedTrucks.FirstOrDefault(t => t.TruckPostingId == id || t.TruckId == id);
        }

        /// <summary>
        /// A saved search (new when FilterId is 0), its filters kept as the JSON the app reads
        /// back. Null when it names an unknown one.
        /// </summary>
        public static SavedSearchResponse SaveSearch(BrokerageData d, UserAccount user, SavedSearch s)
        {
            var saved = s.FilterId == 0 ? new SavedSearchList { FilterId = d.nextId++, FilterTypeId = 1, IsActive = true, CreatedBy = user.username }
                : d.savedSearches.FirstOrDefault(x => x.FilterId == s.FilterId);
            if (saved == null)
            {
                return null;
            }
            saved.SavedSearchName = s.Name;
            saved.UserName = UserName(d, s.UserName) ?? user.username;
            saved.CarrierContactName = s.CarrierContactName ?? user.name;
            saved.BusinessUnitId = s.BusinessUnitId;
            saved.PartnerIdentifier = s.PartnerIdentifier ?? user.carrierCodes.FirstOrDefault();
            saved.JsonFilter = JsonBody.Write(s.JsonFilter);
            saved.JsonUIFilter = JsonBody.Write(s.JsonUIFilter);
            if (s.FilterId == 0)
            {
                d.savedSearches.Add(saved);
            }
            return new SavedSearchResponse { IsSuccess = true, FilterId = saved.FilterId };
        }

        public static BrokerageService.SaveSearchData SavedSearches(BrokerageData d, string username, string search)
        {
            var items = d.savedSearches.Where(s => Same(s.UserName, username)
                && (search == null || (s.SavedSearchName ?? string.Empty).IndexOf(search, StringComparison.OrdinalIgnoreCase) >= 0)).ToList();
            return new BrokerageService.SaveSearchData { items = items, totalItemCount = items.Count };
        }

        // ---- places ----

        /// <summary>
        /// The places the store knows (load board stops, assigned loads' stops, carriers), one per
        /// city and state.
        /// </summary>
        public static List<City> Cities(BrokerageData d)
        {
            return d.availableLoads.SelectMany(StopsOf).Select(s => City(s.cityName, s.stateCode, s.countryName, s.latitude, s.longitude))
                .Concat(d.assignedLoads.SelectMany(l => l.services ?? new List<MoveService>()).Select(s => City(s.city, s.state, s.country, ParseNumber(s.latitude), ParseNumber(s.longitude))))
                .Concat(d.carriers.Select(c => c.CarrierAddress).Where(a => a != null).Select(a => City(a.City, a.StateCode, a.CountryCode, (double?)a.Latitude, (double?)a.Longitude)))
                .Where(c => !string.IsNullOrEmpty(c.CityName))
                .GroupBy(c => c.CitySuggested, StringComparer.OrdinalIgnoreCase).Select(g => g.First())
                .OrderBy(c => c.CitySuggested, StringComparer.OrdinalIgnoreCase).ToList();
        }

        /// <summary>
        /// Known cities whose "City, ST" contains the text, and states whose code is the text.
        /// </summary>
        public static List<LocationModel> Locations(BrokerageData d, string text)
        {
            var cities = Cities(d);
            return cities.Where(c => c.CitySuggested.IndexOf(text ?? string.Empty, StringComparison.OrdinalIgnoreCase) >= 0)
                .Select(c => new LocationModel { CitySuggested = c.CitySuggested, label = c.CitySuggested, value = c.CitySuggested, lat = c.Latitude, lon = c.Longitude, type = "City" })
                .Concat(cities.Where(c => Same(c.StateCode, text?.Trim())).GroupBy(c => c.StateCode.ToUpperInvariant())
                    .Select(g => new LocationModel { label = g.Key, value = g.Key, lat = g.Average(c => c.Latitude), lon = g.Average(c => c.Longitude), type = "State" }))
                .ToList();
        }

        static City City(string name, string state, string country, double? lat, double? lon)
        {
            return new City { CitySuggested = name + ", " + state, CityName = name, StateCode = state, CountryCode = country ?? "US", Latitude = lat ?? 0, Longitude = lon ?? 0 };
        }

        // ---- check calls ----

        /// <summary>
        /// An arrival at a stop (and the stops consolidated with it): its actual arrival, the
        /// load's pickup or delivery arrival, and the load is under way unless complete.
        /// </summary>
        public static bool? Arrive(BrokerageData d, ArrivalsRequest r)
        {
            var (load, stops) = Stops(d, r?.workOrderIdentifier, r?.stopNumber);
            if (load == null)
            {
                return null;
            }
            var stop = load.services[r.stopNumber - 1];
            var time = AtStop(stop, r.arrivalTime);
            stops.ForEach(s => s.actualArrival = time);
            if (IsPickup(stop))
            {
                load.pickupActualArrival = time;
                load.arrivedAtOriginlTime = r.arrivalTime;
            }
            else
            {
                load.deliveryActualArrival = time;
            }
            load.status = load.status == "Complete" ? "Complete" : "Dispatched";
            Record(load, "ARRIVED", IsPickup(stop) ? "Arrived at pickup" : "Arrived at delivery", null, stop, r.comments, r.arrivalTime);
            return true;
        }

        /// <summary>
        /// A departure from a pickup: its actual departure, the load's pickup departure and bill of
        /// lading (also kept as a reference number), and the load is under way unless complete.
        /// </summary>
        public static bool? DepartPickup(BrokerageData d, PickUpDeparturesRequest r)
        {
            var (load, stops) = Stops(d, r?.workOrderIdentifier, r?.stopNumber);
            if (load == null)
            {
                return null;
            }
            var time = AtStop(load.services[r.stopNumber - 1], r.departureTime);
            stops.ForEach(s => s.actualDeparture = time);
            load.pickupActualDeparture = time;
            load.billOfLadingNumber = r.billOfLadingNumber ?? load.billOfLadingNumber;
            load.temperature = r.temperature ?? load.temperature;
            if (!string.IsNullOrEmpty(r.billOfLadingNumber))
            {
                (load.referenceNumbers ??= new List<Reference>()).Add(new Reference { referenceNumberType = "BILL OF LADING NUMBER", referenceNumber = r.billOfLadingNumber, isPickupNumber = "true" });
            }
            load.status = load.status == "Complete" ? "Complete" : "Dispatched";
            Record(load, "DEPARTED", "Departed pickup", null, load.services[r.stopNumber - 1], r.comments, r.departureTime);
            return true;
        }

        /// <summary>
        /// A departure from a delivery: its actual departure and the load's delivery departure; the
        /// load is complete when the stop (or one consolidated with it) is the last one.
        /// </summary>
        public static bool? DepartDelivery(BrokerageData d, DepartedDestinationRequest r)
        {
            var (load, stops) = Stops(d, r?.workOrderIdentifier, r?.stopNumber);
            if (load == null)
            {
                return null;
            }
            var time = AtStop(load.services[r.stopNumber - 1], r.departureTime);
            stops.ForEach(s => s.actualDeparture = time);
            load.deliveryActualDeparture = time;
            var complete = stops.Contains(load.services.Last());
            load.status = complete ? "Complete" : "Dispatched";
            load.trackingStatusCode = complete ? "COMPLETED" : load.trackingStatusCode;
            Record(load, complete ? "DELIVERED" : "DEPARTED", "Departed delivery", null, load.services[r.stopNumber - 1], r.comments, r.departureTime);
            return true;
        }

        /// <summary>
        /// A tracking event the driver's app reports (driving, on break, delay, location hidden...).
        /// </summary>
        public static bool? ThirdParty(BrokerageData d, ThirdPartyCodeRequest r)
        {
            var load = Assigned(d, r?.workOrderIdentifier);
            if (load == null)
            {
                return null;
            }
            var stop = load.services?.ElementAtOrDefault((r.stopNumber ?? 0) - 1);
            Record(load, r.thirdPartyCode.ToString(), r.comments ?? r.dataProvider, null, stop, null, r.checkCallTime ?? DateTime.Now, r.Latitude, r.Longitude);
            return true;
        }

        /// <summary>
        /// Check calls for several stops at once; none is recorded when one names an unknown load
        /// or stop.
        /// </summary>
        public static bool? All<T>(BrokerageData d, List<T> calls, Func<T, (string Load, int Stop)> target, Func<BrokerageData, T, bool?> record)
        {
            if (calls == null || calls.Count == 0 || calls.Any(c => Stops(d, target(c).Load, target(c).Stop).Load == null))
            {
                return null;
            }
            calls.ForEach(c => record(d, c));
            return true;
        }

        /// <summary>
        /// A ping of the load's truck starts the move (under way, tracking), as the app does on its
        /// first ping; the load keeps the position pinged.
        /// </summary>
        public static bool? Ping(BrokerageData d, GeoPosition p)
        {
            var load = Assigned(d, p?.workOrderNumber);
            if (load == null)
            {
                return null;
            }
            load.Timestamp = DateTimeOffset.Now;
            load.Latitude = p.latitude;
            load.Longitude = p.longitude;
            load.recentTripEvent = load.Timestamp;
            load.trackingStartDateTime ??= DateTime.Now;
            load.status = load.status == "Complete" ? "Complete" : "Dispatched";
            load.trackingStatusCode = load.trackingStatusCode == "COMPLETED" ? "COMPLETED" : "TRACKING";
            return true;
        }

        /// <summary>
        /// The load and the stops a check call at stop n writes: n, or every stop consolidated with
        /// it (same mappingId), as the app's FetchStopsList finds them. No load for an unknown load
        /// or stop.
        /// </summary>
        static (MoveDetail Load, List<MoveService> Stops) Stops(BrokerageData d, string loadId, int? stopNumber)
        {
            var load = Assigned(d, loadId);
            var stop = load?.services?.ElementAtOrDefault((stopNumber ?? 0) - 1);
            if (stop == null)
            {
                return (null, null);
            }
            var mapping = load.consolidatedServices?.FirstOrDefault(c => c.loadStopId == stop.loadStopId)?.mappingId ?? 0;
            var stops = mapping <= 0 ? new List<MoveService> { stop }
                : load.services.Where(s => load.consolidatedServices.Any(c => c.mappingId == mapping && c.loadStopId == s.loadStopId)).ToList();
            return (load, stops);
        }

        /// <summary>
        /// A trip event on the load, at the stop's place when there is one.
        /// </summary>
        public static bool Record(MoveDetail load, string type, string description, string location, MoveService stop, string comments, DateTime? at, double? lat = null, double? lon = null)
        {
            (load.tripEvents ??= new List<TripEvents>()).Add(new TripEvents
            {
                type = type,
                description = string.IsNullOrEmpty(comments) ? description : description + ": " + comments,
                location = location ?? (stop == null ? null : stop.city + ", " + stop.state),
                latitude = (decimal?)(lat ?? ParseNumber(stop?.latitude)),
                longitude = (decimal?)(lon ?? ParseNumber(stop?.longitude)),
                occurredAt = at,
            });
            load.lastUpdateTimestamp = DateTime.Now;
            return true;
        }

        // ---- small helpers ----

        /// <summary>
        /// A check call's time as the stop keeps it: in the stop's local time, which the app shows
        /// with the stop's time zone code (as sent where the code names no zone known here).
        /// </summary>
        static string AtStop(MoveService stop, DateTime at)
        {
            return (StopZones.TryGetValue(stop.TimeZoneCode ?? "", out var zone) ? TimeZoneInfo.ConvertTime(at, TimeZoneInfo.FindSystemTimeZoneById(zone)) : at).ToString(TimeFormat, CultureInfo.InvariantCulture);
        }

        static readonly Dictionary<string, string> StopZones = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            ["EST"] = "America/New_York", ["EDT"] = "America/New_York", ["CST"] = "America/Chicago", ["CDT"] = "America/Chicago",
            ["MST"] = "America/Phoenix", ["MDT"] = "America/Denver", ["PST"] = "America/Los_Angeles", ["PDT"] = "America/Los_Angeles",
        };

        public static bool Same(string a, string b)
        {
            return BrokerageData.Same(a, b);
        }

        /// <summary>
        /// The account of a username or e-mail address (the app may send either as the user's
        /// name); its username, or the name as given.
        /// </summary>
        public static string UserName(BrokerageData d, string name)
        {
            return d.users.FirstOrDefault(u => Same(u.username, name) || Same(u.email, name))?.username ?? name;
        }

        public static bool DrivenBy(BrokerageData d, MoveDetail load, string name)
        {
            var username = UserName(d, name);
            return name != null && ((load.driverUsernames ?? string.Empty).Split(',', ';').Any(u => Same(u.Trim(), username)) || Same(load.driverEmail, name));
        }

        static bool IsPickup(MoveService stop)
        {
            return Same(stop.serviceType, "Pickup");
        }

        static string Digits(string phone)
        {
            return new string((phone ?? string.Empty).Where(char.IsDigit).ToArray());
        }

        static string Invariant(object value)
        {
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        public static double? ParseNumber(string text)
        {
            return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out var number) ? number : (double?)null;
        }

        /// <summary>
        /// ISO times as the data holds them, and the app's filter times such as "12/15/26 08:00 AM".
        /// </summary>
        public static DateTime? ParseDate(string text)
        {
            return DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces, out var date) ? date : (DateTime?)null;
        }

        /// <summary>
        /// Miles between two points (great circle); infinitely far when a point is missing.
        /// </summary>
        static double Miles(double lat1, double lon1, double? lat2, double? lon2)
        {
            if (lat2 == null || lon2 == null)
            {
                return double.PositiveInfinity;
            }
            double Rad(double degrees) => degrees * Math.PI / 180;
            var a = Math.Pow(Math.Sin(Rad(lat2.Value - lat1) / 2), 2) + Math.Cos(Rad(lat1)) * Math.Cos(Rad(lat2.Value)) * Math.Pow(Math.Sin(Rad(lon2.Value - lon1) / 2), 2);
            return 2 * 3958.8 * Math.Asin(Math.Sqrt(a));
        }

        static JToken Get(IDictionary<string, JToken> p, string key)
        {
            return p.TryGetValue(key, out var token) && token != null && token.Type != JTokenType.Null ? token : null;
        }

        static string Text(IDictionary<string, JToken> p, string key)
        {
            var token = Get(p, key) as JValue;
            var text = token == null ? null : Convert.ToString(token.Value, CultureInfo.InvariantCulture);
            return string.IsNullOrWhiteSpace(text) ? null : text;
        }

        static double? Number(IDictionary<string, JToken> p, string key)
        {
            return ParseNumber(Text(p, key));
        }

        /// <summary>
        /// A list of values, or a single one.
        /// </summary>
        static IEnumerable<string> Strings(IDictionary<string, JToken> p, string key)
        {
            var token = Get(p, key);
            var values = token is JArray array ? array.Select(t => (t as JValue)?.Value?.ToString()) : new[] { Text(p, key) };
            return values.Where(v => !string.IsNullOrWhiteSpace(v));
        }

        /// <summary>
        /// A RangeFilterRequest's Minimum and Maximum times.
        /// </summary>
        static (DateTime? Min, DateTime? Max) DateRange(IDictionary<string, JToken> p, string key)
        {
            var range = Get(p, key) as JObject;
            DateTime? Bound(string name)
            {
                var value = range?.GetValue(name, StringComparison.OrdinalIgnoreCase) as JValue;
                return value?.Value is DateTime date ? date : ParseDate(value?.Value as string);
            }
            return (Bound("Minimum"), Bound("Maximum"));
        }
    }
}
