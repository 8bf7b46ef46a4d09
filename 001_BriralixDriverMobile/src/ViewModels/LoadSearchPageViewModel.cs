/*
 * Builds a load search from the pickers it opens and sends the result back to the results page.
 * Each picker returns here, and OnNavigatedTo copies its answer into the private origin,
 * destination, equipment and haul fields. BuildQuery turns those fields into the dictionary keys
 * that the results page and the server read. Search runs that query through the brokerage service,
 * sets the static comingFromLoadSearchPage flag and goes back with the query, the loads and their
 * count. SaveSearch first creates a saved search on the server and then searches under its name
 * and filter ID. A query passed in, such as a saved search's, is searched straight away, while a
 * recent search is unpacked back into the fields with Place, the inverse of AddPlace.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Prism.Navigation;
using Xamarin.Forms;
using Briralix.DriverMobile.Common;
using Briralix.DriverMobile.Common.Contracts;
using Briralix.DriverMobile.PresentationModels;
using Briralix.DriverMobile.Services;
using Briralix.DriverMobile.Services.Contracts;
using Briralix.DriverMobile.Services.Models;

namespace Briralix.DriverMobile.ViewModels
{
    /// <summary>
    /// The load search form: origin within a radius and destination (AutoSuggestLocationPage),
    /// equipment (MultipleEquipmentSelectionPage) and length of haul (HaulSelectionPage). Searching
    /// goes back to the results with the query, the loads found and their count ("PageName"
    /// LoadSearchPage); saving first stores the query as a saved search of that name. A saved
    /// search's "View Loads" (SavedSearchPage) comes back here and is searched the same way.
    /// </summary>
    public class LoadSearchPageViewModel : BindableBase, INavigationAware
    {
        /// <summary>
        /// Whether the results were opened from the search form rather than the home tabs.
        /// </summary>
        public static bool comingFromLoadSearchPage { get; set; }

        private readonly INavigationService _navigationService;
        private readonly IBrokerageService _brokerageService;
        /// <summary>
        /// A null origin or destination means anywhere: PlaceText shows it as such and AddPlace
        /// adds no keys for it.
        /// </summary>
        private City _origin;
        private City _destination;
        /// <summary>
        /// The picker's full list with its isSelected flags. It stays null until the equipment
        /// picker answers or a recent search is restored.
        /// </summary>
        private List<EquipmentListPresentationModel> _equipmentList;
        /// <summary>
        /// One of HaulSelectionPageViewModel.Hauls, or null when no length of haul is chosen.
        /// </summary>
        private string _haul;
        /// <summary>
        /// The board's sort order, handed in as "SORT_EXPRESSIONS". Search copies it into every
        /// query, so the results keep the board's order.
        /// </summary>
        private object _sortExpressions;

        public LoadSearchPageViewModel(INavigationService navigationService, IBrokerageService brokerageService) : base(navigationService)
        {
            _navigationService = navigationService;
            _brokerageService = brokerageService;
            NavigationTitle = Translate("Search_Text");
            BackButtonVisible = true;
            // IsAnywhereEnabled lets the picker answer with "IsAnywhere", which OnNavigatedTo
            // turns into a null place.
            OriginCommand = new Command(async () => await _navigationService.NavigateAsync("AutoSuggestLocationPage", new NavigationParameters { { "LocationType", "Origin" }, { "IsAnywhereEnabled", true } }));
            DestinationCommand = new Command(async () => await _navigationService.NavigateAsync("AutoSuggestLocationPage", new NavigationParameters { { "LocationType", "Destination" }, { "IsAnywhereEnabled", true } }));
            // The current list is passed in, so the picker opens with the earlier selections
            // ticked.
            EquipmentCommand = new Command(async () => await _navigationService.NavigateAsync("MultipleEquipmentSelectionPage", new NavigationParameters { { "EquipmentFilterList", _equipmentList } }));
            HaulCommand = new Command(async () => await _navigationService.NavigateAsync("HaulSelectionPage"));
            SavedSearchesCommand = new Command(async () => await _navigationService.NavigateAsync("SavedSearchPage"));
            // A new search has no saved-search name and filter ID 0, so Search adds neither key.
            SearchCommand = new Command(async () => await Search(BuildQuery(), null, 0));
            SaveSearchCommand = new Command(async () => await SaveSearch());
            GoBackCommand = new Command(async () => await _navigationService.GoBackAsync());
        }

        public ICommand OriginCommand { get; }
        public ICommand DestinationCommand { get; }
        public ICommand EquipmentCommand { get; }
        public ICommand HaulCommand { get; }
        public ICommand SavedSearchesCommand { get; }
        public ICommand SearchCommand { get; }
        public ICommand SaveSearchCommand { get; }
        public ICommand GoBackCommand { get; }

        /// <summary>
        /// A copy of the shared radii list, so this page's list can change without touching the
        /// original.
        /// </summary>
        public List<string> Radii { get; } = HomePreferencesPageViewModel.Radii.ToList();
        /// <summary>
        /// Kept as a string to match the Radii picker. BuildQuery and SaveSearch read it with
        /// int.Parse, so it must always hold a whole number.
        /// </summary>
        public string OriginRadius { get; set; } = "100";
        public string OriginText => PlaceText(_origin);
        public string DestinationText => PlaceText(_destination);
        /// <summary>
        /// Shows the selected descriptions separated by commas, for example "Van, Reefer". With
        /// nothing selected it shows the translated all-equipment text.
        /// </summary>
        public string EquipmentText => SelectedEquipment.Any() ? string.Join(", ", SelectedEquipment) : Translate("allEquipmen5259");
        /// <summary>
        /// The chosen haul is itself a translation key, and when none is chosen the prompt key is
        /// translated instead.
        /// </summary>
        public string HaulText => Translate(_haul ?? "Length_Of_Haul_Text");
        public string SaveSearchName { get; set; }
        /// <summary>
        /// No user and a guest user both count as not signed in, which Search then reports to the
        /// service as guest mode.
        /// </summary>
        public bool IsSignedIn => AppConfiguration.User != null && !AppConfiguration.User.isGuest;

        /// <summary>A round trip's search: the board then picks its outbound and its inbound load.</summary>
        public bool IsRoundTrip { get; set; }

        /// <summary>
        /// Gives an empty array when there is no list yet, so callers never see null.
        /// </summary>
        private string[] SelectedEquipment => (_equipmentList ?? new List<EquipmentListPresentationModel>()).Where(e => e.isSelected).Select(e => e.Description).ToArray();

        private static string PlaceText(City place)
        {
            // No place shows "Anywhere". A place without a city shows its state code, or
            // CitySuggested when the state code is null. A city shows as "City, ST", for example
            // "Dallas, TX".
            return place == null ? Translate("Anywhere_Text") : string.IsNullOrEmpty(place.CityName) ? place.StateCode ?? place.CitySuggested : $"{place.CityName}, {place.StateCode}";
        }

        /// <summary>
        /// The query of the filters, in the keys the results page and the server read.
        /// </summary>
        public Dictionary<string, object> BuildQuery()
        {
            // Every search built here starts from the first page.
            var query = new Dictionary<string, object> { { "PAGENO", 1 } };
            // The origin is searched within the chosen radius, which is only written when the
            // origin carries a city or a position.
            AddPlace(query, _origin, "PICKUP_CITY", "PICKUP_STATE", "PICKUP_LAT", "PICKUP_LON", "PICKUP_RADIUS", int.Parse(OriginRadius));
            // The destination has no radius key, so the 0 passed here is never written.
            AddPlace(query, _destination, "DESTINATION_CITY", "DESTINATION_STATE", "DELIVERY_LAT", "DELIVERY_LON", null, 0);
            if (SelectedEquipment.Any())
            {
                // The same array goes under both equipment keys.
                query["EQUIPMENT"] = SelectedEquipment;
                query["EQUIPMENT_CATEGORIES"] = SelectedEquipment;
            }
            AddHaul(query, _haul);
            return query;
        }

        /// <summary>
        /// A city (or a bare position, such as the device's) as its city, state and position (searched
        /// within the radius when one is given); a state as its state.
        /// </summary>
        public static void AddPlace(Dictionary<string, object> query, City place, string cityKey, string stateKey, string latKey, string lonKey, string radiusKey, int radius)
        {
            // A null place adds no keys at all, not even a null state.
            if (place == null)
            {
                return;
            }
            // The city, position and radius are written when there is a city name, or when there
            // is no state either, as with a bare device position. A state alone skips them. For
            // example, { StateCode = "TX" } adds only the state key, while a city in TX adds the
            // city, latitude, longitude and radius as well as "TX".
            if (!string.IsNullOrEmpty(place.CityName) || string.IsNullOrEmpty(place.StateCode))
            {
                query[cityKey] = place.CityName;
                query[latKey] = place.Latitude;
                query[lonKey] = place.Longitude;
                if (radiusKey != null)
                {
                    query[radiusKey] = radius;
                }
            }
            // The state key is written for every non-null place, even when the state code is null.
            query[stateKey] = place.StateCode;
        }

        /// <summary>
        /// A length of haul (one of HaulSelectionPageViewModel.Hauls) as the trip-length range, in miles.
        /// </summary>
        public static void AddHaul(Dictionary<string, object> query, string haul)
        {
            // IndexOf gives -1 for a null or unknown haul, and then no TRIP_LENGTH is added.
            var index = System.Array.IndexOf(HaulSelectionPageViewModel.Hauls, haul);
            if (index >= 0)
            {
                // The range's bounds are read at index and index + 1, so HaulMiles must hold one
                // more entry than Hauls. For example, the first haul (index 0) becomes
                // HaulMiles[0] to HaulMiles[1].
                query["TRIP_LENGTH"] = new RangeFilterRequest<decimal> { Minimum = HaulSelectionPageViewModel.HaulMiles[index], Maximum = HaulSelectionPageViewModel.HaulMiles[index + 1] };
            }
        }

        private async Task Search(Dictionary<string, object> query, string savedSearchName, int filterId)
        {
            var guest = !IsSignedIn;
            // The board's sort is added only when the board passed one; otherwise the query keeps
            // whatever sort key it already has.
            if (_sortExpressions != null)
            {
                query["SORT_EXPRESSIONS"] = _sortExpressions;
            }
            DependencyService.Get<ILoadingPageService>().ShowLoadingPage();
            var loads = await _brokerageService.GetAvailableLoads(query, AppConfiguration.CarrierCode, guest, false, IsRoundTrip);
            DependencyService.Get<ILoadingPageService>().HideLoadingPage();
            // Set before going back, so the results page can tell that these results came from the
            // form.
            comingFromLoadSearchPage = true;
            // The query goes back with the results so the results page can page and refresh it. A
            // null answer gives null items and a count of 0. Equipment is sent both as the
            // selected names and as the full picker list.
            var parameters = new NavigationParameters
            {
                { "LOAD_SEARCH_QUERY_PARAMETERS", query },
                { "LOAD_SEARCH_RESULTS", loads?.items },
                { "LOADS_COUNT", loads?.totalItemCount ?? 0 },
                { "PageName", "LoadSearchPage" },
                { "GuestMode", guest },
                { "EquipmentList", SelectedEquipment.ToList() },
                { "EquipmentFilterList", _equipmentList }
            };
            // The key is only added for a round trip, so a plain search carries no "IsRoundTrip"
            // at all.
            if (IsRoundTrip)
            {
                parameters.Add("IsRoundTrip", true);
            }
            // A search from a saved search also carries its name and server filter ID; a plain
            // search carries neither.
            if (!string.IsNullOrEmpty(savedSearchName))
            {
                parameters.Add("savesearchname", savedSearchName);
                parameters.Add("savesearchfilterID", filterId);
            }
            await _navigationService.GoBackAsync(parameters);
        }

        /// <summary>
        /// Stores the filters under the typed name (as SaveSearchModel reads them back), then searches them as that saved search.
        /// </summary>
        private async Task SaveSearch()
        {
            // A blank name saves nothing and runs no search.
            if (string.IsNullOrWhiteSpace(SaveSearchName))
            {
                return;
            }
            // The query is built before the save request, so the search after saving uses exactly
            // the filters that were saved.
            var query = BuildQuery();
            // JsonFilter holds only the equipment. JsonUIFilter holds the display texts and
            // coordinates of the lane. The radius is 0 and the lane ends are null for an origin or
            // destination left as anywhere.
            var request = new SavedSearch
            {
                Name = SaveSearchName.Trim(),
                UserName = AppConfiguration.User.name,
                BusinessUnitId = 1,
                PartnerIdentifier = AppConfiguration.CarrierCode,
                JsonFilter = new SavedSearchLoadFilter { EquipmentCategory = SelectedEquipment },
                JsonUIFilter = new LoadSavedSearchFilter
                {
                    OriginRadius = _origin == null ? 0 : int.Parse(OriginRadius),
                    LaneFilter = new Services.Models.LaneFilter
                    {
                        Origin = _origin == null ? null : OriginText,
                        OriginLatitude = _origin?.Latitude,
                        OriginLongitude = _origin?.Longitude,
                        Destination = _destination == null ? null : DestinationText,
                        DestinationLatitude = _destination?.Latitude,
                        DestinationLongitude = _destination?.Longitude
                    }
                }
            };
            var response = await _brokerageService.CreateSaveSearch(request);
            // A null answer and a failed one both show the server error and stop, so no search
            // runs.
            if (response == null || !response.IsSuccess)
            {
                await Application.Current.MainPage.DisplayAlert(EditSavedSearchPageViewModel.ERROR_TITLE, EditSavedSearchPageViewModel.SERVER_ERROR_MESSAGE, "OK");
                return;
            }
            // The search carries the server's new filter ID, so the results page knows which saved
            // search it is showing.
            await Search(query, request.Name, response.FilterId);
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
            // An incoming query, as from a saved search's "View Loads", is searched at once, and
            // any other keys in the same navigation are ignored.
            if (parameters.ContainsKey("LOAD_SEARCH_QUERY_PARAMETERS"))
            {
                await Search(parameters.GetValue<Dictionary<string, object>>("LOAD_SEARCH_QUERY_PARAMETERS"), parameters.GetValue<string>("savesearchname"), parameters.GetValue<int>("savesearchfilterID"));
                return;
            }
            if (parameters.ContainsKey("LocationType"))
            {
                // An "IsAnywhere" answer clears that end of the lane.
                var place = parameters.ContainsKey("IsAnywhere") ? null : parameters.GetValue<City>("SelectedLocation");
                // Any LocationType other than "Origin" is taken as the destination.
                if ("Origin".Equals(parameters.GetValue<string>("LocationType")))
                {
                    _origin = place;
                }
                else
                {
                    _destination = place;
                }
            }
            if (parameters.ContainsKey("EquipmentFilterList"))
            {
                _equipmentList = parameters.GetValue<List<EquipmentListPresentationModel>>("EquipmentFilterList");
            }
            // A recent search of the board, opened here to be edited.
            if (parameters.ContainsKey("RecentSearch"))
            {
                // Unpacks a recent search's query into the form's fields, the reverse of
                // BuildQuery.
                var query = parameters.GetValue<Dictionary<string, object>>("RecentSearch");
                _origin = Place(query, "PICKUP_CITY", "PICKUP_STATE", "PICKUP_LAT", "PICKUP_LON");
                _destination = Place(query, "DESTINATION_CITY", "DESTINATION_STATE", "DELIVERY_LAT", "DELIVERY_LON");
                // Keeps the current radius when the recent search has none.
                OriginRadius = query.TryGetValue("PICKUP_RADIUS", out var radius) ? radius.ToString() : OriginRadius;
                // The cast needs the stored equipment to come back as a string array, which the
                // board's type-aware JSON settings keep. A search with no equipment selects none.
                var equipment = query.TryGetValue("EQUIPMENT", out var names) ? (string[])names : new string[0];
                // The categories are fetched from the server only when no picker list was passed
                // in.
                _equipmentList = _equipmentList ?? (await _brokerageService.GetEquipmentCategories()).Select(e => new EquipmentListPresentationModel(e)).ToList();
                // Every flag is reset, so the list selects exactly the recent search's equipment.
                _equipmentList.ForEach(e => e.isSelected = equipment.Contains(e.Description));
                // Skipped when the trip length is missing or is not a decimal range. The haul
                // found is the one whose lower bound equals the range's Minimum, the inverse of
                // AddHaul.
                if (query.TryGetValue("TRIP_LENGTH", out var tripLength) && tripLength is RangeFilterRequest<decimal> range)
                {
                    _haul = HaulSelectionPageViewModel.Hauls[System.Array.IndexOf(HaulSelectionPageViewModel.HaulMiles, range.Minimum)];
                }
            }
            if (parameters.ContainsKey("SelectedHaul"))
            {
                _haul = parameters.GetValue<string>("SelectedHaul");
            }
            if (parameters.ContainsKey("SORT_EXPRESSIONS"))
            {
                // Kept as an untyped object and written back into each query unchanged.
                _sortExpressions = parameters["SORT_EXPRESSIONS"];
            }
            // An empty property name announces every property, so all the derived texts (origin,
            // destination, equipment, haul) refresh at once.
            OnPropertyChanged(string.Empty);
        }

        /// <summary>
        /// The place of a query's keys (as AddPlace puts it); none where it has neither city nor state.
        /// </summary>
        private static City Place(Dictionary<string, object> query, string cityKey, string stateKey, string latKey, string lonKey)
        {
            // A query with neither the city key nor the state key means anywhere, which is a null
            // place.
            if (!query.ContainsKey(cityKey) && !query.ContainsKey(stateKey))
            {
                return null;
            }
            // Missing keys give a null name or state and a 0 coordinate. The casts need the stored
            // values to be a string and a double.
            return new City { CityName = query.TryGetValue(cityKey, out var city) ? (string)city : null, StateCode = query.TryGetValue(stateKey, out var state) ? (string)state : null, Latitude = query.TryGetValue(latKey, out var lat) ? (double)lat : 0, Longitude = query.TryGetValue(lonKey, out var lon) ? (double)lon : 0 };
        }
    }
}
