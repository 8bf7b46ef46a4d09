using System.Collections.Generic;
using System.Windows.Input;
using Prism.Navigation;
using Xamarin.Forms;
using Briralix.DriverMobile.Common;
using Briralix.DriverMobile.Common.Contracts;
using Briralix.DriverMobile.Common.Models;

namespace Briralix.DriverMobile.ViewModels
{
    /// <summary>
    /// The page that asks to turn location services on before a page that needs them ("PageName").
    /// Turn on opens the device's settings; not now remembers the page, so it opens without asking
    /// again, and opens it.
    /// </summary>
    public class LocationServicePageViewModel : BindableBase, INavigationAware
    {
        /// <summary>
        /// The pages the driver chose "not now" for; they open without asking again.
        /// </summary>
        public static List<string> notNowListPages { get; } = new List<string>();

        /// <summary>
        /// Whether this page is on screen, so a second caller does not open it again.
        /// </summary>
        public static bool IsPageOpen { get; set; }

        private readonly INavigationService _navigationService;
        private string _pageName;

        public string LocationServiceHeaderText => Translate("Location_Service_Header_Text");
        public string LocationServiceDisplayText => Translate("Location_Service_Display_Text");
        public string LocationServiceTurnOnButtonText => Translate("Turn_On_Text");
        public string LocationServiceCancelButtonText => Translate("notNow282");
        public double HeaderFontSize => 22;
        public string HeaderIcon => "resource://Briralix.DriverMobile.Resources.ic_location.svg";
        public ICommand TurnOnLocationServiceCommand { get; }
        public ICommand CancelCommand { get; }
        public ICommand CloseCommand { get; }

        public LocationServicePageViewModel(INavigationService navigationService)
        {
            _navigationService = navigationService;
            TurnOnLocationServiceCommand = new Command(OnTurnOn);
            CancelCommand = new Command(OnNotNow);
            CloseCommand = new Command(async () => await Close());
        }

        private async System.Threading.Tasks.Task Close()
        {
            IsPageOpen = false;
            await _navigationService.GoBackAsync();
        }

        private async void OnTurnOn()
        {
            DependencyService.Get<IDeviceSettingsService>().OpenDeviceSettings();
            await Close();
        }

        private async void OnNotNow()
        {
            if (!string.IsNullOrEmpty(_pageName) && !notNowListPages.Contains(_pageName))
            {
                notNowListPages.Add(_pageName);
            }
            await Close();
            // The load board page asked from itself: it stays where it is.
            if (string.IsNullOrEmpty(_pageName) || _pageName == "LoadSearchResultsPage")
            {
                return;
            }
            if (_pageName == "ContinueAsGuestTabbedPage" || _pageName == "SearchPlacesPage")
            {
                AppConfiguration.User = new BriralixUser("NONE", "NONE", "NONE", true);
            }
            if (_pageName == "ContinueAsGuestTabbedPage")
            {
                AppConfiguration.IsLocationEnabled = true;
                LoadSearchResultsPageViewModel.IsFirst = true;
            }
            await _navigationService.NavigateAsync(_pageName);
        }

        public void OnNavigatedFrom(NavigationParameters parameters)
        {
        }

        public void OnNavigatedTo(NavigationParameters parameters)
        {
        }

        public void OnNavigatingTo(NavigationParameters parameters)
        {
            IsPageOpen = true;
            _pageName = parameters.GetValue<string>("PageName");
        }
    }
}
