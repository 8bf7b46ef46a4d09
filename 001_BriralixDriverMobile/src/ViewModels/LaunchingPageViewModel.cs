/*
 * Drives a start screen from which a user can sign in, track a load by phone number, continue as a
 * guest, sign up, view rest areas or pick a language. The constructor wires the commands, sets up
 * the culture and version text, and starts work it does not wait for: loading app configuration
 * from the brokerage service and restoring a saved language. The login and track commands share an
 * iOS-only update gate. AppVersionCheck runs when no timestamp is stored or the stored one is at
 * least a day old, may show an update prompt, and sets allowToContinueUsingApp, which the command
 * reads before navigating. The guest and rest-area paths check location settings first and may go
 * through LocationServicePage instead.
 */
using Prism.Commands;
using Prism.Navigation;
using System.Windows.Input;
using System.Threading.Tasks;
using System;
using Briralix.DriverMobile.Services.Contracts;
using Briralix.DriverMobile.Utilities;
using Briralix.DriverMobile.Common;
using Briralix.DriverMobile.Common.Models;
using Xamarin.Forms;
using Briralix.DriverMobile.Common.Contracts;
using System.Globalization;
using Xamarin.Essentials;
using Briralix.DriverMobile.Common.Helpers;
using Briralix.DriverMobile.Data;
using Briralix.DriverMobile.Services.BackgroundServices;
using Briralix.DriverMobile.Extensions;
using Briralix.DriverMobile.Services.Dto;
using System.Collections.Generic;
using Prism.Services;
using System.Linq;
using Plugin.LatestVersion;
using Briralix.DriverMobile.Models;
using Briralix.DriverMobile.ViewModels;

namespace Briralix.DriverMobile.ViewModels
{
    /// <summary>
    /// Members such as pageDialogService, IsNA, Translate and the colour constants are not declared
    /// in this class and come from the BindableBase base, whose constructor takes the navigation
    /// service.
    /// </summary>
    public class LaunchingPageViewModel : BindableBase, INavigationAware, INavigatedAware, INavigatingAware
    {
        private INavigationService _navigationService;
        private IBrokerageService _brokerageService;
        private ICredentialsService _credentialsService;
        private IDeviceSettingsService _deviceSettingsService;
        /// <summary>
        /// AppVersionCheck sets this and the login and track commands read it right after. It
        /// becomes false only once an update prompt has been shown, and stays false until the next
        /// check resets it to true. The login path also resets it when the check is skipped.
        /// </summary>
        public bool allowToContinueUsingApp { set; get; } = true;
        #region ICommand
        public ICommand TrackLoadCommand { set; get; }
        public ICommand LoginCommand { set; get; }

        public ICommand SelectLanguageCommand { set; get; }
        public ICommand TextChangedCommand { set; get; }

        public ICommand UnFocusedCommand { set; get; }
        public ICommand GuestAccessCommand { private set; get; }

        public ICommand ViewRestAreaCommand { set; get; }

        public ICommand SignUpCommand { private set; get; }
        #endregion

        private string trackingNumber = string.Empty;
        public string VersionNumber { set; get; }

        #region Text Translations
        public string LanuageText { set; get; }

        public string PhoneNumberText
        {
            get
            {
                return "Phone number";
            }
        }


        public string ContinueButtonText
        {
            get
            {
                return Translate("trackaLoadw2066");
            }
        }

        public string ContinueAsGuest
        {
            get
            {
                // The translation is lowercased before CommonUtilities.ToUpperFirstLetter is
                // applied, so the helper gets the same casing whatever case the translation uses.
                return CommonUtilities.ToUpperFirstLetter(Translate("continue_as_guest").ToLower());
            }
        }

        public string PhoneNumberValidationtext
        {
            get
            {
                return Translate("requiresava8933");
            }
        }
        public string SendTrackingUpdateText
        {
            get
            {
                return Translate("sendtrackin7731");
            }
        }
        public string ViewRestAreaButtonText
        {
            get
            {
                return Translate("viewRestAre4302");
            }
        }

        public string LoginTextNA
        {
            get
            {
                return Translate("logIn9235");
            }
        }
        public string LoginTextEU
        {
            get
            {
                return Translate("logIn9235");
            }
        }

        private string notNowText
        {
            get
            {
                return Translate("notNow282");
            }
        }

        private string cancelText
        {
            get
            {
                return Translate("btnCancel");
            }
        }

