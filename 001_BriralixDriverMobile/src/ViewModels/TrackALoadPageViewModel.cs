/*
 * Checks that both fields are filled and that the network is reachable, then queries the loads
 * assigned to the phone number. A loading page is shown during the query. On a match, the phone is
 * stored in AppConfiguration.TrackALoadPhoneNumber before AssignedLoadsPage opens. Every error
 * goes through ShowError, which sets the text and the visibility together.
 */
using System.Windows.Input;
using Prism.Navigation;
using Xamarin.Forms;
using Briralix.DriverMobile.Common;
using Briralix.DriverMobile.Common.Contracts;
using Briralix.DriverMobile.Common.Helpers;
using Briralix.DriverMobile.Services.Contracts;

namespace Briralix.DriverMobile.ViewModels
{
    /// <summary>
    /// Tracking a load without signing in: the driver's phone number (as typed on the launch
    /// screen, "PhoneNumber") and the load's number find the load assigned to that phone; the
    /// phone number then becomes the tracking phone of this session, and My Loads opens with the
    /// loads of that phone.
    /// </summary>
    public class TrackALoadPageViewModel : BindableBase, INavigatingAware
    {
        private readonly INavigationService _navigationService;
        private readonly IBrokerageService _brokerageService;

        public string PhoneNumberText => Translate("Phone_Number_Text");
        public string LoadNumberText => Translate("Load_Number_Text");
        public string TrackText => Translate("trackaLoadw2066");
        /// <summary>
        /// These are plain auto-properties with no notification, so code that writes PhoneNumber,
        /// ErrorText or IsErrorVisible raises the change itself.
        /// </summary>
        public string PhoneNumber { get; set; }
        public string LoadNumber { get; set; }
        public string ErrorText { get; set; }
        public bool IsErrorVisible { get; set; }
        public ICommand TrackCommand { get; }
        public ICommand GoBackCommand { get; }
        public ICommand PhoneChangedCommand { get; }

        public TrackALoadPageViewModel(INavigationService navigationService, IBrokerageService brokerageService)
        {
            _navigationService = navigationService;
            _brokerageService = brokerageService;
            TrackCommand = new Command(OnTrack);
            GoBackCommand = new Command(async () => await _navigationService.GoBackAsync());
            PhoneChangedCommand = new Command(() =>
            {
                // Replaces the typed text with ValidationUtil's result and raises the change, so
                // the entry shows the reformatted number.
                PhoneNumber = ValidationUtil.ValidatePhoneNumber(PhoneNumber);
                RaisePropertyChanged(nameof(PhoneNumber));
            });
        }

        private void ShowError(string key)
        {
            // A null key hides the error and clears its text. Any other key is translated and
            // shown.
            ErrorText = key == null ? null : Translate(key);
            IsErrorVisible = key != null;
            RaisePropertyChanged(nameof(ErrorText));
            RaisePropertyChanged(nameof(IsErrorVisible));
        }

        private async void OnTrack()
        {
            // Both fields are required. Text that is only whitespace counts as missing.
            if (string.IsNullOrWhiteSpace(PhoneNumber) || string.IsNullOrWhiteSpace(LoadNumber))
            {
                ShowError("requiresava8933");
                return;
            }
            if (!DependencyService.Get<IDeviceSettingsService>().isNetworkReachable())
            {
                ShowError("Network_Error_Message_Text");
                return;
            }
            // Clears any earlier error before the query starts.
            ShowError(null);
            DependencyService.Get<ILoadingPageService>().ShowLoadingPage();
            // Asks for page 1 with up to 100 items, filtered by the trimmed load number. The phone
            // is sent as reformatted. Any non-empty result counts as found.
            var loads = await _brokerageService.GetAssignedLoadsAndDetailsByPhoneNumber(PhoneNumber, 1, 100, LoadNumber.Trim());
            DependencyService.Get<ILoadingPageService>().HideLoadingPage();
            if (loads == null || loads.Count == 0)
            {
                ShowError("Load_Not_Found_Text");
                return;
            }
            // The phone becomes the session's tracking phone only after a load is found.
            AppConfiguration.TrackALoadPhoneNumber = PhoneNumber;
            await _navigationService.NavigateAsync("AssignedLoadsPage");
        }

        public void OnNavigatingTo(NavigationParameters parameters)
        {
            // Seeded before the page appears with the number typed on the launch screen, and
            // raised so the entry shows it.
            PhoneNumber = parameters.GetValue<string>("PhoneNumber");
            RaisePropertyChanged(nameof(PhoneNumber));
        }
    }
}
