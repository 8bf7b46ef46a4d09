/*
 * Lets the driver pick a place by typing, by "Anywhere" or by the device's position, and returns
 * the choice to the opening page. Typed text goes through SearchAsync to the server's place
 * lookup, and the results fill FilteredLocationsList, which also drives the list's visibility and
 * height. A tapped suggestion of type "City" is matched against CityLookup; a state, or a city
 * with no match, is rebuilt from the suggestion itself. Every exit except GoBackCommand goes
 * through GoBackWith, which adds the "LocationType" stored by OnNavigatedTo. If navigation never
 * passed that key, the value sent back is null.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Prism.Navigation;
using Xamarin.Essentials;
using Xamarin.Forms;
using Briralix.DriverMobile.Common;
using Briralix.DriverMobile.Services.Contracts;
using Briralix.DriverMobile.Services.Models;

namespace Briralix.DriverMobile.ViewModels
{
    /// <summary>
    /// Picks a place by typing: the server's places (LocationLookup) matching the text are
    /// suggested, the chosen one is made a City (CityLookup for a city) and handed back to the
    /// page that opened this one as "SelectedLocation", with the "LocationType" it was opened for
    /// (origin or destination). "Anywhere" hands back "IsAnywhere"; the device's position can be
    /// used too.
    /// </summary>
    public class AutoSuggestLocationPageViewModel : BindableBase, INavigationAware
    {
        /// <summary>
        /// Applies to the trimmed text, so " a " counts as one letter and clears the list.
        /// </summary>
        private const int MinimumSearchLength = 2;
        /// <summary>
        /// The list is sized to its rows, for example 4 results × 51 = 204.
        /// </summary>
        private const double RowHeight = 51;

        private readonly INavigationService _navigationService;
        private readonly IBrokerageService _brokerageService;
        private string _searchText;
        /// <summary>
        /// Starts empty, so the list is hidden until a search returns something.
        /// </summary>
        private List<LocationModel> _filteredLocationsList = new List<LocationModel>();
        private Color _borderColor = Color.Transparent;
        private string _locationType;
        private bool _isAnywhereEnabled;

        public string PlaceHolderSearchTextEntry => Translate("Search_Text");
        public string AnyWhereLabel => Translate("Anywhere_Text");
        public string UseCurrentLocationLabel => Translate("Location_Access_Text");
        public string FoundLocationsLabel => Translate("Search_Places_Text");
        public string GPSIcon => "resource://Briralix.DriverMobile.Resources.icon_location.svg";
        public bool IsSelectCurrentLocationEnabled => true;
        public bool IsCurrentLocationSelectionVisible => true;

        public ICommand TextChangedCommand { get; }
        public ICommand FocusedCommand { get; }
        public ICommand UnFocusedCommand { get; }
        public ICommand SelectedItemCommand { get; }
        public ICommand AnywhereClicked { get; }
        public ICommand GetCurrentLocationCommand { get; }
        public ICommand GoBackCommand { get; }

        public string SearchText
        {
            get { return _searchText; }
            set { SetProperty(ref _searchText, value); }
        }

        public List<LocationModel> FilteredLocationsList
        {
            get { return _filteredLocationsList; }
            // IsLocationListVisible and LocationListViewHeight are computed from this list, so a
            // new list must raise them as well.
            set
            {
                SetProperty(ref _filteredLocationsList, value);
                OnPropertyChanged(nameof(IsLocationListVisible));
                OnPropertyChanged(nameof(LocationListViewHeight));
            }
        }

        public bool IsLocationListVisible => FilteredLocationsList != null && FilteredLocationsList.Count > 0;

        /// <summary>
        /// A null list counts as zero rows, giving a height of 0.
        /// </summary>
        public double LocationListViewHeight => (FilteredLocationsList?.Count ?? 0) * RowHeight;

        public Color BorderColor
        {
            get { return _borderColor; }
            set { SetProperty(ref _borderColor, value); }
        }

        public bool IsAnywhereEnabled
        {
            get { return _isAnywhereEnabled; }
            set { SetProperty(ref _isAnywhereEnabled, value); }
        }

        public AutoSuggestLocationPageViewModel(INavigationService navigationService, IBrokerageService brokerageService) : base(navigationService)
        {
            _navigationService = navigationService;
            _brokerageService = brokerageService;
            // Each text change starts its own lookup, and the list shows whichever lookup finishes
            // last.
            TextChangedCommand = new Command(async () => await SearchAsync());
            // The focused frame borrows the base class's check-call button colour.
            FocusedCommand = new Command(() => BorderColor = CheckcallsButtonBgColor);
            UnFocusedCommand = new Command(() => BorderColor = Color.Transparent);
            SelectedItemCommand = new Command<LocationModel>(async location => await OnLocationSelected(location));
            // Only "IsAnywhere" is set here; GoBackWith adds "LocationType" and "PageName".
            AnywhereClicked = new Command(async () => await GoBackWith(new NavigationParameters { { "IsAnywhere", true } }));
            GetCurrentLocationCommand = new Command(async () => await OnCurrentLocation());
            GoBackCommand = new Command(async () => await _navigationService.GoBackAsync());
            NavigationTitle = Translate("Search_Text");
            BackButtonVisible = true;
        }

        /// <summary>
        /// The places whose name holds the typed text; nothing for fewer than two letters.
        /// </summary>
        public async Task SearchAsync()
        {
            // Whitespace or a single letter clears the previous results instead of leaving them
            // shown.
            if (string.IsNullOrWhiteSpace(SearchText) || SearchText.Trim().Length < MinimumSearchLength)
            {
                FilteredLocationsList = new List<LocationModel>();
                return;
            }
            var found = await _brokerageService.LocationLookup(new LocationSearch { searchString = SearchText.Trim() });
            foreach (var location in found)
            {
                // Rows without a suggested name fall back to the label, so every row has text and
                // a state still carries a name into the City built below.
                location.CitySuggested = location.CitySuggested ?? location.label;
            }
            FilteredLocationsList = found;
        }

        private async Task OnLocationSelected(LocationModel location)
        {
            if (location == null)
            {
                return;
            }
            City city = null;
            // This is an exact, case-sensitive match; any other type skips the city lookup.
            if ("City".Equals(location.type))
            {
                // "Springfield, IL" becomes CityLookup("Springfield", "IL", null). A label without
                // a comma passes null as the second part, and a null label searches "".
                var parts = (location.label ?? string.Empty).Split(',');
                var cities = await _brokerageService.CityLookup(parts[0].Trim(), parts.Length > 1 ? parts[1].Trim() : null, null);
                // Keeps only the lookup result whose suggested name equals the whole label,
                // ignoring case; no match leaves city null.
                city = cities.FirstOrDefault(c => string.Equals(c.CitySuggested, location.label, System.StringComparison.OrdinalIgnoreCase));
            }
            if (city == null)
            {
                // A state, or a city the lookup no longer knows: the suggestion as it came.
                city = new City { CitySuggested = location.CitySuggested, StateCode = "State".Equals(location.type) ? location.value : null, Latitude = location.lat, Longitude = location.lon };
            }
            await GoBackWith(new NavigationParameters { { "SelectedLocation", city } });
        }

        private async Task OnCurrentLocation()
        {
            // Uses the cached position, not a fresh fix; with none cached the tap does nothing and
            // the page stays open.
            var position = await Geolocation.GetLastKnownLocationAsync();
            if (position == null)
            {
                return;
            }
            // A null address leaves both the city and the state null.
            var address = await _brokerageService.GetAddressCompletion(position.Latitude, position.Longitude);
            // Stored app-wide, so the next CheckGPSTracking on any page builds LastKnownCityState
            // from them.
            AppConfiguration.CurrentCity = address?.city;
            AppConfiguration.CurrentState = address?.state;
            var city = new City
            {
                CitySuggested = LastKnownCityState,
                CityName = AppConfiguration.CurrentCity,
                StateCode = AppConfiguration.CurrentState,
                Latitude = position.Latitude,
                Longitude = position.Longitude
            };
            // "IsCurrentLocation" tells the caller the place came from the device rather than from
            // a suggestion.
            await GoBackWith(new NavigationParameters { { "SelectedLocation", city }, { "IsCurrentLocation", true } });
        }

        private async Task GoBackWith(NavigationParameters parameters)
        {
            // Adds to the caller's parameters, so each exit needs a fresh NavigationParameters;
            // adding the same key twice would throw.
            parameters.Add("LocationType", _locationType);
            parameters.Add("PageName", "AutoSuggestLocationPage");
            await _navigationService.GoBackAsync(parameters);
        }

        public void OnNavigatedFrom(NavigationParameters parameters)
        {
        }

        public void OnNavigatingTo(NavigationParameters parameters)
        {
        }

        public void OnNavigatedTo(NavigationParameters parameters)
        {
            // Refreshes the GPS banner and LastKnownCityState, which OnCurrentLocation reads
            // later.
            CheckGPSTracking();
            if (parameters.ContainsKey("LocationType"))
            {
                _locationType = parameters.GetValue<string>("LocationType");
            }
            if (parameters.ContainsKey("IsAnywhereEnabled"))
            {
                IsAnywhereEnabled = parameters.GetValue<bool>("IsAnywhereEnabled");
            }
            if (parameters.ContainsKey("SearchText"))
            {
                // Setting SearchText here does not itself call SearchAsync.
                SearchText = parameters.GetValue<string>("SearchText");
            }
        }
    }
}
