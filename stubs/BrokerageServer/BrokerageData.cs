// The stand-in server for the brokerage API: the shape of its data file (data.json), held in
// memory by BrokerageStore. Where the app has a type for a record, the record is of that type, so
// what the server answers is what the app reads.
using System;
using System.Collections.Generic;
using System.Linq;
using Briralix.DriverMobile.Services.Dto;
using Briralix.DriverMobile.Services.Dto.Loads;
using Briralix.DriverMobile.Services.Models;

namespace BrokerageServer
{
    public class BrokerageData
    {
        /// <summary>
        /// The first number handed out by BrokerageStore.NextId (above every id in the file).
        /// </summary>
        public int nextId { get; set; } = 9000;

        /// <summary>
        /// A carrier's code is its CarrierAddress.CarrierCode.
        /// </summary>
        public List<CarrierDetail> carriers { get; set; } = new List<CarrierDetail>();

        public List<UserAccount> users { get; set; } = new List<UserAccount>();

        /// <summary>
        /// partnerCode is the carrier's code; userName links a driver to a user.
        /// </summary>
        public List<DriverResult> drivers { get; set; } = new List<DriverResult>();

        /// <summary>
        /// Loads assigned to a carrier (PartnerIdentifier) and a driver (driverUsernames,
        /// driverPhoneNumber, licensePlateNumber), their stops in services (sequence 1..n), check
        /// calls written onto the stops (actualArrival, actualDeparture) and into tripEvents.
        /// </summary>
        public LoadsList assignedLoads { get; set; } = new LoadsList();

        /// <summary>
        /// The load board.
        /// </summary>
        public List<LoadSearchResult> availableLoads { get; set; } = new List<LoadSearchResult>();

        /// <summary>
        /// Bids and offers; a tender is a bid's tenderId, its status the bid's responseStatusId
        /// (BidStatus).
        /// </summary>
        public List<CarrierBid> bids { get; set; } = new List<CarrierBid>();

        /// <summary>
        /// Trucks a carrier posted as available (the app's requested loads).
        /// </summary>
        public List<RequestedLoad> postedTrucks { get; set; } = new List<RequestedLoad>();

        public List<SavedSearchList> savedSearches { get; set; } = new List<SavedSearchList>();

        public List<AmenitiesResult> fuelStations { get; set; } = new List<AmenitiesResult>();

        public List<AmenitiesResult> amenities { get; set; } = new List<AmenitiesResult>();

        public List<CarrierRewards> rewards { get; set; } = new List<CarrierRewards>();

        /// <summary>
        /// Trip documents; an uploaded file's content is in documentContents under its FileId.
        /// </summary>
        public List<CarrierDocument> documents { get; set; } = new List<CarrierDocument>();

        /// <summary>
        /// Base64 file content by FileId.
        /// </summary>
        public Dictionary<string, string> documentContents { get; set; } = new Dictionary<string, string>();

        public List<EquipmentType> equipmentTypes { get; set; } = new List<EquipmentType>();

        public List<Currency> currencies { get; set; } = new List<Currency>();

        public AppConfigDetails appConfig { get; set; } = new AppConfigDetails();

        /// <summary>
        /// Terms of service versions; the latest is the highest Version.
        /// </summary>
        public List<TermsOfServicesResponse> termsOfService { get; set; } = new List<TermsOfServicesResponse>();

        public List<PrivacyPolicyModal> privacyPolicies { get; set; } = new List<PrivacyPolicyModal>();

        /// <summary>
        /// Who accepted which terms version.
        /// </summary>
        public List<LastAcceptedTermsOfService> termsAcceptances { get; set; } = new List<LastAcceptedTermsOfService>();

        /// <summary>
        /// Who accepted or rejected which privacy policy version.
        /// </summary>
        public List<UserPolicyResponseModal> policyResponses { get; set; } = new List<UserPolicyResponseModal>();

        public UserAccount User(string username)
        {
            return users.FirstOrDefault(u => Same(u.username, username));
        }

        public CarrierDetail Carrier(string carrierCode)
        {
            return carriers.FirstOrDefault(c => Same(c.CarrierAddress?.CarrierCode, carrierCode));
        }

        public MoveDetail AssignedLoad(string loadIdentifier)
        {
            return assignedLoads.FirstOrDefault(l => Same(l.loadIdentifier, loadIdentifier));
        }

        public LoadSearchResult AvailableLoad(string loadIdentifier)
        {
            return availableLoads.FirstOrDefault(l => Same(l.loadIdentifier, loadIdentifier));
        }

        public CarrierRewards Rewards(string carrierCode)
        {
            return rewards.FirstOrDefault(r => Same(r.carrierCode, carrierCode));
        }

        /// <summary>
        /// Codes, names and identifiers compare without case.
        /// </summary>
        public static bool Same(string a, string b)
        {
            return string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
        }
    }

    /// <summary>
    /// One sign-in account: the token endpoint checks username and password, user info answers
    /// the rest as claims.
    /// </summary>
    public class UserAccount
    {
        public string username { get; set; }

        public string password { get; set; }

        public string name { get; set; }

        /// <summary>
        /// Driver, Dispatcher or Owner.
        /// </summary>
        public string role { get; set; }

        public string sub { get; set; }

        public string email { get; set; }

        public string phoneNumber { get; set; }

        public string licensePlateNumber { get; set; }

        public string language { get; set; }

        public List<string> carrierCodes { get; set; } = new List<string>();

        /// <summary>
        /// Permission codes the app checks for, such as loadboard_view and VAS.
        /// </summary>
        public List<string> permissions { get; set; } = new List<string>();
    }

    /// <summary>
    /// A bid with the carrier that placed it (the app's BidResult names no carrier).
    /// </summary>
    public class CarrierBid : BidResult
    {
        public string carrierCode { get; set; }
    }

    /// <summary>
    /// A trip document with the carrier it belongs to.
    /// </summary>
    public class CarrierDocument : TripDocument
    {
        public string carrierCode { get; set; }
    }

    /// <summary>
    /// A carrier's rewards: rating, loyalty level, credit transactions, expiring bonus and fuel
    /// saving.
    /// </summary>
    public class CarrierRewards
    {
        public string carrierCode { get; set; }

        public CarrierRatingModel rating { get; set; }

        public CarrierLoyaltyModel loyalty { get; set; }

        public LoyaltyTransactionSummary transactions { get; set; }

        public LoyaltyBonusExpiry bonusExpiry { get; set; }

        public GlobalFuelSaving fuelSaving { get; set; }

        /// <summary>
        /// The tier the carrier held before its current one, which a device that knows no tier
        /// yet is told the carrier moved up from; none when it has not moved.
        /// </summary>
        public string previousLoyaltyLevelName { get; set; }

        /// <summary>
        /// Credits applied to trips, by trip id.
        /// </summary>
        public Dictionary<string, int> redemptions { get; set; } = new Dictionary<string, int>();
    }
}