        private string updateText
        {
            get
            {
                return Translate("update8478");
            }
        }

        private string newVersionText
        {
            get
            {
                return Translate("anewversion603");
            }
        }

        private string updateAvailableText
        {
            get
            {
                return Translate("updateavail4229");
            }
        }

        private string useDriveText
        {
            get
            {
                return Translate("touseDriveX705");
            }
        }

        private string needsUpdateText
        {
            get
            {
                return Translate("driveXPOnee4834");
            }
        }

        /// <summary>
        /// Bound to the phone entry. TextChangedCommand rewrites it through
        /// ValidationUtil.ValidatePhoneNumber on each change, and OnTrackLoadCommand passes it on
        /// to the track page.
        /// </summary>
        public string Phone { set; get; } = string.Empty;
        #endregion
        public bool IsPhoneNumberErrorVisible { set; get; }

        public bool IsNavigationInProgress { set; get; }
        /// <summary>
        /// The order matters for the language label. When IsNA, the culture is reset before its
        /// NativeName is read into LanuageText, and SetDefaultLanguage runs last so a stored
        /// language can replace it. GetAppPreferences and SetDefaultLanguage are not awaited, so
        /// the constructor returns before either finishes.
        /// </summary>
        public LaunchingPageViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IBrokerageService brokerageService, IDeviceSettingsService deviceSettingsService) : base(navigationService)
        {
            this._navigationService = navigationService;
            _brokerageService = brokerageService;
            this.pageDialogService = pageDialogService;
            _deviceSettingsService = deviceSettingsService;
            CheckBackButtonVisibility();
            _credentialsService = DependencyService.Get<ICredentialsService>();
            LoginCommand = new Command(OnLoginCommandAsync);
            SelectLanguageCommand = new Command(OnLanguageSelection);
            TrackLoadCommand = new Command(OnTrackLoadCommand);
            ViewRestAreaCommand = new Command(OnViewRestAreaCommandAsync);
            TextChangedCommand = new Command(() =>
            {
                // The typed value is replaced by the validator's result and re-announced so the
                // entry shows it. The border then takes the focus colour and the error is hidden.
                Phone = ValidationUtil.ValidatePhoneNumber(Phone);
                OnPropertyChanged(nameof(Phone));
                UpdateFrameBorderColor(true);
            });
            SignUpCommand = new Command(OnSignUpButtonPressed);
            UnFocusedCommand = new Command(() =>
            {
                UpdateFrameBorderColor(false);
            });
            GuestAccessCommand = new Command(OnGuestAccessButtonPressed);
            if (IsNA)
                TranslateExtension.ResetCultureInfo();
            LanuageText = TranslateExtension.CultureInfo.NativeName;
            VersionNumber = "v " + AppConfiguration.AppVersion;
            OnPropertyChanged("VersionNumber");
            GenerateSessionId();
            GetAppPreferences();
            AnalyticsHelper.KeystoneSessionEvent(_brokerageService, "Launching Page", "App Opened", "launch");
            SetDefaultLanguage();
        }

