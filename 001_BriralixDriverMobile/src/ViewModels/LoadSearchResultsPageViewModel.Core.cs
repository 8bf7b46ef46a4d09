/*
 * Keeps the load board's search state and turns it into listed cards and map pins. The current
 * query lives in LoadSearchQueryParameters, together with its page, sort option and the round
 * trip's outbound and inbound tab state. Searches go through OnRefreshCommand, whether they come
 * from the default preferences, a posted truck, a recent search, a change of sort or a pull to
 * refresh. The first time IsActive turns true, OpenLoadBoard runs the opening search.
 * PopulateSearchResults rebuilds the card collection on the main thread and sends the pins to the
 * map. The cards, the round trip pages and the search form reach this class through
 * MessagingCenter messages and navigation parameters. Recent searches are kept as type-aware JSON,
 * newest first and at most five.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Prism.Navigation;
using Prism.Services;
using Newtonsoft.Json;
using Xamarin.Essentials;
using Xamarin.Forms;
using Briralix.DriverMobile.Common;
using Briralix.DriverMobile.CustomElements;
using Briralix.DriverMobile.Data;
using Briralix.DriverMobile.Services.BackgroundServices;
using Briralix.DriverMobile.PresentationModels;
using Briralix.DriverMobile.Services;
using Briralix.DriverMobile.Services.Contracts;
using Briralix.DriverMobile.Services.Dto;
using Briralix.DriverMobile.Services.Models;
using Briralix.DriverMobile.Utilities;
using static Briralix.DriverMobile.Services.Implementation.BrokerageService;

namespace Briralix.DriverMobile.ViewModels
{
    /// <summary>
    /// The load board's search results.
    /// </summary>
    public partial class LoadSearchResultsPageViewModel : BindableBase
    {
        /// <summary>
        /// Set when the load board opens anew (sign-in, sign-up, guest), so it starts from its default search.
        /// </summary>
        public static bool IsFirst { get; set; }

        /// <summary>
        /// The page sends it with the map's pins ("customPinMessage") once they are drawn.
        /// </summary>
        public class PinMessage
        {
        }

        /// <summary>
        /// Navigation parameter keys named through nameof.
        /// </summary>
        public enum AppParameterKey
        {
            PostedTrucksPage
        }

        private const string BACK_BUTTON = "BACK_BUTTON";
        private const string dateTimeDisplayFormat = "MM/dd/yyyy hh:mm tt";
        /// <summary>
        /// Sent as "PAGESIZE" in the query made by CreateDefaultQueryParameters.
        /// </summary>
        private const int PageSize = 20;

        /// <summary>
        /// Cleared when the page goes back from the guest's load board (timers of the e-mail request prompt).
        /// </summary>
        public static bool StopTimer;
        public static bool StopTimerRE;

        /// <summary>
        /// The driver's last five searches run from a filter (newest first, kept in RecentSearchDatabase) that the recent-search rows show.
        /// </summary>
        public List<RecentSearchDataBaseModel> RecentSearches { get; private set; } = new List<RecentSearchDataBaseModel>();

        /// <summary>
        /// A recent search's query is stored as JSON with its values' types, so it is searched again as it was built.
        /// </summary>
        private static readonly JsonSerializerSettings RecentSearchJson = new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.Auto };

        private readonly INavigationService _navigationService;
        private readonly IBrokerageService _brokerageService;
        private readonly ICarrierLoyaltyService _carrierLoyaltyService;

        /// <summary>
        /// The last search answer. It stays null until the first search, and IsActive and
        /// SelectedSortOption both check it to tell whether the board has searched yet.
        /// </summary>
        private LoadsSearchData availableLoads;
        private bool _isActive;
        private string selectedTab;
        private bool permissionPrompted;
        private bool emailIdSent;
        private bool navigateFromSignUp;
        private bool popUpShown;
        private bool isEquipmentSelected;
        private string previousSelectedOutboundLoadIdentifier;
        private string previousSelectedInboundLoadIdentifier;
        private int currentSelectedSavedSearchFilterID;
        private SavedSearchList currentSelectedSavedSearchModel;

        public LoadSearchResultsPageViewModel(INavigationService navigationService, IBrokerageService brokerageService, IPageDialogService pageDialogService = null) : base(navigationService)
        {
            _navigationService = navigationService;
            dialogService = pageDialogService;
            _brokerageService = brokerageService;
            _carrierLoyaltyService = new CarrierLoyaltyService(brokerageService);
            // No user and a guest user both count as guest mode.
            IsGuestMode = AppConfiguration.User == null || AppConfiguration.User.isGuest;
            // Guests always get the board. A signed-in user needs "loadboard_view" in the
            // credentials' permissions, matched without regard to case. A missing service or
            // missing permissions count as none.
            HasLoadboardAccess = IsGuestMode || (DependencyService.Get<ICredentialsService>()?.Permissions ?? string.Empty).Contains("loadboard_view", StringComparison.OrdinalIgnoreCase);
            // The options are the enum's names, so each value of SelectedSortOption matches a case
            // in SortList.
            SortOptions = Enum.GetNames(typeof(SortSelected)).ToList();
            // The field is set directly, so the setter's re-search does not run during
            // construction.
            _selectedSortOption = nameof(SortSelected.PickupTime);
            // IsRefreshing is cleared after the search so the pull-to-refresh spinner stops, and
            // it is announced by hand because the property does not notify.
            RefreshCommand = new Command(async () =>
            {
                await OnRefreshCommand(false);
                IsRefreshing = false;
                OnPropertyChanged(nameof(IsRefreshing));
            });
            // The cards ask for the list to be searched again when a load has been booked meanwhile.
            MessagingCenter.Subscribe<LoadSearchResultPresentationModel.PageNavigationMessage>(this, "PULL_TO_REFRESH", async _ => await OnRefreshCommand(false));
            // A round trip booked (RoundTripSummaryPage) leaves the board on all loads, searched anew.
            MessagingCenter.Subscribe<LoadSearchResultPresentationModel.PageNavigationMessage>(this, "AllLoadsFromTab", async _ =>
            {
                // The round-trip flag is used up once. The board leaves round-trip mode and its
                // values are reset before the default search runs.
                if (AppConfiguration.ReselectRoundTrip)
                {
                    AppConfiguration.ReselectRoundTrip = false;
                    IsRoundTrip = false;
                    ResetRoundTripValues();
                }
                await PerformDefaultSearch();
            });
            // A round trip's card picks its load (outbound, then inbound) once the driver confirms its requirements ("IsLoadConfirmed").
            MessagingCenter.Subscribe<string, LoadSearchResultPresentationModel>(this, "UpdateOutboundList", async (_, load) => { if (IsRoundTrip) await _navigationService.NavigateAsync("LoadRequirmentsConfirmationPage", new NavigationParameters { { "LOAD_SEARCH_RESULTS", load }, { "CurrentSelectedTab", CurrentSelectedtab == "inbound" ? "inbound" : "outbound" } }); });
            // The search form (LoadSearchPage) and the home preferences come back with their search;
            // the form searches in the board's order.
            SearchCommand = new Command(async () => await _navigationService.NavigateAsync("LoadSearchPage", new NavigationParameters { { "EquipmentFilterList", EquipmentResponseList }, { "SORT_EXPRESSIONS", LoadSearchQueryParameters != null && LoadSearchQueryParameters.TryGetValue("SORT_EXPRESSIONS", out var sort) ? sort : null } }));
            HomePreferencesCommand = new Command(async () => await _navigationService.NavigateAsync("HomePreferencesPage"));
            // A recent search's row searches it again; its pencil opens it in the search form.
            RecentSearchCommand = new Command<RecentSearchDataBaseModel>(async search =>
            {
                // Read with the same settings it was stored with, so typed values such as
                // equipment arrays and trip-length ranges come back as they were.
                LoadSearchQueryParameters = JsonConvert.DeserializeObject<Dictionary<string, object>>(search.LoadSearchQueryParameters, RecentSearchJson);
                // A re-run recent search always starts from page 1.
                CurrentPage = 1;
                // The filter bar is updated before the refresh, so the bar and the results show
                // the same search.
                UpdateSearchFilter(LoadSearchQueryParameters);
                await OnRefreshCommand(false);
            });
            // Opens the search form with the recent query. The form unpacks it under the
            // "RecentSearch" key.
            EditSearchCommand = new Command<RecentSearchDataBaseModel>(async search => await _navigationService.NavigateAsync("LoadSearchPage", new NavigationParameters { { "EquipmentFilterList", EquipmentResponseList }, { "RecentSearch", JsonConvert.DeserializeObject<Dictionary<string, object>>(search.LoadSearchQueryParameters, RecentSearchJson) } }));
            ResetRoundTripValues();
            // A board opened with a query (from the posted trucks) finds one to replace.
            CreateDefaultQueryParameters();
        }

        /// <summary>
        /// May be null; CheckPermissions only sets the user dot when the map is there.
        /// </summary>
        public CustomMap customMap { get; set; }

        /// <summary>
        /// Starts at latitude and longitude 0 until it is set. The deadhead sort measures from it.
        /// </summary>
        public Location UserLocation { get; set; } = new Location();

        /// <summary>
        /// Cleared and refilled in place on the main thread, so the bound list keeps the same
        /// collection.
        /// </summary>
        public ObservableCollection<LoadSearchResultPresentationModel> DisplayedSearchResults { get; } = new ObservableCollection<LoadSearchResultPresentationModel>();

        /// <summary>
        /// When null, the filter bar shows "anywhere" and all equipment.
        /// </summary>
        public Dictionary<string, object> LoadSearchQueryParameters { get; set; }

        public List<SavedSearchList> SavedSearches { get; private set; } = new List<SavedSearchList>();

        public ICommand RefreshCommand { get; }

        public ICommand SearchCommand { get; }

        public ICommand HomePreferencesCommand { get; }

        public ICommand RecentSearchCommand { get; }

        public ICommand EditSearchCommand { get; }

        public bool IsRefreshing { get; set; }

        public List<string> SortOptions { get; }

        private string _selectedSortOption;

        /// <summary>
        /// One of SortSelected's names; picking another searches again in that order.
        /// </summary>
        public string SelectedSortOption
        {
            get => _selectedSortOption;
            set
            {
                // SetProperty returns true only for a new value. A search then runs from page 1,
                // but only once the board has searched before.
                if (SetProperty(ref _selectedSortOption, value) && availableLoads != null)
                {
                    CurrentPage = 1;
                    OnRefreshCommand(false);
                }
            }
        }

        #region state of the list and its tabs

        public bool IsActive
        {
            get => _isActive;
            set
            {
                // Setting the same value again does nothing, so none of the steps below repeat.
                if (SetProperty(ref _isActive, value))
                {
                    OnIsActiveChanged();
                    // A counter-offer accepted meanwhile (CounterOfferConfirmationPage) asks for the carrier's rating.
                    if (value && AppConfiguration.ShowRateYourExperience)
                    {
                        // The navigation is not awaited; its task is discarded on purpose with the
                        // underscore.
                        _ = _navigationService.NavigateAsync("RateYourExperiencePage");
                    }
                    // The first time the tab shows (or the board opens anew) it runs its default search.
                    if (value && (IsFirst || availableLoads == null))
                    {
                        IsFirst = false;
                        OpenLoadBoard();
                    }
                }
            }
        }

        public event EventHandler IsActiveChanged;

        public string PageName { get; set; }
        public bool IsGuestMode { get; set; }
        public bool HasLoadboardAccess { get; set; }
        public bool IsRoundTrip { get; set; }
        public bool IsFromPostedTrucks { get; set; }
        public bool IsReload { get; set; }
        public bool IsClusterView { get; set; }
        public bool MapViewVisible { get; set; }
        public bool CanRefreshList { get; set; }
        public bool IsFirstTimeFilterSearch { get; set; }
        public bool UserSearchedAllEquipments { get; set; }
        public bool IsLocationCheckInsideMarked { get; set; }
        public bool IsAppearingFirstTime { get; set; } = true;
        public DateTime LastNavigatedTime { get; set; }
        public bool SendKeyStone { get; set; }
        public bool IsVoiceCommandVisible { get; set; }
        public bool IsSavedSearchAvailable { get; set; }
        public string SavedSearchName { get; set; }
        public List<string> Equipments { get; set; }
        public List<EquipmentListPresentationModel> EquipmentResponseList { get; set; }

        /// <summary>
        /// The page of the query being shown; each new search resets it to 1.
        /// </summary>
        public int CurrentPage { get; set; } = 1;
        public int CurrentOutboundPage { get; set; } = 1;
        public int CurrentInboundPage { get; set; } = 1;

        private int _totalItemsCount;
        /// <summary>
        /// SetProperty announces the count only when it changes.
        /// </summary>
        public int TotalItemsCount { get => _totalItemsCount; set => SetProperty(ref _totalItemsCount, value); }

        private string _lastRefreshed;
        public string LastRefreshed { get => _lastRefreshed; set => SetProperty(ref _lastRefreshed, value); }

        /// <summary>
        /// Translated once, when the view model is built.
        /// </summary>
        private string _noLoadsText = Translate("noLoads");
        public string NoLoadsText { get => _noLoadsText; set => SetProperty(ref _noLoadsText, value); }

        public bool IsNoAvailableLoads { get; set; }
        public bool NoLoadsMode { get; set; }
        public bool IsSortDropDownVisible { get; set; }
        public bool InsuranceExpiredErrorVisible { get; set; }
        public bool NotActiveCarrier { get; set; }
        public bool IsRequestInsurancePopupVisible { get; set; }
        public bool IsRequestLoadsPopupVisible { get; set; }
        public bool IsHomeLocationAvailable { get; set; }
        public string PageTitle { get; set; }

        public string ExpiryAmount { get; set; }
        public string OfYourRewardsText { get; set; }
        public string ExpiryDate { get; set; }
        public bool ShowNotification { get; set; }

        #endregion

        #region filters

        public string PickupCityStateFilterText { get; set; }
        public string DeliverCityStateFilterText { get; set; }
        public string EquipmentTypes { get; set; }
        public string SelectedOutboundEquipment { get; set; }
        public string[] SelectedEquipmentsFromSearch { get; set; }
        public string SelectOutboundMaxWeight { get; set; }
        public string OutboundDestibation { get; set; }
        public RangeFilterRequest<string> OutboundPickupRange { get; set; }
        public RangeFilterRequest<string> SelectedOutboundPickupRange { get; set; }
        public RangeFilterRequest<string> SelectedReturnRange { get; set; }

        #endregion

        #region round trip

        public string CurrentSelectedtab { get; set; }
        public LoadSearchResultPresentationModel SelectedOutboundLoad { get; set; }
        public LoadSearchResultPresentationModel SelectedInboundLoad { get; set; }
        public string SelectedOutboundOrder { get; set; }
        public string SelectedInboundOrder { get; set; }

        private string _outboundTabText;
        public string OutboundTabText { get => _outboundTabText; set => SetProperty(ref _outboundTabText, value); }
        private string _inboundTabText;
        public string InboundTabText { get => _inboundTabText; set => SetProperty(ref _inboundTabText, value); }
        private Color _outboundTextColor;
        public Color OutboundTextColor { get => _outboundTextColor; set => SetProperty(ref _outboundTextColor, value); }
        private Color _inboundTextColor;
        public Color InboundTextColor { get => _inboundTextColor; set => SetProperty(ref _inboundTextColor, value); }
        private Color _outboundBoxColor;
        public Color OutboundBoxColor { get => _outboundBoxColor; set => SetProperty(ref _outboundBoxColor, value); }
        private Color _inboundBoxColor;
        public Color InboundBoxColor { get => _inboundBoxColor; set => SetProperty(ref _inboundBoxColor, value); }
        private int _outboundBoxWidth;
        public int OutboundBoxWidth { get => _outboundBoxWidth; set => SetProperty(ref _outboundBoxWidth, value); }
        private int _inboundBoxWidth;
        public int InboundBoxWidth { get => _inboundBoxWidth; set => SetProperty(ref _inboundBoxWidth, value); }
        private bool _inboundEnabled;
        public bool InboundEnabled { get => _inboundEnabled; set => SetProperty(ref _inboundEnabled, value); }

        #endregion

        /// <summary>
        /// The first search of the board, then (signed in) its guidance once.
        /// </summary>
        private async void OpenLoadBoard()
        {
            // The first search is awaited before the guidance check. A failure while showing the
            // guidance is only logged, so the board stays usable.
            await InitializePage();
            if (!IsGuestMode)
            {
                try
                {
                    await ShowLoadSearchGuidance();
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                }
            }
        }

        public void OnNavigatedFrom(NavigationParameters parameters)
        {
        }

        /// <summary>
        /// Called by the page when it disappears: the next appearance counts as a later one.
        /// </summary>
        public void OnDisappearing()
        {
            // Only the first appearance counts as first; after the page has disappeared once, this
            // stays false.
            IsAppearingFirstTime = false;
        }

        /// <summary>
        /// Leaves the cluster view of a map pin for the whole list again.
        /// </summary>
        public async void ReturnToMapView()
        {
            // The loads of a posted truck (its VIEW LOADS) go back to the posted trucks.
            if (!IsClusterView && IsFromPostedTrucks)
            {
                await _navigationService.GoBackAsync();
                return;
            }
            IsClusterView = false;
            // Redraws from the last answer, under the saved search's name when there is one. A
            // null answer shows an empty list.
            await PopulateSearchResults(availableLoads?.items, SavedSearchName);
        }

        /// <summary>
        /// The loads of the current query; null when the server cannot be reached or refuses.
        /// </summary>
        public async Task<LoadsSearchData> GetAvailableLoads()
        {
            try
            {
                // Every exception is logged and turned into null, so callers only have to check
                // for null.
                return await FetchAvailableLoads();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                return null;
            }
        }

        /// <summary>
        /// The default search: page 1 of the loads near the driver's home base and of the
        /// preferred equipment (HomePreferencesPage), else of every load, in the chosen order.
        /// </summary>
        public async Task PerformDefaultSearch()
        {
            // Guest mode is read again on each default search, so a sign-in or sign-out since the
            // view model was built is taken into account.
            IsGuestMode = AppConfiguration.User == null || AppConfiguration.User.isGuest;
            // Guests get no preferences query. A user whose preferences add nothing also gets
            // null, which is the search with no filters.
            LoadSearchQueryParameters = IsGuestMode ? null : PreferencesQuery(await SignUpDatabase.GetUserPreferences());
            CurrentPage = 1;
            // A default search is never a saved search, so its name and availability are cleared.
            SavedSearchName = string.Empty;
            IsSavedSearchAvailable = false;
            // The filter bar is set before the results arrive.
            PopulateSearchFilters();
            await OnRefreshCommand(false);
        }

        private static Dictionary<string, object> PreferencesQuery(SignUpConfirmationRecord preferences)
        {
            var query = new Dictionary<string, object>();
            // The home base is used only when it has a state. A radius that does not parse falls
            // back to 100 miles, so "abc" gives 100.
            if (!string.IsNullOrEmpty(preferences?.HomeState))
            {
                var home = new City { CityName = preferences.HomeCity, StateCode = preferences.HomeState, Latitude = preferences.Latitude, Longitude = preferences.Longitude };
                LoadSearchPageViewModel.AddPlace(query, home, "PICKUP_CITY", "PICKUP_STATE", "PICKUP_LAT", "PICKUP_LON", "PICKUP_RADIUS", int.TryParse(preferences.HomeCityRadius, out var radius) ? radius : 100);
            }
            if (!string.IsNullOrEmpty(preferences?.PreferredEquipment))
            {
                // The single preferred equipment is wrapped in an array, the same shape
                // UpdateSearchFilter and the search form read.
                query["EQUIPMENT"] = new[] { preferences.PreferredEquipment };
            }
            LoadSearchPageViewModel.AddHaul(query, preferences?.PreferredLengthOfHaul);
            // An empty query becomes null, so no preferences means the search with no filters.
            return query.Count == 0 ? null : query;
        }

        public async Task PerformDefaultSearchForGuest()
        {
            await PerformDefaultSearch();
            // Guest mode is forced on after the search, whatever PerformDefaultSearch read from
            // the user.
            IsGuestMode = true;
        }

        /// <summary>
        /// The loads matching one of the carrier's posted trucks (a deep link names the truck).
        /// </summary>
        private async Task PerformSearchForPostedTruck(string truckPostingId)
        {
            var trucks = await _brokerageService.GetRequestedLoads(AppConfiguration.CarrierCode, AppConfiguration.User?.name);
            // The truck is matched by its posting ID as a string. An unknown ID, or no trucks at
            // all, falls back to the default search.
            var truck = trucks?.FirstOrDefault(t => t.TruckPostingId.ToString() == truckPostingId);
            if (truck == null)
            {
                await PerformDefaultSearch();
                return;
            }
            CurrentPage = 1;
            LoadSearchQueryParameters = QueryParametersHepler.PopulatePostedTruckQueryParameters(QueryParametersHepler.BuildPostedTruckPresentationModel(truck));
            UpdateSearchFilter(LoadSearchQueryParameters);
            await OnRefreshCommand(false);
        }

        private void CreateDefaultQueryParameters()
        {
            // Uses the page number CurrentPage holds at the time, with the fixed page size.
            LoadSearchQueryParameters = new Dictionary<string, object>
            {
                { "PAGENO", CurrentPage },
                { "PAGESIZE", PageSize }
            };
        }

        /// <summary>
        /// The inbound leg of a round trip starts where the outbound load delivers and returns to
        /// where it picks up.
        /// </summary>
        private void CreateInboundSearchQueryParams()
        {
            // Runs only on the inbound tab once an outbound load is picked; otherwise the query is
            // left unchanged.
            if (SelectedOutboundLoad == null || CurrentSelectedtab != "inbound")
            {
                return;
            }
            // A missing query is first recreated with its paging keys.
            if (LoadSearchQueryParameters == null)
            {
                CreateDefaultQueryParameters();
            }
            // Pickup and destination swap ends with the outbound load. For example, an outbound
            // load picked up in Dallas and delivered in Memphis makes the inbound search run from
            // Memphis to Dallas, coordinates included.
            LoadSearchQueryParameters["PICKUP_CITY"] = SelectedOutboundLoad.deliveryCity;
            LoadSearchQueryParameters["PICKUP_STATE"] = SelectedOutboundLoad.deliveryState;
            LoadSearchQueryParameters["DESTINATION_CITY"] = SelectedOutboundLoad.pickupCity;
            LoadSearchQueryParameters["DESTINATION_STATE"] = SelectedOutboundLoad.pickupState;
            LoadSearchQueryParameters["PICKUP_LAT"] = SelectedOutboundLoad.deliveryLatitude;
            LoadSearchQueryParameters["PICKUP_LON"] = SelectedOutboundLoad.deliveryLongitude;
            LoadSearchQueryParameters["DELIVERY_LAT"] = SelectedOutboundLoad.pickupLatitude;
            LoadSearchQueryParameters["DELIVERY_LON"] = SelectedOutboundLoad.pickupLongitude;
        }

        /// <summary>
        /// Puts the sort expressions of the option into the query (pickup time when none is chosen).
        /// </summary>
        private Task SortList(string sortOption)
        {
            // With no query there is nothing to sort, so nothing happens.
            if (LoadSearchQueryParameters == null)
            {
                return Task.CompletedTask;
            }
            SortExpression sort;
            switch (sortOption)
            {
                case nameof(SortSelected.Deadhead):
                    // Deadhead sorts by distance from UserLocation in miles, using 0 for both
                    // coordinates when there is no location.
                    sort = new SortExpression { IsGeoDistanceSort = true, Latitude = UserLocation?.Latitude ?? 0, Longitude = UserLocation?.Longitude ?? 0, DistanceUnit = "mi" };
                    break;
                case nameof(SortSelected.Shortest_Distance):
                    sort = new SortExpression { Column = "distance" };
                    break;
                case nameof(SortSelected.Longest_Distance):
                    sort = new SortExpression { Column = "distance", IsDescendingSort = true };
                    break;
                default:
                    // Covers PickupTime and any other name.
                    sort = new SortExpression { Column = "originPickupDateTimeInUTC" };
                    break;
            }
            // Replaces any sort already in the query with a single-element array.
            LoadSearchQueryParameters["SORT_EXPRESSIONS"] = new[] { sort };
            return Task.CompletedTask;
        }

        /// <summary>
        /// The signed-in user's saved searches.
        /// </summary>
        private async Task GetSaveSearchList()
        {
            // An empty search text asks for all of the user's saved searches.
            var saved = await _brokerageService.FetchSaveSearchList(new ViewSavedSearchQuery { Search = string.Empty, Username = AppConfiguration.User?.name });
            // A null answer gives an empty list, so bindings never see null.
            SavedSearches = saved?.items ?? new List<SavedSearchList>();
            OnPropertyChanged(nameof(SavedSearches));
        }

        /// <summary>
        /// Shows the loads as cards and sends their pins to the map ("pinMessage").
        /// </summary>
        private Task PopulateSearchResults(List<LoadSearchResult> items, string savedSearchName = null)
        {
            // The cards are built on the calling thread. Only the changes to the bound collection
            // and the messages are sent to the main thread.
            var cards = (items ?? new List<LoadSearchResult>())
                .Select(load => new LoadSearchResultPresentationModel(DependencyService.Get<IDeviceService>(), pageDialogService, load, _navigationService, "LoadSearchResultsPage",
                    DependencyService.Get<ICredentialsService>(), _brokerageService, savedSearchName, IsReload, false, IsRoundTrip) { IsEnableBidClick = true })
                .ToList();
            Device.BeginInvokeOnMainThread(() =>
            {
                DisplayedSearchResults.Clear();
                foreach (var card in cards)
                {
                    DisplayedSearchResults.Add(card);
                }
                // Only cards with both a pickup latitude and a pickup longitude are sent as pins.
                MessagingCenter.Send(this, "pinMessage", cards.Where(c => c.pickupLatitude != null && c.pickupLongitude != null).ToList());
                // Runs after the list is filled, because it reads DisplayedSearchResults.Count.
                DisplayComponentsBasedOnLoadAvailability();
            });
            return Task.CompletedTask;
        }

        private void DisplayComponentsBasedOnLoadAvailability()
        {
            // Shows "no loads" only when the list is empty and the total count is 0 as well.
            IsNoAvailableLoads = DisplayedSearchResults.Count == 0 && TotalItemsCount == 0;
            IsSortDropDownVisible = !IsNoAvailableLoads;
            OnPropertyChanged(nameof(IsNoAvailableLoads));
            OnPropertyChanged(nameof(IsSortDropDownVisible));
        }

        /// <summary>
        /// Lists the tab's loads anew with the current query (the posted trucks page opens the
        /// board on "AllLoads" with the truck's query).
        /// </summary>
        private async void OnToggleLoadsTab(string tab, bool isRefresh)
        {
            // The tab is stored before the refresh, so the refresh reads the new tab.
            selectedTab = tab;
            await OnRefreshCommand(isRefresh);
        }

        /// <summary>
        /// The filter bar shows the stored query (or the default search's "anywhere").
        /// </summary>
        private void PopulateSearchFilters()
        {
            // A null query shows "anywhere" for both ends and all equipment.
            UpdateSearchFilter(LoadSearchQueryParameters ?? new Dictionary<string, object>());
        }

        private void UpdateSearchFilter(Dictionary<string, object> query)
        {
            PickupCityStateFilterText = CityState(query, "PICKUP_CITY", "PICKUP_STATE");
            DeliverCityStateFilterText = CityState(query, "DESTINATION_CITY", "DESTINATION_STATE");
            // Equipment shows by name only when it is a non-empty sequence of strings; anything
            // else shows all equipment.
            EquipmentTypes = query.TryGetValue("EQUIPMENT", out var equipment) && equipment is IEnumerable<string> names && names.Any()
                ? string.Join(", ", names) : Translate("allEquipmen5259");
            OnPropertyChanged(nameof(PickupCityStateFilterText));
            OnPropertyChanged(nameof(DeliverCityStateFilterText));
            OnPropertyChanged(nameof(EquipmentTypes));
        }

        private static string CityState(Dictionary<string, object> query, string cityKey, string stateKey)
        {
            // Keeps the city and state that are present and not empty, in that order. {
            // PICKUP_CITY = "Dallas", PICKUP_STATE = "TX" } gives "Dallas, TX", the state alone
            // gives "TX", and neither gives the translated "anywhere".
            var parts = new[] { cityKey, stateKey }.Where(query.ContainsKey).Select(k => query[k]?.ToString()).Where(p => !string.IsNullOrEmpty(p)).ToList();
            return parts.Count == 0 ? Translate("anywhere") : string.Join(", ", parts);
        }

        private void UpdatePickerValues()
        {
            SelectedOutboundEquipment = SelectedEquipmentsFromSearch != null && SelectedEquipmentsFromSearch.Any()
                ? string.Join(", ", SelectedEquipmentsFromSearch) : Translate("allEquipmen5259");
            OnPropertyChanged(nameof(SelectedOutboundEquipment));
        }

        private async void UpdateRecentSearch(Dictionary<string, object> query)
        {
            // Takes the filter bar's current texts, so UpdateSearchFilter must run for this query
            // first or the row's labels will not match its query.
            var search = new RecentSearchDataBaseModel { DriverName = AppConfiguration.User?.name, PickupCityStateFilterText = PickupCityStateFilterText, DeliverCityStateFilterText = DeliverCityStateFilterText, EquipmentTypes = EquipmentTypes, LoadSearchQueryParameters = JsonConvert.SerializeObject(query, RecentSearchJson) };
            // Reloads the stored list before merging, so searches saved meanwhile are kept.
            await GetRecentSearches();
            // Drops any older copy of the same query, compared as serialized JSON, then keeps four
            // older entries behind the new one, five at most. For example, [A, B, C, D, E] with C
            // searched again becomes [C, A, B, D, E].
            var recent = RecentSearches.Where(r => r.LoadSearchQueryParameters != search.LoadSearchQueryParameters).Take(4).Prepend(search).ToList();
            // Renumbers Index from 0, so ordering by Index in GetRecentSearches gives newest
            // first.
            for (var index = 0; index < recent.Count; index++)
            {
                recent[index].Index = index;
            }
            await DatabaseInstance.RecentSearchDatabase.SaveItemAsync(new ObservableCollection<RecentSearchDataBaseModel>(recent));
            // Reloads after saving, so RecentSearches shows what was actually stored.
            await GetRecentSearches();
        }

        private async Task GetRecentSearches()
        {
            // A null read gives an empty list.
            RecentSearches = (await DatabaseInstance.RecentSearchDatabase.GetRecentSearchData())?.OrderBy(r => r.Index).ToList() ?? new List<RecentSearchDataBaseModel>();
            OnPropertyChanged(nameof(RecentSearches));
        }

        private void UpdatePageTitle()
        {
            PageTitle = IsRoundTrip ? Translate("roundTrip") : Translate("Loads_Text");
            OnPropertyChanged(nameof(PageTitle));
        }

        /// <summary>
        /// Shows the driver on the map when allowed, and hands the page the device's position
        /// ("SEND_CURRENT_LOCATION"), from which the deadhead is measured.
        /// </summary>
        private async void CheckPermissions()
        {
            // Only checks the permission; the user is not asked for it here.
            var granted = await Permissions.CheckStatusAsync<Permissions.LocationWhenInUse>() == PermissionStatus.Granted;
            if (customMap != null)
            {
                // The user's dot shows only when location is granted, ghost mode is off and
                // location is enabled in the app.
                customMap.IsShowingUser = granted && !AppConfiguration.IsGhostModeEnabled && AppConfiguration.IsLocationEnabled;
            }
            // Uses the last known position. When that is null, or permission is denied, no
            // position is sent.
            var position = granted ? await Geolocation.GetLastKnownLocationAsync() : null;
            if (position != null)
            {
                MessagingCenter.Send(this, "SEND_CURRENT_LOCATION", new Common.Helpers.UserPosition { Latitude = position.Latitude, Longitude = position.Longitude });
            }
        }

        private async void CheckHomeLocationAvailable()
        {
            // Guests never have a home location; for signed-in users it depends on a stored home
            // city.
            var preferences = IsGuestMode ? null : await DatabaseInstance.SignUpDatabase.GetUserPreferences(AppConfiguration.User?.name);
            IsHomeLocationAvailable = !string.IsNullOrEmpty(preferences?.HomeCity);
            OnPropertyChanged(nameof(IsHomeLocationAvailable));
        }

        /// <summary>
        /// True once: the first time a round trip is searched.
        /// </summary>
        private Task<bool> CheckIfFirstTime()
        {
            // Kept in the device's preferences. The first round-trip search sets the key and
            // returns true, and every later call returns false.
            if (!IsRoundTrip || Preferences.Get("RoundTripFirstTimeShown", false))
            {
                return Task.FromResult(false);
            }
            Preferences.Set("RoundTripFirstTimeShown", true);
            return Task.FromResult(true);
        }

        private Task CheckIfLoadsAvailable()
        {
            // A null answer, null items and an empty list all count as no loads.
            IsNoAvailableLoads = availableLoads?.items == null || availableLoads.items.Count == 0;
            OnPropertyChanged(nameof(IsNoAvailableLoads));
            return Task.CompletedTask;
        }

        /// <summary>
        /// A deep link to a posted truck that came while the board was open is searched once.
        /// </summary>
        private async Task HandleDeepLink()
        {
            // The flag and the ID are cleared before the search, so a second call does not run it
            // again.
            if (App.NavigateToLoadboardForDeepLink)
            {
                App.NavigateToLoadboardForDeepLink = false;
                var truckPostingId = App.PostedTruckIdFromDeepLink;
                App.PostedTruckIdFromDeepLink = string.Empty;
                await PerformSearchForPostedTruck(truckPostingId);
            }
        }

        private void SendKeyStoneForRTFailure(LoadsSearchData loads)
        {
            // The event is logged only when the round-trip search comes back empty or null.
            if (loads?.items == null || loads.items.Count == 0)
            {
                AnalyticsHelper.KeystoneSessionEvent(_brokerageService, "Available Loads", CurrentSelectedtab, "RoundTripNoLoads");
            }
        }

        private void ShowRequestInsurancePopupPermanently()
        {
            IsRequestInsurancePopupVisible = true;
            OnPropertyChanged(nameof(IsRequestInsurancePopupVisible));
        }

        private void ShowRequestLoadsPopupPermanantly()
        {
            IsRequestLoadsPopupVisible = true;
            OnPropertyChanged(nameof(IsRequestLoadsPopupVisible));
        }

        private async Task<bool> IsLoadSearchGuidanceShown()
        {
            // Missing preferences count as not shown.
            return (await DatabaseInstance.SignUpDatabase.GetUserPreferences(AppConfiguration.User?.name))?.LoadSearchGuidanceShown ?? false;
        }

        private async Task<bool> IsGpsGuidanceShown()
        {
            return (await DatabaseInstance.SignUpDatabase.GetUserPreferences(AppConfiguration.User?.name))?.GpsGuidanceShown ?? false;
        }
    }
}
