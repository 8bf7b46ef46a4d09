/*
 * Shows a rewards tier upgrade passed in under LoyaltyTierUpgrade. The tier's name is upper-cased
 * and matched to one of the rewards page's frame colours, which gives the dark and light shades.
 * Until that parameter arrives, the name is null and the colours fall back to gold. Continue only
 * goes back.
 */
using System.Windows.Input;
using Briralix.DriverMobile.Services.Models;
using Briralix.DriverMobile.Views;
using Prism.Navigation;
using Xamarin.Forms;

namespace Briralix.DriverMobile.ViewModels
{
    /// <summary>
    /// Tells the driver the carrier has reached a new rewards tier: the tier's requirements and
    /// benefits, in the tier's colours. Continue goes back to the rewards.
    /// </summary>
    public class CongratulationsPageViewModel : BindableBase, INavigatedAware
    {
        private readonly INavigationService _navigationService;

        public CongratulationsPageViewModel(INavigationService navigationService) : base(navigationService)
        {
            _navigationService = navigationService;
            ContinueCommand = new Command(async () => await _navigationService.GoBackAsync());
        }

        public ICommand ContinueCommand { get; }

        /// <summary>The upgrade the server announced ("LoyaltyTierUpgrade").</summary>
        public LoyaltyTierUpgradeResponse loyalty { get; private set; }

        /// <summary>
        /// Upper-casing here lets DarkShade match "Silver" and "silver" alike.
        /// </summary>
        public string UpgradedTierLevelText => loyalty?.CurrentLoyaltyLevelName?.ToUpper();
        public Color UpgradedTierLevelForeColor => Color.FromHex(DarkShade);
        public Color UpgradedTierLevelDarkShade => Color.FromHex(DarkShade);
        /// <summary>
        /// The same hue at luminosity 0.9, a much paler version of the dark shade.
        /// </summary>
        public Color UpgradedTierLevelLightShade => Color.FromHex(DarkShade).WithLuminosity(0.9);

        /// <summary>The tier's colour, as the rewards page shows it.</summary>
        private string DarkShade
        {
            get
            {
                // The match is case-sensitive on the upper-cased name. "Platinum" gives
                // PLATINUM_FRAME_COLOR, while gold, a null name and any unknown name all give
                // GOLD_FRAME_COLOR.
                switch (UpgradedTierLevelText)
                {
                    case "BRONZE": return CarrierRewardsPage.BRONZE_FRAME_COLOR;
                    case "SILVER": return CarrierRewardsPage.SILVER_FRAME_COLOR;
                    case "PLATINUM": return CarrierRewardsPage.PLATINUM_FRAME_COLOR;
                    default: return CarrierRewardsPage.GOLD_FRAME_COLOR;
                }
            }
        }

        public string CongratulationsTitleText => Translate("congratulations");
        public string YouHaveReachedText => Translate("youHaveReached");
        public string RequirementsText => Translate("requirements");
        public string LoadsCarriedLastMonthText => Translate("loadsCarriedLastMonth");
        public string MinimumCarrierScoreText => Translate("minimumCarrierScore");
        public string BenefitsText => Translate("benefits");
        public string StatusBonusText => Translate("statusBonus");
        public string QuarterlyBonusText => Translate("quarterlyBonus");
        public string TotalFuelSavingsText => Translate("totalFuelSavings");
        public string MaintanceSavingsText => Translate("maintenanceSavings");
        public string TireSavingsText => Translate("tireSavings");
        public string ContinueButtonText => Translate("continue").ToUpper();

        /// <summary>The upgrade names no maintenance or tire figure; none is shown.</summary>
        public string MaintanceSavingsValue => null;
        public string TireSavingsValue => null;

        public void OnNavigatedFrom(NavigationParameters parameters)
        {
        }

        public void OnNavigatedTo(NavigationParameters parameters)
        {
            // Arriving without this key keeps the earlier upgrade, if there is one, and raises no
            // change.
            if (parameters != null && parameters.ContainsKey("LoyaltyTierUpgrade"))
            {
                loyalty = parameters.GetValue<LoyaltyTierUpgradeResponse>("LoyaltyTierUpgrade");
                // A null property name raises a change for every property, because the name, the
                // colours and the texts all depend on loyalty.
                RaisePropertyChanged(null);
            }
        }
    }
}
