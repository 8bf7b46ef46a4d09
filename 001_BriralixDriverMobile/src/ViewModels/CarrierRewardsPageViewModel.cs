using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Briralix.DriverMobile.Common;
using Briralix.DriverMobile.Data;
using Briralix.DriverMobile.Services.Contracts;
using Briralix.DriverMobile.Services.Models;
using Prism.Navigation;
using Xamarin.Forms;

namespace Briralix.DriverMobile.ViewModels
{
    /// <summary>
    /// The carrier's rewards: the tier it stands at (BRONZE, SILVER, GOLD, PLATINUM), what the next
    /// tier needs, each tier's criteria and benefits, and the way to the score, the transactions and
    /// the rewards terms. A tier the driver has not been told of yet opens the congratulations.
    /// </summary>
    public class CarrierRewardsPageViewModel : BindableBase, INavigationAware
    {
        private readonly INavigationService _navigationService;
        private readonly IBrokerageService _brokerageService;
        private bool loaded;

        public CarrierRewardsPageViewModel(INavigationService navigationService, IBrokerageService brokerageService) : base(navigationService)
        {
            _navigationService = navigationService;
            _brokerageService = brokerageService;
            CarrierScoreCommand = new Command(async () => await _navigationService.NavigateAsync("CarrierScorePage"));
            TransactionsCommand = new Command(async () => await _navigationService.NavigateAsync("CarrierRewardsTransactionsSummaryPage"));
            TermsCommand = new Command(async () => await _navigationService.NavigateAsync("TermsAndConditionsCarrierRewardsPage", new NavigationParameters { { "PageName", "CarrierRewardsPage" } }));
        }

        /// <summary>Set by the page: redraws the labels it builds from the texts below.</summary>
        public Action ActionToUpdateUI { get; set; }

        public ICommand CarrierScoreCommand { get; }
        public ICommand TransactionsCommand { get; }
        public ICommand TermsCommand { get; }

        public string DriverName { get; private set; }
        public CarrierLoyaltyModel Loyalty { get; private set; }

        /// <summary>The tier names in capitals, as the page compares them.</summary>
        public string CurrentStatus { get; private set; }
        public string NextLoyaltyStatus { get; private set; }

        public string LoadsReqforNextLevel { get; private set; }
        public string ScoreReqForNextLevl { get; private set; }
        public string CurrentScoreText { get; private set; }
        public string CarryLoadsText { get; private set; }
        public string CarryLoadsText1 { get; private set; }

        public string LoadsStatusText => Translate("yourRewardsStatusIs") + " ";
        public string YouNeedText => Translate("youNeed") + " ";
        public string MoreText => " " + Translate("moreLoads");
        public string AndText => " " + Translate("and") + " ";
        public string CarrierScoreOfText => Translate("aCarrierScoreOf") + " ";
        public string ForText => " " + Translate("for") + " ";
        public string StatusText => " " + Translate("status");

        public string BronzeLevelText => LevelText("BRONZE");
        public string SilverLevelText => LevelText("SILVER");
        public string GoldLevelText => LevelText("GOLD");
        public string PlatinumLevelText => LevelText("PLATINUM");
        public bool IsBronzeCurrent => CurrentStatus == "BRONZE";
        public bool IsSilverCurrent => CurrentStatus == "SILVER";
        public bool IsGoldCurrent => CurrentStatus == "GOLD";
        public bool IsPlatinumCurrent => CurrentStatus == "PLATINUM";

        /// <summary>A tier's criteria and benefits, from the levels the server lists.</summary>
        private string LevelText(string code)
        {
            var level = Loyalty?.loyaltyLevels?.FirstOrDefault(l => string.Equals(l.loyaltyLevelCode, code, StringComparison.OrdinalIgnoreCase));
            if (level == null)
                return null;
            var text = $"{level.criterias?.lastMonthLoads} {Translate("loadsLastMonth")}, {Translate("minimumScore")} {level.criterias?.minimumScore}";
            if (level.benefits?.fuelSaving?.benefitValue != null)
                text += $"; {Translate("fuelSaving")} ${level.benefits.fuelSaving.benefitValue}";
            if (level.benefits?.statusBonus?.totalBonus != null)
                text += $"; {Translate("statusBonus")} ${level.benefits.statusBonus.totalBonus}";
            return text;
        }

        public void OnNavigatedFrom(NavigationParameters parameters)
        {
        }

        public void OnNavigatingTo(NavigationParameters parameters)
        {
        }

        public async void OnNavigatedTo(NavigationParameters parameters)
        {
            if (parameters != null && parameters.ContainsKey("DriverName"))
                DriverName = parameters.GetValue<string>("DriverName");
            if (loaded)
                return;
            loaded = true;
            try
            {
                await LoadRewards();
            }
            catch (Exception)
            {
                // The page keeps what it shows when the rewards cannot be had.
            }
        }

        /// <summary>
        /// Reads the carrier's loyalty, redraws the page, then opens the congratulations when the
        /// server reports a tier the driver was not told of.
        /// </summary>
        public async Task LoadRewards()
        {
            var userName = DriverName ?? AppConfiguration.DriverUsername ?? "";
            Loyalty = await _brokerageService.CarrierLoyalty(AppConfiguration.CarrierCode, userName);
            var summary = Loyalty?.loyaltySummary;
            if (summary == null)
                return;
            AppConfiguration.HasAcceptedTermsAndConditionsCarrierRewards = Loyalty.HasAcceptedTermsAndConditions ?? false;
            CurrentStatus = summary.currentLoyaltyLevelName?.ToUpper();
            NextLoyaltyStatus = summary.nextLoyaltyLevelName?.ToUpper();
            LoadsReqforNextLevel = summary.loadsRequiredToNextLoyaltyLevel?.ToString();
            ScoreReqForNextLevl = summary.scoreRequiredToNextLoyaltyLevel?.ToString();
            CurrentScoreText = summary.currentScore?.ToString();
            CarryLoadsText = $"{Translate("carry")} {summary.loadsToStayOnCurrentLoyaltyLevel} {Translate("moreLoads")}";
            CarryLoadsText1 = $" {Translate("inTheNext")} {summary.daysToNextRewardPeriod} {Translate("daysToKeepYourStatus")}";
            RaisePropertyChanged(null);
            ActionToUpdateUI?.Invoke();

            // The tier the driver was last told of is kept on the device; the server answers only
            // when the carrier's tier is another one.
            var record = await SignUpDatabase.GetLoyaltyTierLevel();
            var upgrade = await _brokerageService.GetLoyaltyTierUpgradeNotification(AppConfiguration.CarrierCode, record?.LoyaltyTierLevel ?? "", userName);
            var tier = upgrade?.CurrentLoyaltyLevelName ?? summary.currentLoyaltyLevelName;
            if (AppConfiguration.User != null && record?.LoyaltyTierLevel != tier)
            {
                record = record ?? new SignUpConfirmationRecord { DriverName = AppConfiguration.User.name };
                record.LoyaltyTierLevel = tier;
                record.LoyaltyLastTierChangedOn = DateTime.Now;
                await SignUpDatabase.SaveLoyaltyTierLevel(record);
            }
            if (upgrade != null)
                await _navigationService.NavigateAsync("CongratulationsPage", new NavigationParameters { { "LoyaltyTierUpgrade", upgrade } });
        }
    }
}
