/*
 * Backs a fuel card promotion page with three actions: go back, open a program web page, or call a
 * phone line after the user confirms. The sign-up command receives a string from the view that
 * picks which URL is passed to the "FuelCardProgram" page. dialogService, PlacePhoneCall,
 * Translate and CheckGPSTracking are inherited, and dialogService is assigned in the constructor
 * before OnCall uses it.
 */
using Prism.Navigation;
using Prism.Services;
using System.Windows.Input;
using Xamarin.Forms;
using Briralix.DriverMobile.Services.Contracts;
using Briralix.DriverMobile.Utilities;

namespace Briralix.DriverMobile.ViewModels
{
    public class FuelCardEndorsementPageViewModel : BindableBase, INavigationAware
    {
        private INavigationService _navigationService;
        private IDeviceService _deviceService;
        private IBrokerageService _brokerageService;
        public ICommand GoBackCommand { get; set; }
        public ICommand FuelCardSignUpCommand { get; set; }
        public ICommand CallCommand { get; set; }
        public string TitleText { get { return Translate("briraLixFuelCard3615"); } }
        /// <summary>
        /// GetUptoText and inTotalText are translated once when the instance is created, unlike
        /// TitleText, which translates on every read.
        /// </summary>
        public string GetUptoText { get; set; } = Translate("getupto1658");
        /// <summary>
        /// Fixed display string, not computed from any data.
        /// </summary>
        public string SavingsEstimateText1 { get; set; } = "$35*";
        public string inTotalText { get; set; } = Translate("intotalsavi2294");
        public FuelCardEndorsementPageViewModel(INavigationService navigationService, IPageDialogService pageDialogService,
            IBrokerageService brokerageService, IDeviceService deviceService) : base(navigationService)
        {
            _navigationService = navigationService;
            _brokerageService = brokerageService;
            _deviceService = deviceService;
            // The inherited dialog service is set here because OnCall depends on it.
            dialogService = pageDialogService;
            GoBackCommand = new Command(OnGoBackCommand);
            // Command<string> passes the view's CommandParameter into PageName.
            FuelCardSignUpCommand = new Command<string>(OnFuelCardSignUpCommand);
            CallCommand = new Command(OnCall);
        }

        public async void OnGoBackCommand()
        {
            await _navigationService.GoBackAsync();
        }

        /// <summary>
        /// The loading overlay is shown before navigation and hidden only after NavigateAsync
        /// completes.
        /// </summary>
        public async void OnFuelCardSignUpCommand(string PageName)
        {
            DependencyService.Get<Services.Contracts.ILoadingPageService>().ShowLoadingPage();
            NavigationParameters navigationParameters = new NavigationParameters();
            // The match is exact and case-sensitive, and PageName must not be null. Only
            // "FuelCard" records analytics, and any value other than the two names adds no "URL",
            // so the program page receives no address.
            if (PageName.Equals("FuelCard"))
            {
                AnalyticsHelper.KeystoneSessionEvent(_brokerageService, "Fuel Card Endorsement Page", "Fuel Card Enrol", "Click", null);
                navigationParameters.Add("URL", "https://connect.example/fuel-card-program/");
            }
            else if (PageName.Equals("CarrierRewards"))
            {
                navigationParameters.Add("URL", "https://connect.example/carrier-rewards/");
            }
            await _navigationService.NavigateAsync("FuelCardProgram", navigationParameters);
             DependencyService.Get<Services.Contracts.ILoadingPageService>().HideLoadingPage();
        }

        private async void OnCall()
        {
            // The call is placed only if the user picks "Call" in the confirmation dialog.
            bool IsCallPhone = await dialogService.DisplayAlertAsync("", "Call 555-555-0142", "Call", "Cancel");
            if (IsCallPhone)
            {
                // The dialed string holds digits only, while the prompt shows the number with
                // dashes.
                PlacePhoneCall("5555550142");
            }
        }

        public void OnNavigatedFrom(NavigationParameters parameters)
        {
        }

        public void OnNavigatedTo(NavigationParameters parameters)
        {
        }

        public void OnNavigatingTo(NavigationParameters parameters)
        {
            // Runs the inherited GPS tracking check each time the page is about to appear.
            CheckGPSTracking();
        }
    }
}
