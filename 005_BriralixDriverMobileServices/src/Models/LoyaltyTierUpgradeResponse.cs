/*
 * Returns a user's current loyalty level and related figures. Every figure, including the bonuses
 * and fuel savings, is a string, so number formatting is up to whoever fills it.
 */
namespace Briralix.DriverMobile.Services.Models
{
    public class LoyaltyTierUpgradeResponse
    {
        public LoyaltyTierUpgradeResponse()
        {

        }
        public string CurrentLoyaltyLevelName { get; set; }
        public string LoadsCarriedLastMonth { get; set; }
        public string MinimumCarrierScore { get; set; }
        public string TotalFuelSavings { get; set; }
        public string StatusBonus { get; set; }
        public string AnniversaryBonus { get; set; }
        public string QuarterlyBonus { get; set; }
        /// <summary>
        /// The only non-string member, and it defaults to false.
        /// </summary>
        public bool HasAcceptedTermsAndConditions { get; set; }
    }
}
