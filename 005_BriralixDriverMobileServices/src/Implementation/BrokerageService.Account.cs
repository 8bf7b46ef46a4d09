/*
 * Wraps the account endpoints: terms of service, privacy policy, the user's profile and
 * preferences, push device registration, support emails, drivers and carrier details. Each method
 * builds its address with Api and hands it to the shared GET, POST, PUT or DELETE helper, so a
 * failed call gives null, false or 0 instead of throwing. Only the GET helper takes a token
 * argument: the terms calls and the profile read let the caller pass one, and a null or empty one
 * falls back to the provider's current token.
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
    /// Terms and privacy policy, the user's profile and device, emails, drivers and carriers.
    /// </summary>
    public partial class BrokerageService
    {
        public Task<TermsOfServicesResponse> GetTermsOfServices(string bearerToken)
        {
            return GetAsync<TermsOfServicesResponse>(Api("/api/termsofservices/latest"), bearerToken);
        }

        public Task<LastAcceptedTermsOfService> GetLastAcceptedTerms(string bearerToken)
        {
            return GetAsync<LastAcceptedTermsOfService>(Api("/api/termsofservices/lastaccepted"), bearerToken);
        }

        public Task<string> GetConsolidatedPermissions(string bearerToken)
        {
            // A plain-text body is returned as it is, a quoted JSON string is unquoted, and a
            // failed call gives null.
            return GetAsync<string>(Api("/api/permissions"), bearerToken);
        }

        public Task<bool> AcceptTermsOfServices(int termsOfServicesId)
        {
            // The id goes in the query string and the POST has no body; a 2xx with an empty body
            // reads as true, and a failure as false.
            return PostAsync<bool>(Api("/api/termsofservices/accept", ("termsOfServicesId", termsOfServicesId)));
        }

        public Task<PrivacyPolicyModal> GetLatestPrivacyPolicy()
        {
            return GetAsync<PrivacyPolicyModal>(Api("/api/privacypolicies/latest"));
        }

        public Task<UserPolicyResponseModal> GetLastUserPolicyResponse()
        {
            return GetAsync<UserPolicyResponseModal>(Api("/api/privacypolicies/lastresponse"));
        }

        public Task<bool> AcceptPrivacyPolicy(int privacyPolicyId)
        {
            return PostAsync<bool>(Api("/api/privacypolicies/accept", ("privacyPolicyId", privacyPolicyId)));
        }

        public Task<bool> RejectPrivacyPolicy(int privacyPolicyId)
        {
            return PostAsync<bool>(Api("/api/privacypolicies/reject", ("privacyPolicyId", privacyPolicyId)));
        }

        /// <summary>
        /// An empty access token means the stored one.
        /// </summary>
        public Task<UserPreferenceResponse> GetUserProfile(string emailId, string accessToken = "")
        {
            // A null emailId drops the pair from the query entirely, because Api skips null
            // values.
            return GetAsync<UserPreferenceResponse>(Api("/api/users/profile", ("emailId", emailId)), accessToken);
        }

        public Task<bool> UpdateUserProfile(UpdateUserProfileRequest updateUserProfileRequest)
        {
            return PutAsync<bool>(Api("/api/users/profile"), updateUserProfileRequest);
        }

        public Task<bool> UpdateUserPreferences(UpdateUserPreferenceRequest updateUserPreferenceRequest)
        {
            return PutAsync<bool>(Api("/api/users/preferences"), updateUserPreferenceRequest);
        }

        public Task<bool> UpsertDeviceRegistrationForPushNotification(UpsertDeviceRegistrationRequest upsertDeviceRegistrationRequest)
        {
            return PutAsync<bool>(Api("/api/devices/registrations"), upsertDeviceRegistrationRequest);
        }

        public Task<bool> SendPasswordResetEmail(string emailAddress)
        {
            // The address is escaped into the query, so a '+' in it is sent as %2B and not read as
            // a space.
            return PostAsync<bool>(Api("/api/emails/passwordreset", ("emailAddress", emailAddress)));
        }

        public Task<bool> RateYourExperienceEmail(RateYourExperienceRequest request)
        {
            return PostAsync<bool>(Api("/api/emails/rateyourexperience"), request);
        }

        public Task<bool> ContactSupportEmail(SubmitFeedbackRequest request)
        {
            return PostAsync<bool>(Api("/api/emails/contactsupport"), request);
        }

        public Task<bool> SubmitPaperworkEmail(SubmitPaperworkRequest request)
        {
            return PostAsync<bool>(Api("/api/emails/paperwork"), request);
        }

        public Task<bool> EscalateTrackingDeniedEmail(TrackingDeniedEscalationRequest request)
        {
            return PostAsync<bool>(Api("/api/emails/trackingdenied"), request);
        }

        public Task<DriverResultData> GetDriverDetails(string carrierCode, int currentPage, int pageSize, string searchText = null)
        {
            // GetDriverDetails("ABC", 2, 20) calls
            // /api/drivers?carrierCode=ABC&currentPage=2&pageSize=20; an empty searchText instead
            // adds "&searchText=".
            return GetAsync<DriverResultData>(Api("/api/drivers", ("carrierCode", carrierCode), ("currentPage", currentPage), ("pageSize", pageSize), ("searchText", searchText)));
        }

        public Task<CreateDriverResponse> CreateDriver(DriverUpsertDetails driverDetails)
        {
            return PostAsync<CreateDriverResponse>(Api("/api/drivers"), driverDetails);
        }

        public Task<int> UpsertDriverInformation(DriverUpsertRequest driverUpsert, int driverId)
        {
            // Gives the server's int, or 0 when the call fails, so a returned 0 alone does not
            // show whether it worked.
            return PutAsync<int>(Api("/api/drivers/information", ("driverId", driverId)), driverUpsert);
        }

        public Task<bool> DeleteDriver(string name, string carrierCode, bool isDriveBRIRALIX, int driverPartnerId)
        {
            // The bool goes out as "true" or "false", the name is escaped (a space becomes %20),
            // and the DELETE carries no body.
            return DeleteAsync<bool>(Api("/api/drivers", ("name", name), ("carrierCode", carrierCode), ("isDriveBRIRALIX", isDriveBRIRALIX), ("driverPartnerId", driverPartnerId)));
        }

        public Task<CarrierDetail> GetCarrierDetails(string PartnerIdentifier)
        {
            // The argument is sent under the lower-case query name partnerIdentifier.
            return GetAsync<CarrierDetail>(Api("/api/carriers/detail", ("partnerIdentifier", PartnerIdentifier)));
        }
    }
}
