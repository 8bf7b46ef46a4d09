using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Prism.Navigation;
using Xamarin.Essentials;
using Xamarin.Forms;
using Briralix.DriverMobile.Common;
using Briralix.DriverMobile.Common.Helpers;
using Briralix.DriverMobile.PresentationModels;
using Briralix.DriverMobile.Services.Contracts;

namespace Briralix.DriverMobile.ViewModels
{
    /// <summary>
    /// Fuel stations near the device's position, nearest first, with their pump price and, for
    /// fuel card members, their price and savings. The search bar narrows them by name or place,
    /// the filter page (key "IsTAFilterApplied") to TA / Petro stations; a station opens its
    /// detail page.
    /// </summary>
    public class FuelStationsPageViewModel : BindableBase, INavigationAware
    {
        private readonly INavigationService _navigationService;
        private readonly IBrokerageService _brokerageService;
        private List<AmenitiesPresentationModel> _stations = new List<AmenitiesPresentationModel>();
        private string _searchText;
        private bool _isTAFilterApplied;

        public ObservableCollection<AmenitiesPresentationModel> SearchItems { get; } = new ObservableCollection<AmenitiesPresentationModel>();
        public bool IsFuelProgramEnrolled => AppConfiguration.IsFuelProgramEnrolled;

        public bool IsTAFilterApplied
        {
            get => _isTAFilterApplied;
            set
            {
                _isTAFilterApplied = value;
                RaisePropertyChanged(nameof(IsTAFilterApplied));
            }
        }

        /// <summary>Run by the TA / Petro switch after it flipped IsTAFilterApplied.</summary>
        public ICommand TAFilterCommand { get; }

        public FuelStationsPageViewModel(INavigationService navigationService, IBrokerageService brokerageService) : base(navigationService)
        {
            _navigationService = navigationService;
            _brokerageService = brokerageService;
            TAFilterCommand = new Command(ShowStations);
        }

        /// <summary>A TA or Petro station, by the brand its name carries.</summary>
        public static bool IsTAStation(AmenitiesPresentationModel station)
        {
            var name = station.name ?? string.Empty;
            return name.StartsWith("TA ", StringComparison.OrdinalIgnoreCase) || name.IndexOf("Petro", StringComparison.OrdinalIgnoreCase) >= 0;
        }

        /// <summary>The stations that pass the TA / Petro filter and contain the search text in their name, place or city.</summary>
        public static IEnumerable<AmenitiesPresentationModel> Filter(IEnumerable<AmenitiesPresentationModel> stations, bool taOnly, string searchText)
        {
            bool Has(string value) => value != null && value.IndexOf(searchText, StringComparison.OrdinalIgnoreCase) >= 0;
            return stations.Where(s => (!taOnly || IsTAStation(s))
                && (string.IsNullOrWhiteSpace(searchText) || Has(s.name) || Has(s.location) || Has(s.city) || Has(s.state)));
        }

        /// <summary>Asks the server for the stations near the device's position; none without a position.</summary>
        public async Task LoadStationsAsync()
        {
            var location = await Geolocation.GetLastKnownLocationAsync();
            _stations = new List<AmenitiesPresentationModel>();
            if (location != null)
            {
                var found = await _brokerageService.GetFuelStationList(new FuelStationPositions { Latitude = location.Latitude, Longitude = location.Longitude });
                _stations = found.Select(s => new AmenitiesPresentationModel(s)).ToList();
                foreach (var station in _stations)
                    station.distance = SearchPlacesPageViewModel.Miles(location.Latitude, location.Longitude, (double)station.latitude, (double)station.longitude);
                _stations = _stations.OrderBy(s => s.distance).ToList();
            }
            ShowStations();
        }

        public void Search(string text)
        {
            _searchText = text;
            ShowStations();
        }

        private void ShowStations()
        {
            SearchItems.Clear();
            foreach (var station in Filter(_stations, IsTAFilterApplied, _searchText))
            {
                station.IsClosest = SearchItems.Count == 0;
                SearchItems.Add(station);
            }
        }

        public async void OpenFilter()
        {
            await _navigationService.NavigateAsync("FuelStationsFilterPage", new NavigationParameters { { "IsTAFilterApplied", IsTAFilterApplied } });
        }

        public async void OpenFuelCardProgram()
        {
            await _navigationService.NavigateAsync("FuelCardProgram", new NavigationParameters { { "URL", "https://connect.example/fuel-card-program/" } });
        }

        /// <summary>Opens the station's detail page with the keys it reads.</summary>
        public async void OpenStation(AmenitiesPresentationModel station)
        {
            await _navigationService.NavigateAsync("FuelStationsDetailPage", new NavigationParameters
            {
                { "FuelLocation", station.location },
                { "FuelName", station.name },
                { "FuelCity", station.city },
                { "FuelState", station.state },
                { "FuelPumpPrice", station.pumpPrice ?? 0 },
                { "FuelCustomerPrice", station.customerPrice ?? 0 },
                { "FuelSavings", station.savings ?? 0 },
                { "FuelDate", station.date },
                { "FUEL_LOCATION_GEO", station.locationGeo },
                { "phoneNumber", station.phone ?? string.Empty }
            });
        }

        public void OnNavigatedFrom(NavigationParameters parameters)
        {
        }

        public async void OnNavigatedTo(NavigationParameters parameters)
        {
            // Back from the filter page with its choice: the stations already found are filtered again.
            if (parameters.TryGetValue<bool>("IsTAFilterApplied", out var taOnly))
            {
                IsTAFilterApplied = taOnly;
                ShowStations();
                return;
            }
            if (parameters.GetNavigationMode() == NavigationMode.Back)
                return;
            CheckGPSTracking();
            await LoadStationsAsync();
        }

        public void OnNavigatingTo(NavigationParameters parameters)
        {
        }
    }
}
