using System;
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
    /// The settings page: the tutorials, the language, the currency, the voice commands, the saved
    /// searches' and posted trucks' counts, and log out.
    /// </summary>
    public partial class SettingsPageViewModel : BindableBase
    {
        private readonly INavigationService _navigationService;
        private readonly IBrokerageService _brokerageService;
        private readonly ICredentialsService _credentialsService;
        private int _savedSearchCount;
        private int _postedTruckCount;
        private bool _voiceCommandEnabled;

        public SettingsPageViewModel(INavigationService navigationService, IBrokerageService brokerageService, ICredentialsService credentialsService) : base(navigationService)
        {
            _navigationService = navigationService;
            _brokerageService = brokerageService;
            _credentialsService = credentialsService;
            LogoutCommand = new Command(async () => await Logout());
            TutorialsCommand = new Command(async () => await _navigationService.NavigateAsync("TutorialsPage", new NavigationParameters { { "SettingsPage", true } }));
            LanguageCommand = new Command(async () => await _navigationService.NavigateAsync("ActionSheetPage", new NavigationParameters { { "PageName", "LanguageSelectionPage" } }));
            CurrencyCommand = new Command(async () => await _navigationService.NavigateAsync("CurrencySelectionPage"));
            NavigateBackCommand = new Command(async () => await _navigationService.GoBackAsync());
        }

        /// <summary>
        /// The parameter (a bool) is not used.
        /// </summary>
        public ICommand LogoutCommand { get; }
        public ICommand TutorialsCommand { get; }
        public ICommand LanguageCommand { get; }
        public ICommand CurrencyCommand { get; }
        public ICommand NavigateBackCommand { get; }

        /// <summary>The server's config offers voice commands: the switch shows.</summary>
        public bool VoiceCommandOptionInSettings => App.VoiceCommandOptionInSettings;

        /// <summary>The driver's choice of voice commands, saved with his preferences as it is switched.</summary>
        public bool VoiceCommandEnabled
        {
            get => _voiceCommandEnabled;
            set
            {
                if (SetProperty(ref _voiceCommandEnabled, value))
                    _ = SignUpDatabase.SaveVoiceBetaPreference(value);
            }
        }

        public int PostedTruckCount
        {
            get => _postedTruckCount;
            set => SetProperty(ref _postedTruckCount, value);
        }

        public int SavedSearchCount
        {
            get => _savedSearchCount;
            set => SetProperty(ref _savedSearchCount, value);
        }

        public async Task CalculateSavedSearchCount()
        {
            if (!App.IsUserLoggedIn || !App.IsInternetOn())
                return;
            try
            {
                var list = await _brokerageService.FetchSaveSearchList(new ViewSavedSearchQuery { Username = AppConfiguration.User.name });
                SavedSearchCount = list?.totalItemCount ?? 0;
            }
            catch (Exception)
            {
                // The count stays as it was when the server can't be reached.
            }
        }

        public async Task CalculatePostedTruckCount()
        {
            if (!App.IsUserLoggedIn || !App.IsInternetOn())
                return;
            try
            {
                var trucks = await _brokerageService.GetRequestedLoads(AppConfiguration.CarrierCode, AppConfiguration.User?.name);
                PostedTruckCount = trucks?.Count ?? 0;
            }
            catch (Exception)
            {
                // The count stays as it was when the server can't be reached.
            }
        }

        /// <summary>Shows the driver's saved choice of voice commands on the switch.</summary>
        public async Task ReadVoiceCommandPreference()
        {
            _voiceCommandEnabled = (await SignUpDatabase.GetUserPreferences())?.VoiceCommandEnabled == true;
            OnPropertyChanged(nameof(VoiceCommandEnabled));
        }

        public async void OpenRequestLoadsPage()
        {
            if (OpenRequestLoads)
            {
                await _navigationService.NavigateAsync("RequestLoadsLandingPage");
                OpenRequestLoads = false;
            }
        }

        /// <summary>
        /// Forgets the stored tokens, the user and the carrier and goes back to the launch screen, so the
        /// next start asks to log in again.
        /// </summary>
        public async Task Logout()
        {
            _credentialsService.Logout();
            AppConfiguration.User = null;
            AppConfiguration.CarrierCode = null;
            await _navigationService.NavigateAsync("/NavigationPage/LaunchingPage");
        }
    }
}
