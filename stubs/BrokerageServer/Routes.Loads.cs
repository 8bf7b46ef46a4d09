// The stand-in server for the brokerage API: loads, searches, bids and check calls. Each route
// reads its query or body, does its work on the store through LoadQueries, and answers 404 for an
// unknown id (the app's client turns that into its failure value).
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Briralix.DriverMobile.Services.Dto.WebserviceModels;
using Briralix.DriverMobile.Services.Models;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace BrokerageServer
{
    public static partial class Routes
    {
        static void MapLoadRoutes(WebApplication app, BrokerageStore store)
        {
            // Assigned loads: by carrier (fleet), by driver phone (open to a guest tracking a load), by driver or truck.
            app.MapGet("/api/loads/assigned/fleet", (HttpContext c) => JsonBody.Result(store.Read(d => LoadQueries.AssignedLoads(d, Q(c, "carrierIdentifier"), Q(c, "loadIdentifier")))));
            app.MapGet("/api/loads/assigned/byphone", (HttpContext c) => JsonBody.Result(store.Read(d => LoadQueries.ToList(LoadQueries.AssignedLoads(d, null, Q(c, "loadIdentifier"), phone: Q(c, "phoneNumber") ?? "")
                .Skip((Int(c, "pageNumber", 1) - 1) * Int(c, "pageSize", 100)).Take(Int(c, "pageSize", 100)))))).AllowAnonymous();
            app.MapGet("/api/loads/assigned", (HttpContext c) => JsonBody.Result(store.Read(d => LoadQueries.AssignedLoads(d, Q(c, "carrierIdentifier"), Q(c, "loadIdentifier"), Q(c, "username"), Q(c, "licensePlateNumber")))));
            app.MapGet("/api/loads/assigned/ratecon", (HttpContext c) => JsonBody.Result(store.Read(d => LoadQueries.RateCon(d, Q(c, "guid"), Q(c, "carrierIdentifier")))));
            app.MapPost("/api/loads/assignments", async (HttpContext c) => { var r = await Body<AssignMoveToDriverRequest>(c); return Answer(store.Write(d => LoadQueries.AssignDriver(d, r))); });
            app.MapPost("/api/loads/assignments/staging", async (HttpContext c) => { var r = await Body<AssignMoveToDriverRequest>(c); return Answer(store.Write(d => LoadQueries.AssignDriver(d, r))); });
            app.MapGet("/api/loads/detail", (HttpContext c) => Answer(store.Read(d => LoadQueries.Assigned(d, Q(c, "loadIdentifier")))));
            app.MapGet("/api/loads/requirements", (HttpContext c) => Answer(store.Read(d => LoadQueries.Requirements(LoadQueries.Assigned(d, Q(c, "tripCode"))))));
            app.MapGet("/api/loads/reloads", (HttpContext c) => Answer(store.Read(d => LoadQueries.Reloads(d, Q(c, "loadIdentifier")))));
            app.MapGet("/api/loads/rateyourexperience", (HttpContext c) => Answer(store.Read(d => LoadQueries.Assigned(d, Q(c, "loadIdentifier")) is { } l
                ? (Q(c, "carrierCode") == null || LoadQueries.Same(l.PartnerIdentifier, Q(c, "carrierCode"))) && l.status == "Complete" : (bool?)null)));
            app.MapGet("/api/loads/dispatch", (HttpContext c) => Answer(store.Read(d => LoadQueries.Dispatch(LoadQueries.Assigned(d, Q(c, "tripId")) ?? LoadQueries.Assigned(d, Q(c, "orderId"))))));
            app.MapGet("/api/loads/weightmandate", (HttpContext c) => Answer(store.Read(d => LoadQueries.Weight(LoadQueries.Assigned(d, Q(c, "tripId")), Int(c, "stopNumber", 0)))));
            app.MapGet("/api/loads/references", (HttpContext c) => Answer(store.Read(d => LoadQueries.References(LoadQueries.Assigned(d, Q(c, "loadIdentifier"))))));
            app.MapGet("/api/loads/referencenumbers", (HttpContext c) => Answer(store.Read(d => LoadQueries.Assigned(d, Q(c, "loadIdentifier")) is { } l && (Q(c, "carrierCode") == null || LoadQueries.Same(l.PartnerIdentifier, Q(c, "carrierCode")))
                ? (l.referenceNumbers?.Select(r => new ReferenceNumberResultModel { ReferenceNumberType = r.referenceNumberType, ReferenceNumber = r.referenceNumber }).ToList() ?? new List<ReferenceNumberResultModel>()) : null)));

            // The load board: a guest (guestMode, no token) may search it and read a load.
            app.MapPost("/api/loads/available/search", async (HttpContext c) =>
            {
                if (Guest(c) is { } refused)
                {
                    return refused;
                }
                var parameters = LoadQueries.Parameters(await Body<Dictionary<string, object>>(c));
                return JsonBody.Result(store.Read(d => LoadQueries.Search(d, parameters, Q(c, "carrierCode"), Flag(c, "isRecommendedLoads"))));
            }).AllowAnonymous();
            app.MapGet("/api/loads/available/detail", (HttpContext c) => Guest(c) ?? Answer(store.Read(d => LoadQueries.Detail(d, Q(c, "loadIdentifier"), Q(c, "carrierCode"))))).AllowAnonymous();
            app.MapPost("/api/loads/matches", async (HttpContext c) => { var r = await Body<MyMatchesRequest>(c); return JsonBody.Result(store.Read(d => LoadQueries.Matches(d, r?.partnerIdentifier ?? c.CurrentUser().carrierCodes.FirstOrDefault()))); });
            app.MapGet("/api/trips/details", (HttpContext c) => JsonBody.Result(store.Read(d => LoadQueries.Available(d, Q(c, "tripId")) != null)));
            app.MapPost("/api/reloads/count", async (HttpContext c) => { var r = await Body<AvailableReloadCountRequest>(c); return JsonBody.Result(store.Read(d => LoadQueries.ReloadsCount(d, r))); });
            app.MapGet("/api/equipmentcategories", () => JsonBody.Result(store.Read(d => d.equipmentTypes.OrderBy(e => e.SortOrder).Select(e => new { e.Code, Description = e.Name }).ToList()))).AllowAnonymous();
            app.MapGet("/api/cities", (HttpContext c) => JsonBody.Result(store.Read(d => LoadQueries.Cities(d).Where(x => x.CityName.StartsWith(Q(c, "searchString") ?? "", System.StringComparison.OrdinalIgnoreCase)
                && (Q(c, "stateCode") == null || LoadQueries.Same(x.StateCode, Q(c, "stateCode"))) && (Q(c, "countryCode") == null || LoadQueries.Same(x.CountryCode, Q(c, "countryCode")))).ToList()))).AllowAnonymous();
            app.MapPost("/api/locations/search", async (HttpContext c) => { var r = await Body<LocationSearch>(c); return JsonBody.Result(store.Read(d => LoadQueries.Locations(d, r?.searchString))); }).AllowAnonymous();

            // Posted trucks (the app's requested loads) and saved searches.
            app.MapGet("/api/requestedloads", (HttpContext c) => JsonBody.Result(store.Read(d => d.postedTrucks.Where(t => LoadQueries.Same(t.CarrierId, Q(c, "carrierCode") ?? c.CurrentUser().carrierCodes.FirstOrDefault())).ToList())));
            app.MapPost("/api/requestedloads", async (HttpContext c) => { var r = await Body<RequestLoadsModal>(c); return Answer(store.Write(d => LoadQueries.PostTruck(d, c.CurrentUser(), r))); });
            app.MapDelete("/api/requestedloads", async (HttpContext c) => { var r = await Body<RequestLoadsModal>(c); return Answer(store.Write(d => LoadQueries.RemoveTruck(d, r?.TruckPostingId))); });
            app.MapDelete("/api/postedtrucks", (HttpContext c) => Answer(store.Write(d => LoadQueries.RemoveTruck(d, Int(c, "truckPostingId", 0)))));
            app.MapGet("/api/savedsearches", (HttpContext c) => JsonBody.Result(store.Read(d => LoadQueries.SavedSearches(d, LoadQueries.UserName(d, Q(c, "username") ?? c.CurrentUser().username), Q(c, "search")))));
            app.MapPost("/api/savedsearches", async (HttpContext c) => { var r = await Body<SavedSearch>(c) ?? new SavedSearch(); r.FilterId = 0; return Answer(store.Write(d => LoadQueries.SaveSearch(d, c.CurrentUser(), r))); });
            app.MapPut("/api/savedsearches", async (HttpContext c) => { var r = await Body<SavedSearch>(c); return r?.FilterId > 0 ? Answer(store.Write(d => LoadQueries.SaveSearch(d, c.CurrentUser(), r))) : Answer(null); });
            app.MapDelete("/api/savedsearches", (HttpContext c) => Answer(store.Write(d => d.savedSearches.FirstOrDefault(s => s.FilterId == Int(c, "filterId", 0)) is { } s ? d.savedSearches.Remove(s) : (bool?)null)));

            // Bids, tenders and buy-now.
            app.MapPost("/api/bids", async (HttpContext c) => { var r = await Body<SubmittingBidRequest>(c); return Answer(store.Write(d => LoadQueries.Bid(d, c.CurrentUser(), r?.carrierId, r?.loadId, r?.amount, r?.comments, r?.tenderStatus, r?.offerStatus))); });
            app.MapPost("/api/bids/counteroffers", async (HttpContext c) => { var r = await Body<LoadboardBiddingRequest>(c); return Answer(store.Write(d => LoadQueries.Bid(d, c.CurrentUser(), r?.carrierId, r?.loadId, r?.amount, r?.comments, r?.tenderStatus, r?.responseStatus))); });
            app.MapPost("/api/loads/buynow", async (HttpContext c) => { var r = await Body<BuyLoadNowRequest>(c); return Answer(store.Write(d => LoadQueries.BuyNow(d, c.CurrentUser(), r))); });
            app.MapPost("/api/bids/search", async (HttpContext c) => { var r = await Body<BidsRequest>(c); return JsonBody.Result(store.Read(d => LoadQueries.Bids(d, r))); });
            app.MapGet("/api/bids/detail", (HttpContext c) => Answer(store.Read(d => LoadQueries.BidDetails(d, Q(c, "tripCode"), Q(c, "orderId"), Q(c, "carrierCode")))));
            app.MapGet("/api/tenders/status", (HttpContext c) => Answer(store.Read(d => d.bids.FirstOrDefault(b => b.tenderId == Int(c, "createdId", 0))?.responseStatusId)));

            // Tracking: positions (also from a driver tracking a load by phone, not signed in), check calls on a load's stops, transport events, reviews.
            app.MapPost("/api/geopings", async (HttpContext c) => { var r = await Body<GeoPosition>(c); System.Console.WriteLine(System.FormattableString.Invariant($"geoping {r?.workOrderNumber} {r?.timeStamp} at {r?.latitude},{r?.longitude}")); return Answer(store.Write(d => LoadQueries.Ping(d, r))); }).AllowAnonymous();
            app.MapPost("/api/checkcalls/arrivals", async (HttpContext c) => { var r = await Body<ArrivalsRequest>(c); return Answer(store.Write(d => LoadQueries.Arrive(d, r))); });
            app.MapPost("/api/checkcalls/pickupdepartures", async (HttpContext c) => { var r = await Body<PickUpDeparturesRequest>(c); return Answer(store.Write(d => LoadQueries.DepartPickup(d, r))); });
            app.MapPost("/api/checkcalls/destinationdepartures", async (HttpContext c) => { var r = await Body<DepartedDestinationRequest>(c); return Answer(store.Write(d => LoadQueries.DepartDelivery(d, r))); });
            app.MapPost("/api/checkcalls/thirdpartycodes", async (HttpContext c) => { var r = await Body<ThirdPartyCodeRequest>(c); return Answer(store.Write(d => LoadQueries.ThirdParty(d, r))); });
            app.MapPost("/api/checkcalls/consolidated/arrivals", async (HttpContext c) => { var r = await Body<ConsolidatedCheckCallArrival>(c);
                return Answer(store.Write(d => LoadQueries.All(d, r?.CheckCallDetails, x => (x.workOrderIdentifier, x.stopNumber), LoadQueries.Arrive))); });
            app.MapPost("/api/checkcalls/consolidated/destinationdepartures", async (HttpContext c) => { var r = await Body<ConsolidatedCheckCallDept>(c);
                return Answer(store.Write(d => LoadQueries.All(d, r?.CheckCallDetails, x => (x.workOrderIdentifier, x.stopNumber), LoadQueries.DepartDelivery))); });
            app.MapPost("/api/checkcalls/consolidated/pickupdepartures", async (HttpContext c) => { var r = await Body<ConsolidatedCheckCallPickUp>(c);
                return Answer(store.Write(d => LoadQueries.All(d, r?.CheckCallDetails, x => (x.workOrderIdentifier, x.stopNumber), LoadQueries.DepartPickup))); });
            app.MapPost("/api/transportevents", async (HttpContext c) => { var r = await Body<TransportEventRequest>(c);
                return Answer(store.Write(d => LoadQueries.Assigned(d, r?.TripCode) is { } l ? LoadQueries.Record(l, "TRANSPORT_EVENT", r.StopName, null, null, r.Comments, r.EventDateTime) : (bool?)null)); });
            app.MapPost("/api/tripreviews", async (HttpContext c) => { var r = await Body<TripReviewRequest>(c);
                return Answer(store.Write(d => LoadQueries.Available(d, r?.tripId) is { } l ? l.isReviewed = true : (bool?)null)); });

            static string Q(HttpContext c, string name) => string.IsNullOrEmpty(c.Request.Query[name]) ? null : (string)c.Request.Query[name];
            static int Int(HttpContext c, string name, int fallback) => int.TryParse(Q(c, name), out var value) ? value : fallback;
            static bool Flag(HttpContext c, string name) => bool.TryParse(Q(c, name), out var value) && value;
            static Task<T> Body<T>(HttpContext c) => JsonBody.ReadAsync<T>(c.Request);
            static IResult Answer(object value) => value == null ? JsonBody.Result(new { error = "not_found" }, StatusCodes.Status404NotFound) : JsonBody.Result(value);
            // A caller without a token is refused unless it asks in guest mode.
            static IResult Guest(HttpContext c) => c.CurrentUser() == null && !Flag(c, "guestMode") ? JsonBody.Result(new { error = "invalid_token" }, StatusCodes.Status401Unauthorized) : null;
        }
    }
}
