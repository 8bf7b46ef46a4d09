/*
 * Shows the driver's location-sharing settings and the label for how often tracking updates go
 * out. The constructor wires the navigation commands and runs CheckGPSTracking once, and
 * OnNavigatedTo runs it again on every arrival. OnNavigatedTo then sets ShareTrackingTime from a
 * non-empty "time" parameter handed back by ShareLocationTrackingPage, or otherwise from the
 * stored preferences through LoadTrackingTime. The label shown here goes out as "Timeselect" when
 * the interval page opens, so the two pages pass the same display text back and forth rather than
 * a number of seconds.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using Prism.Navigation;
using Xamarin.Forms;
using Briralix.DriverMobile.Common;

namespace Briralix.DriverMobile.ViewModels
{
    /// <summary>
    /// The driver's location sharing: share my location, ghost mode (the page's switches do the
    /// work) and how often tracking updates are shared, chosen on ShareLocationTrackingPage.
    /// </summary>
    public class LocationTrackingPageViewModel : BindableBase, INavigatedAware
    {
        public LocationTrackingPageViewModel(INavigationService navigationService) : base(navigationService)
        {
            GoBackCommand = new Command(async () => await NavigationService.GoBackAsync());
            GoToPrivacyPolicyCommand = new Command(async () => await NavigationService.NavigateAsync("PrivacyPolicyPage"));
            GoToTrackingTimeCommand = new Command(async () => await NavigationService.NavigateAsync("ShareLocationTrackingPage", new NavigationParameters { { "Timeselect", ShareTrackingTime } }));
            // The string parameter is discarded, so every switch, whichever raised it, reruns the
            // same check.
            SwitchToggleCommand = new Command<string>(_ => CheckGPSTracking());
            NavigationTitle = Translate("Location_Tracking_Text");
            BackButtonVisible = true;
            CheckGPSTracking();
        }

        public ICommand GoBackCommand { get; }
        public ICommand GoToPrivacyPolicyCommand { get; }
        public ICommand GoToTrackingTimeCommand { get; }
        public ICommand SwitchToggleCommand { get; }

        /// <summary>The privacy notice shows while the driver has not accepted the policy.</summary>
        public bool ShowPrivacyStatus => !AppConfiguration.IsPolicyAccepted;
        public string PrivacyStatusHeaderText => Translate("Privacy_Status_Header_Text");
        public string PrivacyStatusDescriptionText => Translate("Privacy_Status_Description_Text");
        public string PrivacyButtonText => Translate("Privacy_Review_Text");

        /// <summary>The tracking switches and interval are the signed-in driver's.</summary>
        public bool ShowTrackingFeatures => App.IsUserLoggedIn;
        public string ShareMyLocationText => Translate("Share_My_Location_Text");
        public string ShareMyLocationTextDesc1 => Translate("Share_My_Location_Description_Text");
        /// <summary>
        /// Read from AppConfiguration once, when the view model is built; as a plain auto-property
        /// it raises no change notice of its own.
        /// </summary>
        public bool ShareMyLocationToggled { get; set; } = AppConfiguration.IsLocationEnabled;
        public string GhostModeText => Translate("Ghost_Mode_Text");
        public string GhostModeTextDesc => Translate("Ghost_Mode_Description_Text");
        public bool GhostModeToggled { get; set; } = AppConfiguration.IsGhostModeEnabled;
        public string ShareTrackingUpdateText => Translate("Share_Tracking_Updates_Text");
        public Color TimeIntervalTextColor => Color.FromHex("#9F9F9F");

        private string shareTrackingTime = string.Empty;
        /// <summary>The interval chosen, as ShareLocationTrackingPage labels it.</summary>
        public string ShareTrackingTime
        {
            get { return shareTrackingTime; }
            set { SetProperty(ref shareTrackingTime, value); }
        }

        public void OnNavigatedFrom(NavigationParameters parameters)
        {
        }

        public async void OnNavigatedTo(NavigationParameters parameters)
        {
            CheckGPSTracking();
            // Only a present and non-empty "time" is taken; a missing or empty one falls back to
            // the stored preference, so coming back without a choice still leaves a label.
            if (parameters.ContainsKey("time") && !string.IsNullOrEmpty(parameters.GetValue<string>("time")))
                ShareTrackingTime = parameters.GetValue<string>("time");
            else
                await LoadTrackingTime();
        }

        /// <summary>The saved interval, labelled as ShareLocationTrackingPage labels it.</summary>
        public async Task LoadTrackingTime()
        {
            var preferences = await SignUpDatabase.GetUserPreferences();
            // No stored preferences, or an interval of 0, falls back to the default number of
            // seconds; any other value, negative ones included, is kept.
            var seconds = preferences == null || preferences.PreferredGeoPingInterval == 0 ? Utilities.Utilities.DefaultGeoPingIntervalSeconds : preferences.PreferredGeoPingInterval;
            // A negative interval gets the "do not send updates" text instead of a minute count.
            // Otherwise seconds are divided by 60 as a double: 300 gives 5 and 90 gives 1.5, with
            // the translated words around the number and the decimal separator following the
            // current culture.
            ShareTrackingTime = seconds < 0
                ? Translate("Share_Tracking_DoNot_Send_Updates_Text")
                : Translate("Every_Text") + " " + seconds / 60d + " " + Translate("Minutes_Text");
        }
    }
}
