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
    /// The settings page: the tutorials, the language, the currency, the saved searches' count, and log out.
    /// </summary>
    public partial class SettingsPageViewModel : BindableBase
    {
        private readonly INavigationService _navigationService;
        private readonly IBrokerageService _brokerageService;
        private readonly ICredentialsService _credentialsService;
        private int _savedSearchCount;

        public SettingsPageViewModel(INavigationService navigationService, IBrokerageService brokerageService, ICredentialsService credentialsService) : base(navigationService)
        {
            _navigationService = navigationService;
            _brokerageService = brokerageService;
            _credentialsService = credentialsService;
            LogoutCommand = new Command(async () => await Logout());
            TutorialsCommand = new Command(async () => await _navigationService.NavigateAsync("TutorialsPage", new NavigationParameters { { "SettingsPage", true } }));
            LanguageCommand = new Command(async () => await _navigationService.NavigateAsync("ActionSheetPage", new NavigationParameters { { "PageName", "LanguageSelectionPage" } }));
            CurrencyCommand = new Command(async () => await _navigationService.NavigateAsync("CurrencySelectionPage"));
        }

        /// <summary>
        /// The parameter (a bool) is not used.
        /// </summary>
        public ICommand LogoutCommand { get; }
        public ICommand TutorialsCommand { get; }
        public ICommand LanguageCommand { get; }
        public ICommand CurrencyCommand { get; }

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

        /// <summary>
        /// No service call lists the posted trucks, so there is no count to take.
        /// </summary>
        public Task CalculatePostedTruckCount() => Task.CompletedTask;

        public async void OpenRequestLoadsPage()
        {
            if (OpenRequestLoads)
            {
                await _navigationService.NavigateAsync("RequestLoadsLandingPage");
                OpenRequestLoads = false;
            }
        }

        /// <summary>
        /// Forgets the stored tokens and the user and goes back to the launch screen, so the
        /// next start asks to log in again.
        /// </summary>
        public async Task Logout()
        {
            _credentialsService.Logout();
            AppConfiguration.User = null;
            await _navigationService.NavigateAsync("/NavigationPage/LaunchingPage");
        }
    }
}
