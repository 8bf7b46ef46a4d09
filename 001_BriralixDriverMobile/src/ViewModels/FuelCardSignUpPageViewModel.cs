/*
 * Backs a fuel card sign-up contact page that offers a confirmed phone call, an email link and
 * back navigation. The constructor assigns the inherited dialog service, wires the commands and
 * runs the inherited GPS and back-button checks once, at creation. It does not implement
 * INavigationAware, so it gets no navigation callbacks. OpenRequestLoadsPage uses a static flag on
 * SettingsPageViewModel: it navigates only when the flag is set and clears it afterwards.
 */
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
using Briralix.DriverMobile.Common.Helpers;
using Briralix.DriverMobile.Utilities;
using Prism.Navigation;
using Prism.Services;

namespace Briralix.DriverMobile.ViewModels
{
    public class FuelCardSignUpPageViewModel : BindableBase
    {
        private IDeviceService _deviceService;
        private INavigationService _navigationService;
        public ICommand DialPhoneCommand { get; set; }
        public ICommand SendEmailCommand { get; set; }
        public ICommand GoBackCommand { get; set; }
        public string SignUpTodayText { get { return Translate("Fuel_Sign_Up_Today_Text"); } }
        public FuelCardSignUpPageViewModel(INavigationService navigationService, IDeviceService deviceService, IPageDialogService pageDialogService) : base(navigationService)
        {
            _deviceService = deviceService;
            _navigationService = navigationService;
            dialogService = pageDialogService;
            DialPhoneCommand = new Command(OnDialPhoneCommand);
            SendEmailCommand = new Command(OnSendEmailCommand);
            GoBackCommand = new Command(OnGoBackCommand);
            CheckGPSTracking();
            CheckBackButtonVisibility();
        }

        public async void OnDialPhoneCommand()
        {
            // The cancel label is translated here, unlike the fixed "Cancel" used on the
            // endorsement page.
            bool IsCallPhone = await dialogService.DisplayAlertAsync(string.Empty, "Call 555-555-0187", "Call", Translate("btnCancel"));
            if (IsCallPhone)
            {
                PlacePhoneCall("555-555-0187");
            }
        }
  
        public void OnSendEmailCommand()
        {
            // Opens the device's mail handler with a fixed recipient.
            _deviceService.OpenUri(new System.Uri("mailto:fuelcards@connect.example"));
        }

        public async void OnGoBackCommand()
        {
            await _navigationService.GoBackAsync();
        }

        /// <summary>
        /// The static flag is cleared only after NavigateAsync completes.
        /// </summary>
        public async void OpenRequestLoadsPage()
        {
            if (SettingsPageViewModel.OpenRequestLoads)
            {
                await _navigationService.NavigateAsync("RequestLoadsLandingPage");
                SettingsPageViewModel.OpenRequestLoads = false;
            }
        }
    }
}
