/*
 * Reads and changes a carrier's loyalty rewards on the server: level upgrades, rewards, the
 * transaction summary and credits. It also covers redemption on a trip and its reversal, terms
 * acceptance and bonus expiry. Each method makes one call through Api and GetAsync, PostAsync or
 * DeleteAsync, and none keeps state.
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
    /// Carrier rewards: loyalty level, credits and their redemption on a trip.
    /// </summary>
    public partial class BrokerageService
    {
        public Task<LoyaltyTierUpgradeResponse> GetLoyaltyTierUpgradeNotification(string carrierCode, string currentLevelName, string userName)
        {
            return GetAsync<LoyaltyTierUpgradeResponse>(Api("/api/rewards/tierupgrade", ("carrierCode", carrierCode), ("currentLevelName", currentLevelName), ("userName", userName)));
        }

        public Task<CarrierRatingModel> GetCarrierRewards(string carrierCode, string Range)
        {
            // The parameter Range is sent under the lowercase name range.
            return GetAsync<CarrierRatingModel>(Api("/api/rewards", ("carrierCode", carrierCode), ("range", Range)));
        }

        public Task<LoyaltyTransactionSummary> GetRewardsTransactionSummary(string CarrierCode)
        {
            return GetAsync<LoyaltyTransactionSummary>(Api("/api/rewards/transactions/summary", ("carrierCode", CarrierCode)));
        }

        public Task<LoyaltyCredits> GetLoyaltyCredits(string partnerIdentifier)
        {
            return GetAsync<LoyaltyCredits>(Api("/api/rewards/credits", ("partnerIdentifier", partnerIdentifier)));
        }

        public Task<LoyaltyRedeemResponse> ApplyLoyaltyRedemption(string partnerIdentifier, string tripId, int amount)
        {
            // Every value, the amount included, goes in the query, and the post carries no body.
            // Applying, checking (GetAsync) and reversing (DeleteAsync) a redemption share this
            // route; they differ by verb, and only this call sends an amount.
            return PostAsync<LoyaltyRedeemResponse>(Api("/api/rewards/redemptions", ("partnerIdentifier", partnerIdentifier), ("tripId", tripId), ("amount", amount)));
        }

        public Task<int> ReverseLoyaltyRedemption(string partnerIdentifier, string tripId)
        {
            // The reversal answers with an int rather than a bool or a response object.
            return DeleteAsync<int>(Api("/api/rewards/redemptions", ("partnerIdentifier", partnerIdentifier), ("tripId", tripId)));
        }

        /// <summary>
        /// True when credits are already redeemed on the trip.
        /// </summary>
        public Task<bool> CheckLoyaltyRedemption(string partnerIdentifier, string tripId)
        {
            return GetAsync<bool>(Api("/api/rewards/redemptions", ("partnerIdentifier", partnerIdentifier), ("tripId", tripId)));
        }

        public Task<CarrierLoyaltyModel> CarrierLoyalty(string partnerIdentifier, string userName = "")
        {
            // userName defaults to an empty string rather than null.
            return GetAsync<CarrierLoyaltyModel>(Api("/api/rewards/loyalty", ("partnerIdentifier", partnerIdentifier), ("userName", userName)));
        }

        public Task<bool> SaveLoyaltyTermsAndConditionsAcceptance(LoyaltyNotificationRequest loyaltyNotificationRequest, string partnerIdentifier)
        {
            // The partner identifier goes in the query while the notification request is the body.
            return PostAsync<bool>(Api("/api/rewards/termsacceptance", ("partnerIdentifier", partnerIdentifier)), loyaltyNotificationRequest);
        }

        public Task<LoyaltyBonusExpiry> GetRewardsExpiryStatus(string carrierCode)
        {
            return GetAsync<LoyaltyBonusExpiry>(Api("/api/rewards/expiry", ("carrierCode", carrierCode)));
        }
    }
}
