/*
 * Keeps the last search result, unfiltered and sorted, in `_found`, and builds the visible Places
 * from it, so the filter page's choices can be applied again without asking the server. A tile tap
 * or the "performDefaultSearch" message runs SearchAsync. SearchAsync reads the last known device
 * location, fetches places of the selected type, gives each one a distance in miles and sorts them
 * nearest first. ShowPlaces then filters that list and flags the first place left as closest. The
 * selected type is the pressed tile's index, which OnAmenityClicked writes and SearchAsync reads.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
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
    /// Places near the device's position, one kind at a time (the amenity tiles: fuel, rest areas,
    /// Walmart, scales), nearest first; the filter page narrows them to parking, restaurants or
    /// fuel, and a place opens its detail page. Rest areas are shown first.
    /// </summary>
    public class SearchPlacesPageViewModel : BindableBase, INavigationAware
    {
        /// <summary>Sent (key "performDefaultSearch") to search again from the device's position.</summary>
        public class SearchPlacesMessage
        {
        }

        private const string SelectedColor = "#333333";
        private const string UnselectedColor = "#FFFFFF";
        /// <summary>
        /// Index of the Rest Areas tile, the second one added, so the default search type and the
        /// tile that starts pressed agree; reordering the tiles would break that pairing.
        /// </summary>
        private const int RestAreaType = 1;

        private readonly INavigationService _navigationService;
        private readonly IBrokerageService _brokerageService;
        /// <summary>
        /// Empty until the first search; ShowPlaces reads it on every filter change.
        /// </summary>
        private List<AmenitiesPresentationModel> _found = new List<AmenitiesPresentationModel>();
        private int _amenitiesType = RestAreaType;

        public string Title => Translate("Search_Places_Text");
        public string FilterText => Translate("Filter_Text");
        public string NoPlacesText => Translate("No_Places_Found_Text");
        public bool IsNoPlacesVisible { get; private set; }

        /// <summary>The filter page's choices: only places with parking, restaurants, fuel.</summary>
        public bool IsParking { get; private set; }
        public bool IsRestaurant { get; private set; }
        public bool IsFuelStation { get; private set; }

        public ObservableCollection<Amenities> Amenities { get; } = new ObservableCollection<Amenities>();
        public ObservableCollection<AmenitiesPresentationModel> Places { get; } = new ObservableCollection<AmenitiesPresentationModel>();

        public ICommand AmenityClickedCommand { get; }
        public ICommand FilterCommand { get; }
        public ICommand PlaceTappedCommand { get; }

        public SearchPlacesPageViewModel(INavigationService navigationService, IBrokerageService brokerageService) : base(navigationService)
        {
            _navigationService = navigationService;
            _brokerageService = brokerageService;
            // The tile's position is the amenity type the server files the place under.
            Amenities.Add(new Amenities(Translate("Fuel_Stations_Text"), UnselectedColor, "resource://Briralix.DriverMobile.Resources.fuel_logo.svg"));
            Amenities.Add(new Amenities(Translate("Rest_Areas_Text"), SelectedColor, "resource://Briralix.DriverMobile.Resources.fuel_logo.svg", "#FFFFFF"));
            Amenities.Add(new Amenities(Translate("Walmart_Text"), UnselectedColor, "resource://Briralix.DriverMobile.Resources.fuel_logo.svg"));
            Amenities.Add(new Amenities(Translate("Cat_Scale_Text"), UnselectedColor, "resource://Briralix.DriverMobile.Resources.fuel_logo.svg"));
            // The colours for this tile were already passed at construction; this only sets its
            // pressed flag.
            Amenities[RestAreaType].IsPressed = true;
            AmenityClickedCommand = new Command<Amenities>(OnAmenityClicked);
            FilterCommand = new Command(async () => await _navigationService.NavigateAsync("SearchPlacesFilterPage", new NavigationParameters
            {
                { "IsParking", IsParking }, { "IsRestaurant", IsRestaurant }, { "IsFuelStation", IsFuelStation }
            }));
            PlaceTappedCommand = new Command<AmenitiesPresentationModel>(async place => await _navigationService.NavigateAsync("PlacesDetailPage", new NavigationParameters { { "Place", place } }));
            // Every message runs a full search with whichever type is currently selected.
            MessagingCenter.Subscribe<SearchPlacesMessage>(this, "performDefaultSearch", async _ => await SearchAsync());
        }

        private async void OnAmenityClicked(Amenities amenity)
        {
            var index = Amenities.IndexOf(amenity);
            // An amenity not found in the list (index -1) leaves the tiles, type and results
            // unchanged.
            if (index < 0)
                return;
            // Tiles are replaced, not changed, so each row shows its new colours.
            for (var i = 0; i < Amenities.Count; i++)
            {
                var old = Amenities[i];
                var pressed = i == index;
                Amenities[i] = new Amenities(old.Description, pressed ? SelectedColor : UnselectedColor, old.AmenityIcon, pressed ? "#FFFFFF" : "#666666") { IsPressed = pressed };
            }
            // For example, tapping the third tile (Walmart) sends type 2 to the server.
            _amenitiesType = index;
            await SearchAsync();
        }

        /// <summary>Asks the server for places of the chosen kind near the device's position.</summary>
        public async System.Threading.Tasks.Task SearchAsync()
        {
            var location = await Geolocation.GetLastKnownLocationAsync();
            // No cached fix gives an empty list, so the no-places text shows instead of an error.
            if (location == null)
            {
                _found = new List<AmenitiesPresentationModel>();
            }
            else
            {
                var position = new UserPosition { Latitude = location.Latitude, Longitude = location.Longitude };
                // With no user, the request is made as a guest.
                var results = await _brokerageService.GetAmenitiesList(position, _amenitiesType, AppConfiguration.User?.isGuest ?? true);
                _found = results.Select(r => new AmenitiesPresentationModel(r)).ToList();
                foreach (var place in _found)
                    place.distance = Miles(location.Latitude, location.Longitude, (double)place.latitude, (double)place.longitude);
                // OrderBy is stable, so places at equal distance keep the server's order.
                _found = _found.OrderBy(p => p.distance).ToList();
            }
            ShowPlaces();
        }

        /// <summary>Great-circle miles between two positions.</summary>
        public static double Miles(double lat1, double lon1, double lat2, double lon2)
        {
            const double earthMiles = 3958.8;
            double rad(double d) => d * Math.PI / 180;
            // Haversine term. For two points one degree of latitude apart on one meridian, a =
            // sin²(0.5°) ≈ 0.0000762.
            var a = Math.Pow(Math.Sin(rad(lat2 - lat1) / 2), 2) + Math.Cos(rad(lat1)) * Math.Cos(rad(lat2)) * Math.Pow(Math.Sin(rad(lon2 - lon1) / 2), 2);
            // Continuing that example, 2 × 3958.8 × asin(0.008727) ≈ 69.1 miles.
            return 2 * earthMiles * Math.Asin(Math.Sqrt(a));
        }

        /// <summary>The places found that pass the filter, the nearest marked closest.</summary>
        public void ShowPlaces()
        {
            Places.Clear();
            foreach (var place in Filter(_found, IsParking, IsRestaurant, IsFuelStation))
            {
                // Filter keeps the sorted order, so the first place added is the nearest one that
                // passes. The flag is also reset on the others because the same model objects are
                // reused across calls.
                place.IsClosest = Places.Count == 0;
                Places.Add(place);
            }
            // The property setter raises no change notification, so it is raised by hand below.
            IsNoPlacesVisible = Places.Count == 0;
            RaisePropertyChanged(nameof(IsNoPlacesVisible));
        }

        /// <summary>Keeps the places that have each thing asked for; nothing asked keeps all.</summary>
        public static IEnumerable<AmenitiesPresentationModel> Filter(IEnumerable<AmenitiesPresentationModel> places, bool parking, bool restaurant, bool fuelStation)
        {
            // For example, parking=true with the other two false keeps only places with
            // HasParking, whatever their restaurants or fuel.
            return places.Where(p => (!parking || p.HasParking) && (!restaurant || p.HasRestaurants) && (!fuelStation || p.HasFuelStation));
        }

        public void OnNavigatedFrom(NavigationParameters parameters)
        {
        }

        public async void OnNavigatedTo(NavigationParameters parameters)
        {
            // Back from the filter page: its choices apply to the places already found.
            if (parameters.ContainsKey("IsParking"))
            {
                IsParking = parameters.GetValue<bool>("IsParking");
                IsRestaurant = parameters.GetValue<bool>("IsRestaurant");
                IsFuelStation = parameters.GetValue<bool>("IsFuelStation");
                ShowPlaces();
                // Returning here skips a new server search, so only the new filter is applied.
                return;
            }
            // Coming back from a place's detail page keeps the list and selection as they were;
            // any other arrival checks GPS tracking and searches again.
            if (parameters.GetNavigationMode() == NavigationMode.Back)
                return;
            CheckGPSTracking();
            await SearchAsync();
        }

        public void OnNavigatingTo(NavigationParameters parameters)
        {
        }
    }
}