        /// <summary>
        /// Runs only while Application.Current.Properties has no IsFirstTime key;
        /// OnLoginCommandAsync removes that key. The DriveEUXPO preferences record changes the
        /// culture only when both EUCulture and EULangName are non-empty. Otherwise the current
        /// culture and LanuageText stay, but the texts are re-announced either way so bindings read
        /// them again.
        /// </summary>
        private async void SetDefaultLanguage()
        {
            if (!Application.Current.Properties.ContainsKey("IsFirstTime"))
            {
                var record = await DatabaseInstance.SignUpDatabase.GetUserPreferences("DriveEUXPO");
                if (record != null)
                {
                    if (!string.IsNullOrEmpty(record?.EUCulture))
                    {
                        if (!string.IsNullOrEmpty(record?.EULangName))
                        {
                            TranslateExtension.ResetCultureInfo();
                            LanuageText = record.EULangName;
                            TranslateExtension.CultureInfo = new CultureInfo(record.EUCulture);
                        }
                    }
                }
                OnPropertyChanged("LanuageText");
                OnPropertyChanged("SendTrackingUpdateText");
                OnPropertyChanged("PhoneNumberValidationtext");
                OnPropertyChanged("ContinueButtonText");
                OnPropertyChanged("ViewRestAreaButtonText");
            }
        }
        /// <summary>
        /// Does nothing while the network is unreachable. A null reply leaves the earlier
        /// AppConfiguration values in place. Otherwise IsCriticalUpdate, which OnNewUpdateAvailable
        /// later reads to choose the prompt texts, and the voice command setting are copied from
        /// the reply.
        /// </summary>
        public async Task GetAppPreferences()
        {
            if (DependencyService.Get<IDeviceSettingsService>().isNetworkReachable())
            {
                var appConfigDetails = await _brokerageService.GetAppConfig();
                if (appConfigDetails != null)
                {
                    AppConfiguration.appConfigDetails = appConfigDetails;
                    AppConfiguration.IsCriticalUpdate = AppConfiguration.appConfigDetails.IsCriticalUpdate;
                    App.VoiceCommandOptionInSettings = AppConfiguration.appConfigDetails.IsVoiceCommandEnabled;
                }
            }
        }
        /// <summary>
        /// Offline, an error alert is shown instead of navigating. Online, DisplayAppropriatePage
        /// runs with its default SearchPlacesPage target.
        /// </summary>
        private async void OnViewRestAreaCommandAsync()
        {

            if (DependencyService.Get<IDeviceSettingsService>().isNetworkReachable())
                DisplayAppropriatePage();
            else
                await Application.Current.MainPage.DisplayAlert(Translate("error"), Translate("Network_Error_Message_Text"), Translate("Dismiss_Text"));
        }

        /// <summary>
        /// There are three outcomes. With location settings on, a guest user is set, and only
        /// SearchPlacesPage is navigated to. With location off and the page not in
        /// LocationServicePageViewModel.notNowListPages, LocationServicePage opens with the page
        /// under PageName. With location off but the page listed, SearchPlacesPage gets the same
        /// treatment as the first case and any other page gets nothing.
        /// </summary>
        private async void DisplayAppropriatePage(string pageName = "SearchPlacesPage")
        {
            if (_deviceSettingsService.CheckLocationSettings())
            {
                AppConfiguration.User = new BriralixUser("NONE", "NONE", "NONE", true);
                if (pageName == "SearchPlacesPage")
                {
                    await _navigationService.NavigateAsync(pageName);
                }
            }
            else if (!LocationServicePageViewModel.notNowListPages.Contains(pageName))
            {
                var res = await _navigationService.NavigateAsync("LocationServicePage", new NavigationParameters { { "PageName", pageName } });
            }
            else if (pageName == "SearchPlacesPage")
            {
                AppConfiguration.User = new BriralixUser("NONE", "NONE", "NONE", true);
                await _navigationService.NavigateAsync(pageName);
            }
        }

        /// <summary>
        /// NavigateAsync is not awaited, so the handler returns before the sign-up page is shown.
        /// </summary>
        private void OnSignUpButtonPressed()
        {
            AppConfiguration.User = new BriralixUser("NONE", "NONE", "NONE", true);
            AnalyticsHelper.KeystoneSessionEvent(_brokerageService, "Login Page", "SignUpLinkClicked", "Click");
            _navigationService.NavigateAsync("SignUpPage");
        }

        /// <summary>
        /// With location on, or with location off but ContinueAsGuestTabbedPage already in
        /// notNowListPages, the loading page is shown and the guest setup runs. Otherwise
        /// LocationServicePage is opened with ContinueAsGuestTabbedPage as its PageName parameter.
        /// </summary>
        private async void OnGuestAccessButtonPressed()
        {
            if (_deviceSettingsService.CheckLocationSettings())
            {
                DependencyService.Get<ILoadingPageService>().ShowLoadingPage();
                OnGuestAccessButtonPressedAsync();
            }
            else if (!LocationServicePageViewModel.notNowListPages.Contains("ContinueAsGuestTabbedPage"))
            {
                var res = await _navigationService.NavigateAsync("LocationServicePage",
                                                              new NavigationParameters { { "PageName", "ContinueAsGuestTabbedPage" } });
            }
            else
            {
                DependencyService.Get<ILoadingPageService>().ShowLoadingPage();
                OnGuestAccessButtonPressedAsync();
            }
        }
        /// <summary>
        /// Before navigating, this resets shared static state for a fresh guest session: the load
        /// search view models' flags, an empty track phone number, a guest user and the analytics
        /// flag. It is called without await, so OnGuestAccessButtonPressed returns first.
        /// </summary>
        public async void OnGuestAccessButtonPressedAsync()
        {
            AppConfiguration.IsLocationEnabled = true;
            AppConfiguration.User = new BriralixUser("NONE", "NONE", "NONE", true);
            LoadSearchResultsPageViewModel.IsFirst = true;
            LoadSearchPageViewModel.comingFromLoadSearchPage = false;
            AppConfiguration.TrackALoadPhoneNumber = string.Empty;
            AppConfiguration.SendEventToKeyStone = true;
            AnalyticsHelper.KeystoneSessionEvent(_brokerageService, "GuestLoadboard", "GuestLogin", "GuestLogin", "guestpagelogin");
            await _navigationService.NavigateAsync("ContinueAsGuestTabbedPage");
        }

