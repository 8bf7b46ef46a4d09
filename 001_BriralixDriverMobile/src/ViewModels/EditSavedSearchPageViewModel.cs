/*
 * Backs a page for renaming a saved load search. Navigation parameters supply the search model,
 * its query-parameter dictionary, the name, the filter ID and the current-search flag. The
 * bindable properties drive the name box, clear icon, border color and error label. Saving first
 * fetches the user's saved searches to reject a duplicate name, then rebuilds two filter objects
 * from the dictionary and sends them with the new name and stored filter ID, keeping the filter ID
 * the service returns. Deleting passes the same identifiers to a popup page, which can reopen this
 * page with close or delete flags.
 */
using Prism.Commands;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;
using Briralix.DriverMobile.Common;
using Briralix.DriverMobile.Common.Helpers;
using Briralix.DriverMobile.Models;
using Briralix.DriverMobile.Services;
using Briralix.DriverMobile.Services.Contracts;
using Briralix.DriverMobile.Services.Implementation;
using Briralix.DriverMobile.Services.Models;
using Briralix.DriverMobile.Utilities;

namespace Briralix.DriverMobile.ViewModels
{
    public class EditSavedSearchPageViewModel : BindableBase, INavigationAware
    {
        INavigationService _navigationService;
        IBrokerageService _brokerageService;
        /// <summary>
        /// Backing field for the name box; the setter raises change notification on every
        /// assignment, even when the value is unchanged.
        /// </summary>
        string _nameOfSaveSearch;
        bool _isClearIconVisible;
        bool _isErrorVisible;
        string _errorMessage;
        /// <summary>
        /// Starts as transparent in the constructor and turns to the highlight color on focus or to
        /// red when an empty name is submitted.
        /// </summary>
        Color _saveSearchBorderColor;
        public const string ERROR_TITLE = "Error";
        public const string SERVER_ERROR_MESSAGE = "Sorry, a server error occurred. If the issue persists, please contact support@company.example.";
        /// <summary>
        /// Computed on each read by passing a fixed key to Translate, so it holds no state of its
        /// own.
        /// </summary>
        public string PlaceholderValue
        {
            get
            {
                return Translate("enterNenterN3275");
            }
        }
        public ICommand CloseCommand
        {
            set;
            get;
        }
        public ICommand SaveSearchTextChanged
        {
            set;
            get;
        }
        public ICommand SaveSearchTextFocused
        {
            set;
            get;
        }
        public ICommand SaveSearchTextUnFocused
        {
            set;
            get;
        }
        public ICommand ClearTextCommand
        {
            set;
            get;
        }
        public ICommand DeleteSavedSearch
        {
            set;
            get;
        }
        public string NameOfSaveSearch
        {
            get { return _nameOfSaveSearch; }
            set
            {
                _nameOfSaveSearch = value;
                OnPropertyChanged(nameof(NameOfSaveSearch));
            }
        }
        /// <summary>
        /// Filled from the search model when the page is navigated to, and refreshed from the model
        /// again at the start of every save; the save maps its keys onto the request filters.
        /// </summary>
        public Dictionary<string,object> QueryParameters { get; set; }
        public Color SaveSearchBorderColor
        {
            get { return _saveSearchBorderColor; }
            set
            {
                _saveSearchBorderColor = value;
              
                OnPropertyChanged("SaveSearchBorderColor");
            }
        }
        /// <summary>
        /// Set to an empty model in the constructor so it is not null before navigation, but
        /// OnNavigatedTo may replace it with a null value taken from the parameters.
        /// </summary>
        SaveSearchModel SearchModel;
        /// <summary>
        /// Sent as FilterId in the update request and to the delete popup; after a successful
        /// update it is replaced by the ID the service returns.
        /// </summary>
        int currentSelectedSavedSearchFilterID { get; set; }
        bool isCurrentSavedSearch { get; set; }
        public bool IsClearIconVisibile
        {
            get
            {
                return _isClearIconVisible;
            }
            set
            {
                _isClearIconVisible = value;
                OnPropertyChanged(nameof(IsClearIconVisibile));
            }
        }
        public bool IsErrorVisible
        {
            get
            {
                return _isErrorVisible;
            }
            set
            {
                _isErrorVisible = value;
                OnPropertyChanged(nameof(IsErrorVisible));
            }
        }
        public string ErrorMessage
        {
            get
            {
                return _errorMessage;
            }
            set
            {
                _errorMessage = value;
                OnPropertyChanged(nameof(ErrorMessage));
            }
        }
        /// <summary>
        /// Shown as the error text when the user submits a blank or whitespace-only name.
        /// </summary>
        string nameNeededText
        {
            get
            {
                return $"Please enter a name to update";
            }
        }
        /// <summary>
        /// Wires the commands to handlers in this class; the clear command empties the name, and
        /// the focus command highlights the border.
        /// </summary>
        public EditSavedSearchPageViewModel(INavigationService navigationService, IBrokerageService brokerageService, IPageDialogService pageDialogService) : base(navigationService)
        {
            _saveSearchBorderColor = Color.Transparent;
            SearchModel = new SaveSearchModel();
            _navigationService = navigationService;
            _brokerageService = brokerageService;
            CloseCommand = new Command(OnCloseCommand);
            SaveSearchTextChanged = new Command(OnSaveSearchtextChanged);
            DeleteSavedSearch = new Command(OnDeleteSavedSearch);
            ClearTextCommand = new Command(() =>
            {
                NameOfSaveSearch = string.Empty;
            });
            SaveSearchTextFocused = new Command(() =>
            {
                UpdateFrameBorderColor(true);
            });
            CheckGPSTracking();
        }
        public async void OnCloseCommand()
        {
            SearchModel.SaveSearchName = string.Empty;
            await _navigationService.GoBackAsync();
        }
        public void UpdateFrameBorderColor(bool ShouldFocused)
        {
            if (ShouldFocused)
                SaveSearchBorderColor = CheckcallsButtonBgColor;
            else
                SaveSearchBorderColor = Color.Transparent;
        }
        /// <summary>
        /// Runs on each text change: a non-empty name shows the clear icon and hides any earlier
        /// error, while an empty or null name only hides the icon and leaves an error label as it
        /// was.
        /// </summary>
        public void OnSaveSearchtextChanged()
        {
            if (NameOfSaveSearch != null && NameOfSaveSearch.Length > 0)
            {
                IsClearIconVisibile = true;
                IsErrorVisible = false;
            }
            else
            {
                IsClearIconVisibile = false;
            }

        }
        /// <summary>
        /// Each read of this property builds a new command instance, so the binding gets whatever
        /// instance it read last.
        /// </summary>
        public DelegateCommand UpdateSavedSearch
        {
            get
            {
                return new DelegateCommand(async () =>
                {
                    // The parameters are built before validation but are only used when the name
                    // passes and no duplicate is found.
                    NavigationParameters param = new NavigationParameters();
                    param.Add("savesearchname", NameOfSaveSearch);
                    param.Add("Savesearchmodel", SearchModel);
                    // A name of only spaces counts as empty here, so "   " takes the red-border
                    // error branch.
                    if (!string.IsNullOrWhiteSpace(NameOfSaveSearch))
                    {
                        DependencyService.Get<ILoadingPageService>().ShowLoadingPage();
                        // An empty Search string with the signed-in user's name requests that
                        // user's saved searches for the duplicate check.
                        ViewSavedSearchQuery viewSavedSearch = new ViewSavedSearchQuery()
                        {
                            Search = "",
                            Username = AppConfiguration.User.name

                        };
                        var Savesearchs = await _brokerageService.FetchSaveSearchList(viewSavedSearch);
                        if (Savesearchs != null && Savesearchs.items != null && Savesearchs.items.Count > 0)
                        {
                            foreach (var search in Savesearchs.items)
                            {
                                // Both sides are trimmed and lowercased before comparing, so a
                                // stored " Flatbed " matches a typed "flatbed"; a match clears the
                                // box, shows the error and hides the loading page before
                                // returning.
                                if (search.SavedSearchName?.Trim().ToLower() == NameOfSaveSearch?.Trim().ToLower())
                                {
                                    ErrorMessage = "Name already exists, try another name.";
                                    NameOfSaveSearch = "";
                                    IsErrorVisible = true;
                                    DependencyService.Get<ILoadingPageService>().HideLoadingPage();
                                    return;
                                }
                            }
                        }
                        // Runs only when no existing search has the same normalized name or when
                        // the fetch returns nothing.
                        SaveSearchToBackend();
                        await _navigationService.GoBackAsync(param);
                    }
                    else
                    {
                        // Shows the same red border and error text for null, empty and
                        // whitespace-only names.
                        SaveSearchBorderColor = Color.FromHex("#CC0000");
                        ErrorMessage = nameNeededText;
                        IsErrorVisible = true;
                    }
                });
            }
        }
        /// <summary>
        /// Passes the filter ID, current-search flag and name to the popup, with an
        /// EditSavedSearchPage flag set to true so the popup can tell which page opened it.
        /// </summary>
        public async void OnDeleteSavedSearch()
        {
            NavigationParameters param = new NavigationParameters();
            param.Add("PageName", "DeleteSaveSearch");
            param.Add("savesearchfilterID", currentSelectedSavedSearchFilterID);
            param.Add("currentsearch", isCurrentSavedSearch);
            param.Add("EditSavedSearchPage", true);
            param.Add("savesearchname", NameOfSaveSearch);

            await _navigationService.NavigateAsync("LoadSearchResultsPopUpPage", param);
        }
        /// <summary>
        /// Runs after OnNavigatingTo, so the name and IDs it reads have already been set when this
        /// method reads its own parameters.
        /// </summary>
        public void OnNavigatedTo(NavigationParameters parameters)
        {
            CheckGPSTracking();
            // When the model is present, the name and query parameters come from it; the separate
            // name parameter read next then replaces the name.
            if (parameters.ContainsKey("Savesearchmodel"))
            {
                SearchModel = parameters.GetValue<SaveSearchModel>("Savesearchmodel");
                if (SearchModel != null)
                {
                    NameOfSaveSearch = SearchModel.SaveSearchName;
                    QueryParameters = SearchModel.LoadSearchQueryParameters;
                }
            }
            // Overwrites the name on every arrival, including a return from the popup, so the box
            // always shows the name passed in the parameters.
            NameOfSaveSearch = parameters.GetValue<string>("savesearchname");
            // A CloseCommand flag in the incoming parameters makes the page clear the model's name
            // and go straight back.
            if (parameters.GetValue<bool>("CloseCommand"))
            {
                OnCloseCommand();
            }
        }
        /// <summary>
        /// The filter ID and current-search flag change only when their keys are present, so values
        /// from an earlier navigation stay otherwise.
        /// </summary>
        public void OnNavigatingTo(NavigationParameters parameters)
        {
            NameOfSaveSearch = parameters.GetValue<string>("savesearchname");
            if (parameters.ContainsKey("savesearchfilterID"))
            {
                currentSelectedSavedSearchFilterID = parameters.GetValue<int>("savesearchfilterID");
            }
            if (parameters.ContainsKey("currentsearch"))
            {
                isCurrentSavedSearch = parameters.GetValue<bool>("currentsearch");
            }
            // A DeleteSaveSearch key sends the user on to the saved-searches page; the navigation
            // call is not awaited.
            if (parameters.ContainsKey("DeleteSaveSearch"))
            {
                _navigationService.NavigateAsync("SavedSearchPage");
            }
        }
        public void OnNavigatedFrom(NavigationParameters parameters)
        {
        }
        /// <summary>
        /// Turns the flat query-parameter dictionary into a backend filter and a UI filter. It then
        /// sends both in one update request with the current name and filter ID. Any exception,
        /// including a missing model or a cast of a wrongly typed value, hides the loading page and
        /// shows the server-error alert.
        /// </summary>
        public async void SaveSearchToBackend()
        {
            try
            {
                // Used as the upper bound of both the backend distance range and the UI
                // trip-length maximum.
                double distance = 3500;
                // If SearchModel or its parameter dictionary is null, the first access throws and
                // the catch ends the save with an alert.
                QueryParameters = SearchModel.LoadSearchQueryParameters;
                DependencyService.Get<ILoadingPageService>().ShowLoadingPage();
                SavedSearchLoadFilter searchLoadFilter = new SavedSearchLoadFilter();
                LoadSavedSearchFilter uiFilter = new LoadSavedSearchFilter();

                // Each location list holds exactly one entry, filled below with the origin or
                // destination lane filter.
                searchLoadFilter.OriginLocations = new LaneSearchFilter[1];
                uiFilter.OriginLocations = new LaneSearchFilter[1];
                searchLoadFilter.DestinationLocations = new LaneSearchFilter[1];
                uiFilter.DestinationLocations = new LaneSearchFilter[1];

                searchLoadFilter.OriginSearch = new SearchLocationTypeFilter[1];
                searchLoadFilter.DestinationSearch = new SearchLocationTypeFilter[1];

                LaneSearchFilter originLanFilter = new LaneSearchFilter();
                LaneSearchFilter destinationLanFilter = new LaneSearchFilter();

                SearchLocationTypeFilter originFilterType = new SearchLocationTypeFilter();
                SearchLocationTypeFilter destinationFilterType = new SearchLocationTypeFilter();

                DateFilter datefilter = new DateFilter();
                Services.Models.LaneFilter laneFilter = new Services.Models.LaneFilter();

                // City and state together give "City, State" with a space, for example "Austin"
                // and "TX" give "Austin, TX"; state alone also sets the origin search type to
                // "State".
                if (QueryParameters.ContainsKey("PICKUP_CITY") && QueryParameters.ContainsKey("PICKUP_STATE"))
                {
                    var city = QueryParameters.ContainsKey("PICKUP_CITY") ? (string)QueryParameters["PICKUP_CITY"] : string.Empty;
                    var state = QueryParameters.ContainsKey("PICKUP_STATE") ? (string)QueryParameters["PICKUP_STATE"] : string.Empty;
                    var loc = city + ", " + state;
                    originLanFilter.Location = loc;
                    laneFilter.Origin = loc;
                }
                else if (QueryParameters.ContainsKey("PICKUP_STATE"))
                {
                    // These are direct casts, so a non-string value here throws and ends the save
                    // in the catch block.
                    var state = (string)QueryParameters["PICKUP_STATE"];
                    originLanFilter.Location = state;
                    laneFilter.Origin = state;
                    originFilterType.Value = state;
                    originFilterType.Type = "State";
                }
                if (QueryParameters.ContainsKey("PICKUP_LAT"))
                {
                    // These are unboxing casts, so the stored value must be a boxed double. A
                    // boxed int or float throws InvalidCastException, and the catch ends the save
                    // with an alert.
                    originLanFilter.Latitude = (double)QueryParameters["PICKUP_LAT"];
                    laneFilter.OriginLatitude = (double)QueryParameters["PICKUP_LAT"];
                }
                if (QueryParameters.ContainsKey("PICKUP_LON"))
                {
                    originLanFilter.Longitude = (double)QueryParameters["PICKUP_LON"];
                    laneFilter.OriginLongitude = (double)QueryParameters["PICKUP_LON"];
                }
                // Convert.ToInt32 rounds a double to the nearest whole number and takes ties to
                // the even value, so 25.6 becomes 26 and 12.5 becomes 12; the radius unit is set
                // to "Km" only when a radius key exists.
                if (QueryParameters.ContainsKey("PICKUP_RADIUS"))
                {
                    originLanFilter.Radius = Convert.ToInt32(QueryParameters["PICKUP_RADIUS"]);
                    uiFilter.OriginRadius = Convert.ToInt32(QueryParameters["PICKUP_RADIUS"]);
                    originLanFilter.Unit = "Km";
                }
                // The same lane filter object is placed in both the backend and UI origin lists.
                searchLoadFilter.OriginLocations[0] = originLanFilter;
                uiFilter.OriginLocations[0] = originLanFilter;
                if (originFilterType != null)
                {
                    searchLoadFilter.OriginSearch[0] = originFilterType;
                }
                // Destination city and state are joined with a comma and no space, so "Dallas" and
                // "TX" give "Dallas,TX".
                if (QueryParameters.ContainsKey("DESTINATION_CITY") && QueryParameters.ContainsKey("DESTINATION_STATE"))
                {
                    var city = (string)QueryParameters["DESTINATION_CITY"];
                    var state = (string)QueryParameters["DESTINATION_STATE"];
                    var loc = city + "," + state;
                    destinationLanFilter.Location = loc;
                    laneFilter.Destination = loc;
                }
                else if (QueryParameters.ContainsKey("DESTINATION_STATE"))
                {
                    var state = (string)QueryParameters["DESTINATION_STATE"];
                    destinationLanFilter.Location = state;
                    laneFilter.Destination = state;
                }
                if (QueryParameters.ContainsKey("DELIVERY_LAT"))
                {
                    destinationLanFilter.Latitude = (double)QueryParameters["DELIVERY_LAT"];
                    laneFilter.DestinationLatitude = (double)QueryParameters["DELIVERY_LAT"];
                }
                if (QueryParameters.ContainsKey("DELIVERY_LON"))
                {
                    destinationLanFilter.Longitude = (double)QueryParameters["DELIVERY_LON"];
                    laneFilter.DestinationLongitude = (double)QueryParameters["DELIVERY_LON"];
                }
                if (QueryParameters.ContainsKey("DESTINATION_RADIUS"))
                {
                    destinationLanFilter.Radius = Convert.ToInt32(QueryParameters["DESTINATION_RADIUS"]);
                    uiFilter.DestinationRadius = Convert.ToInt32(QueryParameters["DESTINATION_RADIUS"]);
                    destinationLanFilter.Unit = "Km";
                }
                searchLoadFilter.DestinationLocations[0] = destinationLanFilter;
                uiFilter.DestinationLocations[0] = destinationLanFilter;
                if (destinationFilterType != null)
                {
                    searchLoadFilter.DestinationSearch[0] = destinationFilterType;
                }
                // The stored value must be a RangeFilterRequest<string>; its Minimum and Maximum
                // become the pickup date range as strings.
                if (QueryParameters.ContainsKey("pickupDateEarly"))
                {
                    var datarange = (RangeFilterRequest<string>)QueryParameters["pickupDateEarly"];
                    searchLoadFilter.PickupDate = new Range<string>
                    {
                        Min = datarange.Minimum,
                        Max = datarange.Maximum
                    };
                }
                if (QueryParameters.ContainsKey("deliveryDateEarly"))
                {
                    var datarange = (RangeFilterRequest<string>)QueryParameters["deliveryDateEarly"];
                    searchLoadFilter.DeliveryDate = new Range<string>
                    {
                        Min = datarange.Minimum,
                        Max = datarange.Maximum
                    };
                }
                searchLoadFilter.Q = null;
                searchLoadFilter.Status = null;
                // The equipment values are converted item by item with ToString, so a list of any
                // element type becomes a string array.
                if (QueryParameters.ContainsKey("EQUIPMENT_CATEGORIES"))
                {
                    searchLoadFilter.EquipmentCategory = ((IEnumerable)QueryParameters["EQUIPMENT_CATEGORIES"]).Cast<object>().Select(x => x.ToString()).ToArray();
                }
                // Every certification and hazmat flag is set to false here, whatever the
                // dictionary holds.
                searchLoadFilter.IsCPAT = false;
                searchLoadFilter.IsSmartway = false;
                searchLoadFilter.IsTSA = false;
                searchLoadFilter.IsPIP = false;
                searchLoadFilter.IsFAST = false;
                searchLoadFilter.IsCSA = false;
                searchLoadFilter.IsCustomsBroker = false;
                searchLoadFilter.IsTWICcard = false;
                searchLoadFilter.IsUIIAcard = false;
                searchLoadFilter.IsHazmat = false;
                searchLoadFilter.AdditionalStops = null;
                searchLoadFilter.AvailableDays = null;
                searchLoadFilter.OrderCommodity = null;
                // The weight is stored as a string and converted to a nullable decimal for both
                // filters, always labelled in "KGS".
                if (QueryParameters.ContainsKey("WEIGHT"))
                {
                    var Weight = (string)QueryParameters["WEIGHT"];
                    searchLoadFilter.Weight = Weight.ToNullableType<decimal>();
                    searchLoadFilter.WeightUnit = "KGS";
                    uiFilter.Weight = Weight.ToNullableType<decimal>();
                    uiFilter.WeightUnit = "KGS";
                }
                if (QueryParameters.ContainsKey("EQUIPMENT_CATEGORIES"))
                {
                    searchLoadFilter.EquipmentSize = ((IEnumerable)QueryParameters["EQUIPMENT_CATEGORIES"]).Cast<object>().Select(x => x.ToString()).ToArray();
                }
                searchLoadFilter.IsExcludeCommodity = false;
                searchLoadFilter.IsNoWeekendLoads = false;
                searchLoadFilter.IsOnlyWeekendLoads = false;
                searchLoadFilter.DriverId = 0;
                searchLoadFilter.DriverName = null;
                searchLoadFilter.SelectedDriverLocation = null;
                // The distance range always runs from 0 to the fixed distance above, and the
                // rate-per-distance range is fixed at 0 to 0.
                searchLoadFilter.Distance = new Range<decimal?>
                {
                    Min = 0,
                    Max = (decimal)distance
                };
                searchLoadFilter.RatePerDistance = new Range<decimal?>
                {
                    Min = 0,
                    Max = 0
                };
                // A true flag becomes 1 and a false one 0 in both filters; without the key,
                // IsHotDeal keeps whatever default the filter types give it.
                if (QueryParameters.ContainsKey("HOT_DEAL"))
                {
                    var HotDeal = (bool)QueryParameters["HOT_DEAL"];
                    searchLoadFilter.IsHotDeal = HotDeal ? 1 : 0;
                    uiFilter.IsHotDeal = HotDeal ? 1 : 0;
                }

                // The UI filter starts at page 1 with 20 items per page, and all four of its date
                // bounds are null.
                uiFilter.Page = 1;
                uiFilter.PageSize = 20;
                datefilter.PickStartDate = null;
                datefilter.PickEndDate = null;
                datefilter.DeliveryStartDate = null;
                datefilter.DeliveryEndDate = null;
                uiFilter.DateFilter = datefilter;
                // Both deadhead values on the lane filter are fixed at 100.
                laneFilter.LaneOriginDeadHead = 100;
                laneFilter.LaneDestDeadHead = 100;
                uiFilter.LaneFilter = laneFilter;
                uiFilter.OriginSearch = null;
                uiFilter.DestinationSearch = null;
                uiFilter.StatusFilter = null;
                uiFilter.OrderCommodity = null;
                uiFilter.IsExcludeCommodity = false;
                uiFilter.TripLengthMin = 0;
                uiFilter.TripLengthMax = (decimal)distance;
                uiFilter.IsHazmat = false;

                // CarrierContactName joins first and last name with no separator, so "Ana" and
                // "Ruiz" give "AnaRuiz"; without user preferences it is empty. BusinessUnitId is
                // fixed at 1.
                var request = new SavedSearch
                {
                    Name = !string.IsNullOrEmpty(NameOfSaveSearch) ? NameOfSaveSearch : "",
                    UserName = AppConfiguration.User.name,
                    FilterId = currentSelectedSavedSearchFilterID,
                    CarrierContactName = AppConfiguration.UserPreference != null ?
                   AppConfiguration.UserPreference.firstName + AppConfiguration.UserPreference.lastName : string.Empty,
                    BusinessUnitId = 1,
                    PartnerIdentifier = AppConfiguration.CarrierCode,
                    JsonFilter = searchLoadFilter,
                    JsonUIFilter = uiFilter
                };
                // The loading page is hidden after the response arrives, on both the success and
                // the failure path.
                var response = await _brokerageService.UpdateSaveSearch(request);
                DependencyService.Get<ILoadingPageService>().HideLoadingPage();
                // On success the returned FilterId replaces the stored one, so a later delete or
                // save uses the ID the server reports.
                if (response.IsSuccess)
                {
                    currentSelectedSavedSearchFilterID = response.FilterId;
                }
                else
                {
                    await App.Current.MainPage.DisplayAlert(ERROR_TITLE, SERVER_ERROR_MESSAGE, "OK");
                }
            }
            catch (Exception)
            {
                // The catch also hides the loading page, so an exception thrown before it was
                // shown still calls HideLoadingPage.
                DependencyService.Get<ILoadingPageService>().HideLoadingPage();
                await App.Current.MainPage.DisplayAlert(ERROR_TITLE, SERVER_ERROR_MESSAGE, "OK");
            }

        }
    }
}
