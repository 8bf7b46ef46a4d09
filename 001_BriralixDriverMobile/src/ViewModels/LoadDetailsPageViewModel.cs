/*
 * Shows one load of the load board from the "LOAD_SEARCH_RESULTS" parameter. The Load setter
 * refreshes every binding, and each display property is derived from Load on demand, with null or
 * empty results while no load is set. The stops command converts the stops for MultiStopPage, the
 * map command passes the same load to LoadDetailsMapPage, and back returns "BACK_BUTTON" and any
 * saved search name that was received.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Newtonsoft.Json;
using Prism.Navigation;
using Xamarin.Forms;
using Briralix.DriverMobile.Common;
using Briralix.DriverMobile.Common.Helpers;
using Briralix.DriverMobile.Services.Dto;

namespace Briralix.DriverMobile.ViewModels
{
    /// <summary>
    /// One load of the load board ("LOAD_SEARCH_RESULTS", from a load card, my offers or the
    /// round-trip summary): its lane, windows, equipment, weight, price, stops and requirements.
    /// The stops open MultiStopPage, the map LoadDetailsMapPage; back returns to the list with
    /// BACK_BUTTON so it keeps its results.
    /// </summary>
    public class LoadDetailsPageViewModel : BindableBase, INavigationAware
    {
        /// <summary>A requirement row of the page (a bullet and its text).</summary>
        public class LoadRequirement
        {
            public string DisplayText { get; set; }
        }

        private readonly INavigationService _navigationService;
        private LoadSearchResult _load;
        private string _saveSearchName;

        public ICommand GoBackCommand { get; }
        public ICommand ViewStopsCommand { get; }
        public ICommand ViewMapCommand { get; }

        public LoadSearchResult Load
        {
            get { return _load; }
            private set
            {
                SetProperty(ref _load, value);
                // The display properties have no change notices of their own, so an empty property
                // name refreshes them all whenever the load changes.
                OnPropertyChanged(string.Empty);
            }
        }

        public string DisplayNumber => Load?.displayNumber;
        public string Origin => Load == null ? null : $"{Load.pickupCity}, {Load.pickupState}";
        public string Destination => Load == null ? null : $"{Load.deliveryCity}, {Load.deliveryState}";
        public string PickupWindow => CommonUtilities.SetPickupDateTime(Load?.pickupWindowStart, Load?.pickupWindowEnd);
        public string DeliveryWindow => CommonUtilities.SetPickupDateTime(Load?.deliveryWindowStart, Load?.deliveryWindowEnd);
        public string Equipment => Load?.equipmentCategoryDescription;
        /// <summary>
        /// The weight is rounded to a whole number; Trim removes the trailing space when no unit is
        /// given. For example, 42000.4 with "lbs" gives "42000 lbs".
        /// </summary>
        public string Weight => Load?.weight == null ? string.Empty : $"{Load.weight:0} {Load.weightMeasurementUnitTypeName}".Trim();
        public string Distance => Load?.distance;
        /// <summary>
        /// The price has two decimals and the app's currency code, for example 1250.5 gives
        /// "1250.50 USD"; a missing price gives an empty string.
        /// </summary>
        public string Price => Load?.priceTransactionAmount == null ? string.Empty : $"{Load.priceTransactionAmount:0.00} {App.CurrencyCode}".Trim();
        public string RatePerMile => Load?.ratePerMile;
        public string Commodity => Load?.commodityDescription;
        public string StopsText => $"{Load?.numberOfStops} {Translate("sTOPSsTOPS1307")}";

        /// <summary>Stops between the pickup and the delivery, which MultiStopPage lists.</summary>
        public bool IsMultiStop => Load?.stops != null && Load.stops.Length > 2;

        /// <summary>
        /// Rebuilt on every read, including through HasRequirements.
        /// </summary>
        public List<LoadRequirement> Requirements => RequirementsOf(Load);

        /// <summary>A load's requirements, its order's and its stops' requirement categories.</summary>
        public static List<LoadRequirement> RequirementsOf(LoadSearchResult load) => (load?.requirement ?? new List<string>())
            .Concat((load?.orderRequirements ?? new List<OrderRequirements>()).Select(r => r.requirementCategoryName))
            .Concat((load?.stopRequirements ?? new List<StopRequirements>()).Select(r => r.requirementCategoryName))
            .Where(r => !string.IsNullOrEmpty(r)).Distinct()
            .Select(r => new LoadRequirement { DisplayText = r }).ToList();

        public bool HasRequirements => Requirements.Count > 0;

        /// <summary>A guest sees the "drive for us" invitation.</summary>
        public bool IsGuest => AppConfiguration.User?.isGuest ?? true;

        public LoadDetailsPageViewModel(INavigationService navigationService) : base(navigationService)
        {
            _navigationService = navigationService;
            // The stops command does nothing unless the load has more than two stops.
            GoBackCommand = new Command(OnGoBackCommand);
            ViewStopsCommand = new Command(async () => await OnViewStops());
            ViewMapCommand = new Command(async () => await _navigationService.NavigateAsync("LoadDetailsMapPage", new NavigationParameters { { "LOAD_SEARCH_RESULTS", Load } }));
        }

        private async Task OnViewStops()
        {
            if (IsMultiStop)
            {
                // MultiStopPage lists the stops as the bid details give them (Services.Models.LoadStop).
                var stops = JsonConvert.DeserializeObject<List<Services.Models.LoadStop>>(JsonConvert.SerializeObject(Load.stops));
                // The converted list is passed under "stopRequirements", the key MultiStopPage
                // receives.
                await _navigationService.NavigateAsync("MultiStopPage", new NavigationParameters { { "stopRequirements", stops } });
            }
        }

        public async void OnGoBackCommand()
        {
            var parameters = new NavigationParameters { { "BACK_BUTTON", true } };
            // A saved search name received on arrival is handed back, so the list can return to
            // that search.
            if (!string.IsNullOrEmpty(_saveSearchName))
            {
                parameters.Add("savesearchname", _saveSearchName);
            }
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
            // The GPS check runs only for signed-in drivers; with no user the page counts as a
            // guest.
            if (!IsGuest)
            {
                CheckGPSTracking();
            }
            // Each key is read on its own, so a return that has neither keeps the current load and
            // search name.
            if (parameters.ContainsKey("savesearchname"))
            {
                _saveSearchName = parameters.GetValue<string>("savesearchname");
            }
            if (parameters.ContainsKey("LOAD_SEARCH_RESULTS"))
            {
                Load = parameters.GetValue<LoadSearchResult>("LOAD_SEARCH_RESULTS");
            }
        }
    }
}