        /// <summary>
        /// Turns ghost mode off and location on in AppConfiguration. It does the same on the
        /// preferences record read with an empty key, which also gets an interval value of 600.
        /// </summary>
        public async void SetGhostParameters()
        {
            try
            {
                AppConfiguration.IsGhostModeEnabled = false;
                AppConfiguration.IsLocationEnabled = true;
                var userPreferences = await DatabaseInstance.SignUpDatabase.GetUserPreferences(string.Empty);
                if (userPreferences != null)
                {
                    userPreferences.GhostModeEnabled = false;
                    userPreferences.LocationEnabled = true;
                    userPreferences.PreferredGeoPingInterval = 600;
                }
            }
            catch (Exception e)
            {
                var error = e.Message;
            }
        }
        /// <summary>
        /// SetGhostParameters is not awaited, so its database read can still be running when
        /// navigation starts. Only iOS goes through the update gate, and only when the installed
        /// build is not reported as the latest. Every other path, including an exception, ends at
        /// LoginView.
        /// </summary>
        public async void OnLoginCommandAsync()
        {
            // A driver signing in shares the location (a guest's is set on the guest's way in).
            SetGhostParameters();
            DependencyService.Get<ILoadingPageService>().ShowLoadingPage();
            try
            {
                if (Application.Current.Properties.ContainsKey("IsFirstTime"))
                {
                    // With IsFirstTime removed, SetDefaultLanguage applies the stored language the
                    // next time this view model is built.
                    Application.Current.Properties.Remove("IsFirstTime");
                }
                if (Device.RuntimePlatform == "iOS")
                {
                    SetCountryCodeForUpadte();
                    if (!await CrossLatestVersion.Current.IsUsingLatestVersion())
                    {
                        var record = await DatabaseInstance.SignUpDatabase.GetLastAppUpdateDate("AppUpdate");
                        // TimeSpan.Days counts whole days. A check stored 30 hours ago gives 1, so
                        // the check runs again; one stored 23 hours ago gives 0, so it is skipped.
                        if (record == null || DateTime.Now.Subtract(record.LastAppUpgradeCheckTimeStamp).Days >= 1)
                        {
                            await AppVersionCheck();
                        }
                        else
                        {
                            // Skipping the check also clears a false left over from an earlier
                            // prompt, so login goes ahead.
                            allowToContinueUsingApp = true;
                        }

                        DependencyService.Get<ILoadingPageService>().HideLoadingPage();
                        // A shown update prompt leaves this false, and the user stays on this page
                        // with the loading page already hidden.
                        if (!allowToContinueUsingApp)
                        {
                            return;
                        }

                        AnalyticsHelper.KeystoneSessionEvent(_brokerageService, "Find Loads", "ContinueToLoginPage", "Click");
                        await _navigationService.NavigateAsync("LoginView");
                    }
                    else
                    {
                        DependencyService.Get<ILoadingPageService>().HideLoadingPage();
                        AnalyticsHelper.KeystoneSessionEvent(_brokerageService, "Find Loads", "ContinueToLoginPage", "Click");
                        await _navigationService.NavigateAsync("LoginView");
                    }

                }
                else
                {
                    DependencyService.Get<ILoadingPageService>().HideLoadingPage();
                    AnalyticsHelper.KeystoneSessionEvent(_brokerageService, "Find Loads", "ContinueToLoginPage", "Click");
                    await _navigationService.NavigateAsync("LoginView");
                }
            }
            catch (Exception error)
            {
                // The stack trace is logged and LoginView is still reached. The loading page is
                // hidden only after that navigation returns.
                await _brokerageService.SendLogs(string.Format("Issue with the app update for user using {0} with version {1} with exception {2}", DeviceInfo.Platform, DeviceInfo.Version, error.StackTrace));
                AnalyticsHelper.KeystoneSessionEvent(_brokerageService, "Find Loads", "ContinueToLoginPage", "Click");
                await _navigationService.NavigateAsync("LoginView");
                DependencyService.Get<ILoadingPageService>().HideLoadingPage();
            }
        }

