using System.Threading.Tasks;
using System.Windows.Input;
using Briralix.DriverMobile.Common;
using Briralix.DriverMobile.Services.Contracts;
using Briralix.DriverMobile.Services.Models;
using Prism.Navigation;
using Xamarin.Forms;

namespace Briralix.DriverMobile.ViewModels
{
    /// <summary>
    /// The rewards terms. Accepting them is saved on the server for the carrier; the page then
    /// goes back with "BackRwdsTnM" (the page that opened it, "PageName"), which the load board
    /// takes as the way on to the rewards.
    /// </summary>
    public class TermsAndConditionsCarrierRewardsPageViewModel : BindableBase, INavigatedAware
    {
        private readonly INavigationService _navigationService;
        private readonly IBrokerageService _brokerageService;

        public TermsAndConditionsCarrierRewardsPageViewModel(INavigationService navigationService, IBrokerageService brokerageService) : base(navigationService)
        {
            _navigationService = navigationService;
            _brokerageService = brokerageService;
            GoBackCommand = new Command(async () => await _navigationService.GoBackAsync());
            AcceptCommand = new Command(async () => await Accept());
        }

        public ICommand GoBackCommand { get; }
        public ICommand AcceptCommand { get; }

        /// <summary>The page that opened the terms.</summary>
        public string PageName { get; private set; }

        public bool IsAccepted => AppConfiguration.HasAcceptedTermsAndConditionsCarrierRewards;
        public bool IsNotAccepted => !IsAccepted;

        public void OnNavigatedFrom(NavigationParameters parameters)
        {
        }

        public void OnNavigatedTo(NavigationParameters parameters)
        {
            if (parameters != null && parameters.ContainsKey("PageName"))
                PageName = parameters.GetValue<string>("PageName");
            RaisePropertyChanged(nameof(IsAccepted));
            RaisePropertyChanged(nameof(IsNotAccepted));
        }

        /// <summary>Saves the acceptance; true when the server kept it.</summary>
        public async Task<bool> Accept()
        {
            var request = new LoyaltyNotificationRequest { UserName = AppConfiguration.User?.name, LoyaltyAlertTypeCode = "TCNV2" };
            if (!await _brokerageService.SaveLoyaltyTermsAndConditionsAcceptance(request, AppConfiguration.CarrierCode))
                return false;
            AppConfiguration.HasAcceptedTermsAndConditionsCarrierRewards = true;
            await _navigationService.GoBackAsync(new NavigationParameters { { "BackRwdsTnM", PageName ?? "" } });
            return true;
        }
    }
}
