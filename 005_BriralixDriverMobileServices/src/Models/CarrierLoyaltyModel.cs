/*
 * Holds a carrier's loyalty program data: a summary of current standing and progress, the list of
 * levels with their entry criteria and benefits, terms acceptance, and a fuel card flag. The file
 * also defines the credit redemption amounts, the redemption result and the request that names a
 * partner. The types only carry data; nothing links the summary to the levels, so whoever fills
 * them keeps them consistent.
 */
using System.Collections.Generic;

namespace Briralix.DriverMobile.Services.Models
{
    public partial class CarrierLoyaltyModel
    {
        public LoyaltySummary loyaltySummary { get; set; }

        public List<LoyaltyLevel> loyaltyLevels { get; set; }

        public bool? HasAcceptedTermsAndConditions { get; set; }

        public bool IsFuelCardLinkDisabled { get; set; }
    }

    public partial class LoyaltySummary
    {
        /// <summary>
        /// The load counts are nullable, so null means no value rather than zero.
        /// daysToNextRewardPeriod and totalDaysInMonth are plain ints and default to 0.
        /// </summary>
        public int? loadsToStayOnCurrentLoyaltyLevel { get; set; }
        public int? loadsRequiredOnCurrentLoyaltyLevel { get; set; }

        public int daysToNextRewardPeriod { get; set; }

        public int totalDaysInMonth { get; set; }

        /// <summary>
        /// Scores are nullable floats, while Criterias.minimumScore is an int, so comparing them
        /// needs a conversion and a null check.
        /// </summary>
        public float? currentScore { get; set; }

        public string currentLoyaltyLevelName { get; set; }

        public string nextLoyaltyLevelName { get; set; }

        public int? loadsRequiredToNextLoyaltyLevel { get; set; }

        public float? scoreRequiredToNextLoyaltyLevel { get; set; }
    }

    public partial class LoyaltyLevel
    {
        public string loyaltyLevelCode { get; set; }

        public string loyaltyLevelName { get; set; }

        /// <summary>
        /// criterias holds a level's thresholds, lastMonthLoads and minimumScore. benefits holds
        /// its four bonus kinds.
        /// </summary>
        public Criterias criterias { get; set; }

        public Benefits benefits { get; set; }
    }

    public partial class Criterias
    {
        public int lastMonthLoads { get; set; }

        public int minimumScore { get; set; }
    }

    public partial class Benefits
    {
        public FuelSaving fuelSaving { get; set; }

        public StatusBonus statusBonus { get; set; }

        public AnniversaryBonus anniversaryBonus { get; set; }

        public QuarterlyBonus quarterlyBonus { get; set; }

        public partial class FuelSaving
        {
            public decimal? benefitValue { get; set; }

            public string measureCode { get; set; }

            public decimal? totalBonus { get; set; }

            public decimal? individualBonus { get; set; }

            public int? bonusQuantity { get; set; }
        }

        /// <summary>
        /// The four bonus types have identical fields but are separate nested classes, so a value
        /// of one can't be assigned to another without copying its fields. Code outside refers to
        /// them as Benefits.StatusBonus and so on.
        /// </summary>
        public class StatusBonus
        {
            public decimal? benefitValue { get; set; }

            public string measureCode { get; set; }

            public decimal? totalBonus { get; set; }

            public decimal? individualBonus { get; set; }

            public int? bonusQuantity { get; set; }
        }

        public class AnniversaryBonus
        {
            public decimal? benefitValue { get; set; }

            public string measureCode { get; set; }

            public decimal? totalBonus { get; set; }

            public decimal? individualBonus { get; set; }

            public int? bonusQuantity { get; set; }
        }

        public partial class QuarterlyBonus
        {
            public decimal? benefitValue { get; set; }

            public string measureCode { get; set; }

            public decimal? totalBonus { get; set; }

            public decimal? individualBonus { get; set; }

            public int? bonusQuantity { get; set; }
        }
    }


    public partial class LoyaltyCredits
    {
        /// <summary>
        /// Credit amounts are whole ints; the amount to redeem and the remaining amount are
        /// independent fields.
        /// </summary>
        public int CreditAmountToRedeem { get; set; }

        public int RemainingCreditAmount { get; set; }
    }

    public partial class LoyaltyRedeemResponse
    {
        /// <summary>
        /// CreditRedemptionStatus is a raw int code. IsSuccess, ErrorMessage and
        /// IsBusinessException describe the outcome separately.
        /// </summary>
        public int CreditRedemptionStatus { get; set; }

        public int TotalRecords { get; set; }

        public bool IsSuccess { get; set; }

        public string ErrorMessage { get; set; }
        public bool IsBusinessException { get; set; }
    }

    public class CarrierLoyaltyRequest
    {
        public string partnerIdentifier { get; set; }
    }
}