        /// <summary>
        /// Follows the same iOS update gate as login, but sets a guest user first and hands the
        /// phone number to TrackALoadPage. Any exception is logged, and the navigation still
        /// happens.
        /// </summary>
        public async void OnTrackLoadCommand()
        {
            // The track page starts with the phone number typed here.
            var trackParameters = new NavigationParameters { { "PhoneNumber", Phone } };
            try
            {
                DependencyService.Get<ILoadingPageService>().ShowLoadingPage();
                AppConfiguration.SendEventToKeyStone = true;
                AppConfiguration.User = new BriralixUser("NONE", "NONE", "NONE", true);
                if (Device.RuntimePlatform == "iOS")
                {
                    SetCountryCodeForUpadte();
                    if (!await CrossLatestVersion.Current.IsUsingLatestVersion())
                    {
                        var record = await DatabaseInstance.SignUpDatabase.GetLastAppUpdateDate("AppUpdate");
                        // As with login, a missing record runs the check. When the check is skipped,
                        // allowToContinueUsingApp keeps whatever value it had before.
                        if (record == null || DateTime.Now.Subtract(record.LastAppUpgradeCheckTimeStamp).Days >= 1)
                        {
                            await AppVersionCheck();
                        }

                        DependencyService.Get<ILoadingPageService>().HideLoadingPage();
                        if (!allowToContinueUsingApp)
                        {
                            return;
                        }

                        await _navigationService.NavigateAsync("TrackALoadPage", trackParameters);
                    }
                    else
                    {
                        DependencyService.Get<ILoadingPageService>().HideLoadingPage();
                        await _navigationService.NavigateAsync("TrackALoadPage", trackParameters);
                    }
                }
                else
                {
                    DependencyService.Get<ILoadingPageService>().HideLoadingPage();
                    await _navigationService.NavigateAsync("TrackALoadPage", trackParameters);
                }
            }
            catch (Exception error)
            {
                await _brokerageService.SendLogs(string.Format("Issue with the app update for user using {0} with version {1} with exception {2}", DeviceInfo.Platform, DeviceInfo.Version, error.StackTrace));
                DependencyService.Get<ILoadingPageService>().HideLoadingPage();
                await _navigationService.NavigateAsync("TrackALoadPage", trackParameters);

            }
        }
        /// <summary>
        /// Starts from allowed, so only a shown prompt can block the user. The prompt appears when
        /// both version strings are non-null and IsNewVersionAvailable, called on latestVersion
        /// with currentVersion, returns false. The timestamp is saved under AppUpdate, the key
        /// GetLastAppUpdateDate reads, which spaces checks a day apart. An exception thrown before
        /// the save leaves the old timestamp and lets the user through.
        /// </summary>
        private async Task AppVersionCheck()
        {
            allowToContinueUsingApp = true;
            try
            {
                // This is set before the store lookup, so it is true even when the lookup then
                // fails.
                AppConfiguration.IsAppUpgradeCheckComplete = true;


                string latestVersion = await CrossLatestVersion.Current.GetLatestVersionNumber();
                string currentVersion = CrossLatestVersion.Current.InstalledVersionNumber;
                if (latestVersion != null && currentVersion != null)
                {
                    if (!latestVersion.IsNewVersionAvailable(currentVersion))
                    {
                        allowToContinueUsingApp = await OnNewUpdateAvailable();
                    }
                }
                await DatabaseInstance.SignUpDatabase.SaveLastAppUpdateDate(new SignUpConfirmationRecord()
                {
                    DriverName = "AppUpdate",
                    LastAppUpgradeCheckTimeStamp = DateTime.Now
                });
            }
            catch (Exception error)
            {
                allowToContinueUsingApp = true;
                var exception = error.Message;
                await _brokerageService.SendLogs(string.Format("Issue with the app update for the user using {0} with version {1} with exception {2}", DeviceInfo.Platform, DeviceInfo.Version, error.StackTrace));

            }
        }

