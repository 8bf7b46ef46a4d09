/*
 * Keeps the driver's home base and preferred equipment for the default load search, filled from
 * the device on first arrival and changed by results other pages send back. The picker pages
 * return their choice in the parameters that OnNavigatedTo reads. The radius comes from an action
 * sheet. Each change goes through Changed, which marks the page dirty and refreshes every binding.
 * OnSave writes only a dirty page to the device, then goes back and asks the load search to rerun
 * its default search.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Forms;
using Briralix.DriverMobile.Services.Models;

namespace Briralix.DriverMobile.ViewModels
{
    /// <summary>
    /// The driver's home base (a place picked on AutoSuggestLocationPage, with a radius in miles)
    /// and preferred equipment (EquipmentSelectionPage), kept on the device
    /// (SaveHomeLocationPreference, SaveEquipmentPreference) for the default load search; saving
    /// goes back to the load search with "PageName" HomePreferencesPage and
    /// "performDefaultSearch".
    /// </summary>
    public class HomePreferencesPageViewModel : BindableBase, INavigationAware
    {
        /// <summary>
        /// The action sheet shows these as its buttons, and OnSetDistance accepts an answer only if
        /// it matches one of them, so a new radius has to be added here.
        /// </summary>
        public static readonly string[] Radii = { "50", "100", "150", "200", "250" };
        private const string PlaceholderColor = "#9E9E9E";
        private const string ValueColor = "#333333";

        private readonly INavigationService _navigationService;
        private readonly IPageDialogService _pageDialogService;
        private string _homeCity;
        private string _homeState;
        private double _latitude;
        private double _longitude;
        /// <summary>
        /// The starting radius; a stored preference with an empty radius leaves it at "100".
        /// </summary>
        private string _radius = "100";
        private string _equipment;
        private string _equipmentCode;
        private bool _isChanged;

        public ICommand SetHomeCommand { get; }
        public ICommand SetDistanceCommand { get; }
        public ICommand SelectEquipmentCommand { get; }
        public ICommand SaveHomeLocation { get; }
        public ICommand GoBackCommand { get; }

        /// <summary>
        /// Three cases: with no state the translated placeholder shows; with a state but no city
        /// only the state shows (for example "TX"); with both it reads "Austin, TX".
        /// </summary>
        public string HomeLocation => string.IsNullOrEmpty(_homeState) ? Translate("Set_Home_Location_Text") : string.IsNullOrEmpty(_homeCity) ? _homeState : $"{_homeCity}, {_homeState}";
        public string HomeLocationTextColor => string.IsNullOrEmpty(_homeState) ? PlaceholderColor : ValueColor;
        public string HomeLocationRadius => $"{_radius} mi";
        public string HomeRadiusTextColor => IsLocationClickEnabled ? ValueColor : PlaceholderColor;
        /// <summary>
        /// The radius row is active only once a home state is set, and HomeRadiusTextColor switches
        /// with it.
        /// </summary>
        public bool IsLocationClickEnabled => !string.IsNullOrEmpty(_homeState);
        public string SelectedEquipment => string.IsNullOrEmpty(_equipment) ? Translate("Select_Equipment_Text") : _equipment;
        public string SelectedEquipmentTextColor => string.IsNullOrEmpty(_equipment) ? PlaceholderColor : ValueColor;
        /// <summary>
        /// The save button is enabled and coloured only after an edit, so loading stored
        /// preferences on arrival does not enable it.
        /// </summary>
        public bool IsSaveEnabled => _isChanged;
        public string SaveButtonBGColor => _isChanged ? BUTTON_BG_COLOR : "#DDDDDD";
        public string SaveButtonTextColor => _isChanged ? "#FFFFFF" : "#9E9E9E";

        public HomePreferencesPageViewModel(INavigationService navigationService, IPageDialogService pageDialogService) : base(navigationService)
        {
            _navigationService = navigationService;
            _pageDialogService = pageDialogService;
            NavigationTitle = Translate("Home_Preferences_Text");
            BackButtonVisible = true;
            SetHomeCommand = new Command(async () => await _navigationService.NavigateAsync("AutoSuggestLocationPage", new NavigationParameters { { "LocationType", "Home" } }));
            SetDistanceCommand = new Command(async () => await OnSetDistance());
            // Passes the current equipment under "SelectedEquipment", the same key from which
            // OnNavigatedTo reads the selection page's answer.
            SelectEquipmentCommand = new Command(async () => await _navigationService.NavigateAsync("EquipmentSelectionPage", new NavigationParameters { { "SelectedEquipment", _equipment } }));
            SaveHomeLocation = new Command(async () => await OnSave());
            GoBackCommand = new Command(async () => await _navigationService.GoBackAsync());
        }

        private async Task OnSetDistance()
        {
            // The sheet returns the text of the tapped button; cancel, or dismissing the sheet,
            // returns a value that is not in Radii.
            var radius = await _pageDialogService.DisplayActionSheetAsync(Translate("Radius_Text"), Translate("cancel"), null, Radii);
            // An answer outside Radii changes nothing and does not mark the page dirty.
            if (System.Array.IndexOf(Radii, radius) >= 0)
            {
                _radius = radius;
                Changed();
            }
        }

        public async Task OnSave()
        {
            // Without an edit, save neither writes nor navigates.
            if (!_isChanged)
            {
                return;
            }
            // The home location is saved even when only the radius changed, with whatever city,
            // state and coordinates are held at the time.
            await SignUpDatabase.SaveHomeLocationPreference(_homeCity, _homeState, _radius, _latitude, _longitude);
            // Equipment is saved only when some has been chosen or loaded, so an empty choice
            // never overwrites a stored one.
            if (!string.IsNullOrEmpty(_equipment))
            {
                await SignUpDatabase.SaveEquipmentPreference(_equipment, _equipmentCode);
            }
            // The caller reads "PageName" to know where it came back from, and
            // "performDefaultSearch" to rerun its default search with the new preferences.
            await _navigationService.GoBackAsync(new NavigationParameters { { "PageName", "HomePreferencesPage" }, { "performDefaultSearch", true } });
        }

        private void Changed()
        {
            _isChanged = true;
            // An empty property name refreshes every binding, which covers all the derived text,
            // colour and enabled properties at once.
            OnPropertyChanged(string.Empty);
        }

        public void OnNavigatedFrom(NavigationParameters parameters)
        {
        }

        public void OnNavigatingTo(NavigationParameters parameters)
        {
        }

        public async void OnNavigatedTo(NavigationParameters parameters)
        {
            CheckGPSTracking();
            // The branches are exclusive. The first two handle answers from the location and
            // equipment pickers, and the stored load runs only on a fresh push, so coming back
            // from a picker never overwrites the picked value with the stored one.
            if (parameters.ContainsKey("SelectedLocation"))
            {
                var place = parameters.GetValue<City>("SelectedLocation");
                _homeCity = place.CityName;
                _homeState = place.StateCode;
                _latitude = place.Latitude;
                _longitude = place.Longitude;
                Changed();
            }
            else if (parameters.ContainsKey("SelectedEquipment"))
            {
                _equipment = parameters.GetValue<string>("SelectedEquipment");
                _equipmentCode = parameters.GetValue<string>("SelectedEquipmentCode");
                Changed();
            }
            else if (parameters.GetNavigationMode() == NavigationMode.New)
            {
                // Stored preferences are loaded without calling Changed, so the page opens clean
                // and save stays disabled.
                var stored = await SignUpDatabase.GetUserPreferences();
                if (stored != null)
                {
                    (_homeCity, _homeState, _latitude, _longitude) = (stored.HomeCity, stored.HomeState, stored.Latitude, stored.Longitude);
                    // A stored empty radius keeps the current value instead of showing " mi".
                    _radius = string.IsNullOrEmpty(stored.HomeCityRadius) ? _radius : stored.HomeCityRadius;
                    (_equipment, _equipmentCode) = (stored.PreferredEquipment, stored.PreferredEquipmentCode);
                    OnPropertyChanged(string.Empty);
                }
            }
        }
    }
}
