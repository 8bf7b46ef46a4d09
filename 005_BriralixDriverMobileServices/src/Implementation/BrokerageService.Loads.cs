/*
 * Calls the server's load, trip, reload, requested-load, posted-truck and saved-search routes for
 * the driver app. Each method is a single return statement. It builds the address with Api from a
 * route path and named (name, value) pairs, then hands it to GetAsync, PostAsync, PutAsync or
 * DeleteAsync with the expected result type. Request objects, where a method takes one, go as the
 * body. The list result of GetRequestedLoads also passes through OrEmpty. The methods keep no
 * state and need no order of calls, and routes that several methods share are told apart by HTTP
 * verb.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Briralix.DriverMobile.Services.Dto;
using Briralix.DriverMobile.Services.Dto.Loads;
using Briralix.DriverMobile.Services.Dto.WebserviceModels;
using Briralix.DriverMobile.Services.Models;

namespace Briralix.DriverMobile.Services.Implementation
{
    /// <summary>
    /// Assigned and available loads, reloads, posted trucks and saved searches.
    /// </summary>
    public partial class BrokerageService
    {
        public Task<LoadsList> GetAssignedFleetLoads(string carrierIdentifier, string loadidentifier = null)
        {
            // The parameter loadidentifier is sent under the name loadIdentifier; leaving it null
            // passes null to Api as that pair's value.
            return GetAsync<LoadsList>(Api("/api/loads/assigned/fleet", ("carrierIdentifier", carrierIdentifier), ("loadIdentifier", loadidentifier)));
        }

        public Task<LoadsList> GetAssignedLoadsAndDetailsByPhoneNumber(string phoneNumber, int pageNumber = 1, int pageSize = 100, string loadIdentifier = null)
        {
            // Paging defaults to the first page of 100; neither number is checked here, so zero or
            // negative values reach the server as given.
            return GetAsync<LoadsList>(Api("/api/loads/assigned/byphone", ("phoneNumber", phoneNumber), ("pageNumber", pageNumber), ("pageSize", pageSize), ("loadIdentifier", loadIdentifier)));
        }

        public Task<LoadsList> GetAssignedLoadsAndDetails(string username, string licensePlateNumber, string carrierIdentifier = "", string loadIdenitifier = "")
        {
            // Unlike the other assigned-load methods, the optional carrier and load identifiers
            // default to empty strings rather than null, and the parameter loadIdenitifier is sent
            // under the name loadIdentifier.
            return GetAsync<LoadsList>(Api("/api/loads/assigned", ("username", username), ("licensePlateNumber", licensePlateNumber), ("carrierIdentifier", carrierIdentifier), ("loadIdentifier", loadIdenitifier)));
        }

        public Task<RateConResult> GetAssignedLoadsAndDetailsToViewRateCon(string guid, string username, string carrierIdentifier)
        {
            return GetAsync<RateConResult>(Api("/api/loads/assigned/ratecon", ("guid", guid), ("username", username), ("carrierIdentifier", carrierIdentifier)));
        }

        public Task<string> AssignMoveToDriver(AssignMoveToDriverRequest assignMoveToDriverRequest)
        {
            // Posts the request as the body and reads the answer as a string;
            // SendDriverDataToStaging posts the same request type to the staging route instead.
            return PostAsync<string>(Api("/api/loads/assignments"), assignMoveToDriverRequest);
        }

        public Task<string> SendDriverDataToStaging(AssignMoveToDriverRequest assignMoveToDriverRequest)
        {
            return PostAsync<string>(Api("/api/loads/assignments/staging"), assignMoveToDriverRequest);
        }

        public Task<MoveDetail> ZenteVexDetail(string loadIdentifier)
        {
            return GetAsync<MoveDetail>(Api("/api/loads/detail", ("loadIdentifier", loadIdentifier)));
        }

        public Task<string> ZenteVexRequirements(string tripCode)
        {
            // The requirements come back as a plain string, not a typed object, and are keyed by
            // trip code rather than by load identifier.
            return GetAsync<string>(Api("/api/loads/requirements", ("tripCode", tripCode)));
        }

        /// <summary>
        /// The free-form search parameters go as the JSON body.
        /// </summary>
        public Task<LoadsSearchData> GetAvailableLoads(Dictionary<string, object> requestParameters, string carrierCode, bool guestMode = false, bool isRecommendedLoads = false, bool isRoundTrip = false)
        {
            // The carrier code and the three flags go in the query while the dictionary is the
            // body, so a search can combine fixed options with any number of free-form filters.
            return PostAsync<LoadsSearchData>(Api("/api/loads/available/search", ("carrierCode", carrierCode), ("guestMode", guestMode), ("isRecommendedLoads", isRecommendedLoads), ("isRoundTrip", isRoundTrip)), requestParameters);
        }

        public Task<LoadSearchResult> GetSearchResultDetail(string loadIdentifier, string carrierCode, bool guestMode = false)
        {
            return GetAsync<LoadSearchResult>(Api("/api/loads/available/detail", ("loadIdentifier", loadIdentifier), ("carrierCode", carrierCode), ("guestMode", guestMode)));
        }

        public Task<LoadsSearchData> GetMyMatches(MyMatchesRequest myMatchesRequest)
        {
            return PostAsync<LoadsSearchData>(Api("/api/loads/matches"), myMatchesRequest);
        }

        /// <summary>
        /// True when the trip can still be booked.
        /// </summary>
        public Task<bool> GetTripDetails(string tripId)
        {
            return GetAsync<bool>(Api("/api/trips/details", ("tripId", tripId)));
        }

        public Task<long> GetReloadsCount(AvailableReloadCountRequest availableReloadCountRequest)
        {
            // Posts a request body and reads a long, unlike GetReloadCount, which reads an int for
            // one load identifier through a GET.
            return PostAsync<long>(Api("/api/reloads/count"), availableReloadCountRequest);
        }

        /// <summary>
        /// The number of reloads for the load; 0 when it has none.
        /// </summary>
        public Task<int> GetReloadCount(string loadIdentifier)
        {
            return GetAsync<int>(Api("/api/loads/reloads", ("loadIdentifier", loadIdentifier)));
        }

        public Task<bool> ShouldRateYourExperinceBeDisplayed(string loadIdentifier, string carrierCode)
        {
            return GetAsync<bool>(Api("/api/loads/rateyourexperience", ("loadIdentifier", loadIdentifier), ("carrierCode", carrierCode)));
        }

        public Task<LoadDispatchModel> GetDispatchInformation(string orderId, string tripId, string partnerCode)
        {
            return GetAsync<LoadDispatchModel>(Api("/api/loads/dispatch", ("orderId", orderId), ("tripId", tripId), ("partnerCode", partnerCode)));
        }

        public Task<WeightMandate> ValidateWeight(string tripID, string stopNumber)
        {
            // The parameter tripID is sent under the name tripId, and the stop number stays a
            // string.
            return GetAsync<WeightMandate>(Api("/api/loads/weightmandate", ("tripId", tripID), ("stopNumber", stopNumber)));
        }

        public Task<List<RequestedLoad>> GetRequestedLoads(string carrierCode, string userName)
        {
            return OrEmpty(GetAsync<List<RequestedLoad>>(Api("/api/requestedloads", ("carrierCode", carrierCode), ("userName", userName))));
        }

        public Task<bool> RequestLoadAvailability(RequestLoadsModal requestedLoad)
        {
            // Requesting and deleting a requested load use the same route and the same
            // RequestLoadsModal body; only the verb, POST or DELETE, differs.
            return PostAsync<bool>(Api("/api/requestedloads"), requestedLoad);
        }

        public Task<bool> DeleteRequestedLoad(RequestLoadsModal requestedLoad)
        {
            return DeleteAsync<bool>(Api("/api/requestedloads"), requestedLoad);
        }

        public Task<bool> DeletePostedTruck(int? truckPostingId)
        {
            return DeleteAsync<bool>(Api("/api/postedtrucks", ("truckPostingId", truckPostingId)));
        }

        public Task<SaveSearchData> FetchSaveSearchList(ViewSavedSearchQuery viewSavedSearchQuery)
        {
            // The null-conditional reads let a null query through without throwing here; both
            // pairs then carry null.
            return GetAsync<SaveSearchData>(Api("/api/savedsearches", ("username", viewSavedSearchQuery?.Username), ("search", viewSavedSearchQuery?.Search)));
        }

        public Task<SavedSearchResponse> CreateSaveSearch(SavedSearch savedSearch)
        {
            return PostAsync<SavedSearchResponse>(Api("/api/savedsearches"), savedSearch);
        }

        public Task<SavedSearchResponse> UpdateSaveSearch(SavedSearch savedSearch)
        {
            // Create and update share the savedsearches route and the SavedSearch body: POST makes
            // one and PUT updates one, while DeleteSavedSearch removes one by filter id on the
            // same route.
            return PutAsync<SavedSearchResponse>(Api("/api/savedsearches"), savedSearch);
        }

        public Task<bool> DeleteSavedSearch(int filterId)
        {
            return DeleteAsync<bool>(Api("/api/savedsearches", ("filterId", filterId)));
        }
    }
}