        /// <summary>
        /// The critical flag from GetAppPreferences picks the texts: a critical update pairs the
        /// update button with cancel, any other with not now.
        /// </summary>
        private async Task<bool> OnNewUpdateAvailable()
        {
            var isClickedUpdate = true;
            if (AppConfiguration.IsCriticalUpdate)
            {
                isClickedUpdate = await DisplayUpdatePopupToUser(needsUpdateText, useDriveText, updateText, cancelText);
            }
            else
            {
                isClickedUpdate = await DisplayUpdatePopupToUser(updateAvailableText, newVersionText, updateText, notNowText);
            }
            return isClickedUpdate;
        }

        /// <summary>
        /// Returns false whichever button is pressed, so once the prompt has been shown the
        /// caller's allowToContinueUsingApp becomes false. Pressing the positive button also hides
        /// the loading page and calls OpenAppropriateApp with drivexpo.
        /// </summary>
        private async Task<bool> DisplayUpdatePopupToUser(string title, string message, string positiveButtonText, string closeButtonText)
        {
            if (await pageDialogService.DisplayAlertAsync(title, message, positiveButtonText, closeButtonText))
            {
                DependencyService.Get<ILoadingPageService>().HideLoadingPage();
                Utilities.Utilities.OpenAppropriateApp("drivexpo");
            }
            return false;
        }

        /// <summary>
        /// IsNavigationInProgress stops repeated taps from pushing ActionSheetPage twice.
        /// OnNavigatedTo clears it when this page is shown again. NavigateAsync is not awaited.
        /// </summary>
        public void OnLanguageSelection()
        {
            if (!IsNavigationInProgress)
            {
                IsNavigationInProgress = true;
                AppConfiguration.User = new BriralixUser("NONE", "NONE", "NONE", true);
                _navigationService.NavigateAsync("ActionSheetPage", new NavigationParameters { { "PageName", "LanguageSelectionPage" } });
            }
        }

        /// <summary>
        /// Raises change notifications for the language label and the four translated texts, so
        /// bound labels read them again through Translate in the new culture.
        /// </summary>
        public void OnToggleLanguage()
        {
            OnPropertyChanged("LanuageText");
            OnPropertyChanged("SendTrackingUpdateText");
            OnPropertyChanged("PhoneNumberValidationtext");
            OnPropertyChanged("ContinueButtonText");
            OnPropertyChanged("ViewRestAreaButtonText");
        }

        /// <summary>
        /// Hex colour strings bound to the frames. PhonenameBorder is switched by
        /// UpdateFrameBorderColor.
        /// </summary>
        public string PhonenameBorder { get; set; } = "#dadada";

        public string CountryNameBorder { get; set; } = "#dadada";

        /// <summary>
        /// Focus picks TEXT_BLUE_COLOR and losing focus picks DEFAULT_BORDER_COLOR. Both cases hide
        /// the phone error.
        /// </summary>
        public void UpdateFrameBorderColor(bool ShouldFocused)
        {
            PhonenameBorder = ShouldFocused ? TEXT_BLUE_COLOR : DEFAULT_BORDER_COLOR;
            OnPropertyChanged("PhonenameBorder");
            IsPhoneNumberErrorVisible = false;
            OnPropertyChanged("IsPhoneNumberErrorVisible");
        }
        /// <summary>
        /// Coming back to this page clears the language navigation guard. A Lang parameter sets
        /// LanuageText, but when IsNA the culture is reset and its native name overwrites that
        /// value.
        /// </summary>
        public void OnNavigatedTo(NavigationParameters parameters)
        {
            AppConfiguration.IsNotificationShown = false;
            IsNavigationInProgress = false;
            if (parameters.ContainsKey("Lang"))
            {
                LanuageText = parameters.GetValue<string>("Lang");
                OnToggleLanguage();
            }
            if (IsNA)
            {
                TranslateExtension.ResetCultureInfo();
                LanuageText = TranslateExtension.CultureInfo.NativeName;
            }
        }

        /// <summary>
        /// The store is asked for the version of the device's own country.
        /// </summary>
        private void SetCountryCodeForUpadte()
        {
            // On a device whose region is Canada, for example, this is CA.
            CrossLatestVersion.Current.CountryCode = RegionInfo.CurrentRegion.TwoLetterISORegionName;
        }

        public void OnNavigatedFrom(NavigationParameters parameters) { }
        public void OnNavigatingTo(NavigationParameters parameters) { }
    }
}
