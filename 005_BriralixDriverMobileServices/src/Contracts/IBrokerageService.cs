/*
 * Declares the single contract for the app's load, tracking, bidding, account, loyalty, document
 * and lookup calls. Every member returns a Task except the three session-event methods, which
 * return void. Callers depend on this interface, so each signature is part of what they compile
 * against. That includes default argument values, which C# writes into each call site; changing a
 * default has no effect until callers are rebuilt.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Briralix.DriverMobile.Services.Dto;
using Briralix.DriverMobile.Services.Dto.Loads;
using Briralix.DriverMobile.Services.Dto.WebserviceModels;
using Briralix.DriverMobile.Services.Implementation;
using Briralix.DriverMobile.Services.Models;
using static Briralix.DriverMobile.Services.Implementation.BrokerageService;

namespace Briralix.DriverMobile.Services.Contracts
{
    public interface IBrokerageService
    {
        /// <summary>
        /// The load identifier is optional here and defaults to null.
        /// </summary>
        Task<LoadsList> GetAssignedFleetLoads(string carrierIdentifier, string loadidentifier = null);
        /// <summary>
        /// Paging starts at page 1 with 100 items by default.
        /// </summary>
        Task<LoadsList> GetAssignedLoadsAndDetailsByPhoneNumber(string phoneNumber, int pageNumber = 1, int pageSize = 100, string loadIdentifier = null);
        /// <summary>
        /// Both optional identifiers default to an empty string here, while the two methods above
        /// default their load identifier to null.
        /// </summary>
        Task<LoadsList> GetAssignedLoadsAndDetails(string username, string licensePlateNumber, string carrierIdentifier = "", string loadIdenitifier = "");
        Task<string> AssignMoveToDriver(AssignMoveToDriverRequest assignMoveToDriverRequest);
        Task<string> SendDriverDataToStaging(AssignMoveToDriverRequest assignMoveToDriverRequest);
        Task<MoveDetail> ZenteVexDetail(string loadIdentifier);
        /// <summary>
        /// A call that gives only the parameter dictionary and carrier code passes false for all
        /// three flags.
        /// </summary>
        Task<LoadsSearchData> GetAvailableLoads(Dictionary<string, object> requestParameters, string carrierCode, bool guestMode = false, bool isRecommendedLoads = false, bool isRoundTrip = false);
        /// <summary>
        /// This method and the four stop and code updates after it each report their outcome as a
        /// bool.
        /// </summary>
        Task<bool> GeoPing(GeoPosition position);
        Task<bool> PickupDeparture(PickUpDeparturesRequest request);
        Task<bool> Arrivals(ArrivalsRequest request);
        Task<bool> DepartedDestination(DepartedDestinationRequest request);
        Task<bool> ThirdPartyCode(ThirdPartyCodeRequest request);
        /// <summary>
        /// Takes the position as two doubles, unlike GetGoogleRoute, which takes string
        /// coordinates.
        /// </summary>
        Task<AddressCompletion> GetAddressCompletion(double latitude, double longitude);
        /// <summary>
        /// guestMode defaults to false, as in GetAvailableLoads and GetAmenitiesList.
        /// </summary>
        Task<LoadSearchResult> GetSearchResultDetail(string loadIdentifier, string carrierCode, bool guestMode = false);
        /// <summary>
        /// These three calls take the bearer token as an argument instead of reading it from
        /// elsewhere.
        /// </summary>
        Task<TermsOfServicesResponse> GetTermsOfServices(string bearerToken);
        Task<LastAcceptedTermsOfService> GetLastAcceptedTerms(string bearerToken);
        Task<string> GetConsolidatedPermissions(string bearerToken);
        /// <summary>
        /// Terms and policy decisions are made by their int identifier.
        /// </summary>
        Task<bool> AcceptTermsOfServices(int termsOfServicesId);
        Task<LoyaltyTierUpgradeResponse> GetLoyaltyTierUpgradeNotification(string carrierCode, string currentLevelName, string userName);
        Task<PrivacyPolicyModal> GetLatestPrivacyPolicy();
        Task<UserPolicyResponseModal> GetLastUserPolicyResponse();
        Task<bool> AcceptPrivacyPolicy(int privacyPolicyId);
        Task<bool> RejectPrivacyPolicy(int privacyPolicyId);
        /// <summary>
        /// Counter-offers, bids and buy-now requests below all return a TenderResponse.
        /// </summary>
        Task<TenderResponse> SubmitCounterOfferBid(LoadboardBiddingRequest request);
        Task<TenderResponse> SubmitBid(SubmittingBidRequest request);
        Task<List<EquipmentCategory>> GetEquipmentCategories();
        Task<List<Currency>> GetCurrencies();
        Task<Currency> GetCurrencyExchangeRate(string fromCurrencyCode, string toCurrencyCode, double amount);
        Task<List<RequestedLoad>> GetRequestedLoads(string carrierCode, string userName);
        Task<bool> RequestLoadAvailability(RequestLoadsModal requestedLoad);
        Task<bool> DeleteRequestedLoad(RequestLoadsModal requestedLoad);
        /// <summary>
        /// amenitiesType is a plain int, and guestMode defaults to false.
        /// </summary>
        Task<List<AmenitiesResult>> GetAmenitiesList(Common.Helpers.UserPosition currentLocation, int amenitiesType, bool guestMode = false);
        Task<TenderResponse> SubmitBuyLoad(BuyLoadNowRequest request);
        Task<bool> SendPasswordResetEmail(string emailAddress);
        Task<bool> RateYourExperienceEmail(RateYourExperienceRequest request);
        Task<bool> ContactSupportEmail(SubmitFeedbackRequest request);
        Task<bool> SubmitPaperworkEmail(SubmitPaperworkRequest request);
        Task<bool> UpdateUserProfile(UpdateUserProfileRequest updateUserProfileRequest);
        Task<bool> UpdateUserPreferences(UpdateUserPreferenceRequest updateUserPreferenceRequest);
        Task<bool> UpsertDeviceRegistrationForPushNotification(UpsertDeviceRegistrationRequest upsertDeviceRegistrationRequest);
        Task<List<City>> CityLookup(string searchString, string stateCode, string countryCode);
        Task<bool> GetTripDetails(string tripId);
        /// <summary>
        /// accessToken defaults to an empty string, so callers may give only the email id.
        /// </summary>
        Task<UserPreferenceResponse> GetUserProfile(string emailId, string accessToken = "");
        Task<BidResultsData> PopulateBidResultsAsync(BidsRequest bidsRequest);
        Task<string> ZenteVexRequirements(string tripCode);
        /// <summary>
        /// Looks up a status as an int from the id returned when an item was created.
        /// </summary>
        Task<int> GetTenderStatus(int createdId);
        Task<bool> DeleteDriver(string name, string carrierCode, bool isDriveBRIRALIX, int driverPartnerId);
        /// <summary>
        /// Unlike the phone-number lookup, paging has no defaults here; only searchText is optional
        /// and defaults to null.
        /// </summary>
        Task<DriverResultData> GetDriverDetails(string carrierCode, int currentPage, int pageSize, string searchText = null);
        Task<CreateDriverResponse> CreateDriver(DriverUpsertDetails driverDetails);
        Task<bool> TripReview(TripReviewRequest tripReviewRequest);
        /// <summary>
        /// Returns an int, and takes the driver id separately from the request body.
        /// </summary>
        Task<int> UpsertDriverInformation(DriverUpsertRequest driverUpsert, int driverId);
        void KeystoneSessionEvent(SessionRequest sessionEvent);
        /// <summary>
        /// The same event built from the session: where in the app it happened and what was done.
        /// </summary>
        void KeystoneSessionEvent(string page, string eventName, string action);
        /// <summary>
        /// As above, with the sub-page and the identifiers of the load or search involved.
        /// </summary>
        void KeystoneALFSessionEvent(string page, string eventName, string action, string subPage, EventIdentifiers eventIdentifiers);
        Task<BidDetailsModel> GetBidDetails(string tripCode, string orderid, string carrierCode);
        Task<CarrierRatingModel> GetCarrierRewards(string carrierCode, string Range);
        Task<LoyaltyTransactionSummary> GetRewardsTransactionSummary(string CarrierCode);
        Task<LoyaltyCredits> GetLoyaltyCredits(string partnerIdentifier);
        /// <summary>
        /// The redeemed amount is a whole-number int.
        /// </summary>
        Task<LoyaltyRedeemResponse> ApplyLoyaltyRedemption(string partnerIdentifier, string tripId, int amount);
        /// <summary>
        /// Reversal returns an int rather than a response object.
        /// </summary>
        Task<int> ReverseLoyaltyRedemption(string partnerIdentifier, string tripId);
        Task<bool> CheckLoyaltyRedemption(string partnerIdentifier, string tripId);
        /// <summary>
        /// userName defaults to an empty string.
        /// </summary>
        Task<CarrierLoyaltyModel> CarrierLoyalty(string partnerIdentifier, string userName = "");
        Task<bool> SaveLoyaltyTermsAndConditionsAcceptance(LoyaltyNotificationRequest loyaltyNotificationRequest, string partnerIdentifier);
        Task<LoadsSearchData> GetMyMatches(MyMatchesRequest myMatchesRequest);
        Task<bool> EscalateTrackingDeniedEmail(TrackingDeniedEscalationRequest request);
        Task<bool> SendLogs(string logEvents);
        Task<List<RateConfirmationDocumentDetails>> GetRateConfirmationDocumentURL(string orderNumber, string tripCode);
        /// <summary>
        /// Returns the document as raw bytes.
        /// </summary>
        Task<byte[]> GetRateConfirmationPDF(string fileid, string carrierCocde);
        Task<WeightMandate> ValidateWeight(string tripID, string stopNumber);
        Task<LoadDispatchModel> GetDispatchInformation(string orderId, string tripId, string partnerCode);
        /// <summary>
        /// isFileStoreUpload defaults to false.
        /// </summary>
        Task<FinancialUploadResponse> UploadDocument(DocumentUploadRequest documentUploadRequest, bool isFileStoreUpload = false);
        Task<RateConResult> GetAssignedLoadsAndDetailsToViewRateCon(string guid, string username, string carrierIdentifier);
        Task<AppConfigDetails> GetAppConfig();
        Task<List<LocationModel>> LocationLookup(LocationSearch locationSearch);
        Task<SaveSearchData> FetchSaveSearchList(ViewSavedSearchQuery viewSavedSearchQuery);
        Task<SavedSearchResponse> CreateSaveSearch(SavedSearch savedSearch);
        Task<SavedSearchResponse> UpdateSaveSearch(SavedSearch savedSearch);
        Task<bool> DeleteSavedSearch(int filterId);
        /// <summary>
        /// The posting id is a nullable int, so null is a legal argument.
        /// </summary>
        Task<bool> DeletePostedTruck(int? truckPostingId);
        Task<LoyaltyBonusExpiry> GetRewardsExpiryStatus(string carrierCode);
        /// <summary>
        /// Returns a long for a request object, while GetReloadCount below returns an int for one
        /// load.
        /// </summary>
        Task<long> GetReloadsCount(AvailableReloadCountRequest availableReloadCountRequest);
        /// <summary>
        /// The number of reloads for the load; 0 when it has none.
        /// </summary>
        Task<int> GetReloadCount(string loadIdentifier);
        Task<bool> ShouldRateYourExperinceBeDisplayed(string loadIdentifier, string carrierCode);
        Task<List<TripDocument>> GetDocuments(string tripCode, string carrierCode);
        Task<CarrierDetail> GetCarrierDetails(string PartnerIdentifier);
        Task<bool> SendTransportEvent(TransportEventRequest transportEventRequest);
        /// <summary>
        /// Without a carrier code the result is one Reference object; the overload below returns a
        /// list.
        /// </summary>
        Task<Reference> GetReferenceNumbers(string loadIdentifier);
        /// <summary>
        /// The load's reference numbers one by one, for the carrier.
        /// </summary>
        Task<List<ReferenceNumberResultModel>> GetReferenceNumbers(string loadIdentifier, string carrierCode);
        /// <summary>
        /// The three consolidated check-call variants each take their own request type and return a
        /// bool.
        /// </summary>
        Task<bool> ConsolidatedArrivals(ConsolidatedCheckCallArrival request);
        Task<bool> ConsolidatedDepartures(ConsolidatedCheckCallDept request);
        Task<bool> PickupConsolidatedDepartures(ConsolidatedCheckCallPickUp request);
        Task<GlobalFuelSaving> GetGlobalFuelSaving(string carrierCode, string userName);
        /// <summary>
        /// Coordinates are passed as strings. The route type is written as Dto.Route.
        /// </summary>
        Task<List<Dto.Route>> GetGoogleRoute(string originLatitude, string originLongitude, string destinationLatitude, string destinationLongitude);
        Task<List<AmenitiesResult>> GetFuelStationList(Common.Helpers.FuelStationPositions positions);
        /// <summary>
        /// Wait times are looked up by city and state names.
        /// </summary>
        Task<List<FacilitiesWaitTime>> GetFacilitiesWaitTime(string city, string state);
    }
}
