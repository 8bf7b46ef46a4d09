/*
 * Holds three filter flags, seeded from navigation parameters as the page opens and changed only
 * through Set. Set also raises change notifications for the three icon properties, since the flags
 * raise none of their own. Search hands the flags back to the previous page, while clear only
 * resets them on this page. OpenRequestLoadsPage consumes the shared
 * SettingsPageViewModel.OpenRequestLoads flag.
 */
using System.Windows.Input;
using Prism.Navigation;
using Xamarin.Forms;

namespace Briralix.DriverMobile.ViewModels
{
    /// <summary>
    /// What the places search looks for: places with restaurants, with parking, fuel stations.
    /// Opened by SearchPlacesPage with its current choices; search returns them to it (keys
    /// "IsParking", "IsRestaurant", "IsFuelStation"), clear unticks all.
    /// </summary>
    public class SearchPlacesFilterPageViewModel : BindableBase, INavigationAware
    {
        private const string CheckedImage = "check_icon.png";
        private const string UncheckedImage = "uncheck_icon.png";

        private readonly INavigationService _navigationService;

        public string SearchPlacesTitleText => Translate("Search_Places_Text");
        public string ClearText => Translate("Clear_Text");
        public string WhatAreYouLookingText => Translate("What_Are_You_Looking_For_Text");
        public string RestaurantsText => Translate("Restaurants_Text");
        public string ParkingText => Translate("Parking_Text");
        public string FuelStationsText => Translate("Fuel_Stations_Text");
        public string SearchText => Translate("Search_Text");

        /// <summary>
        /// Private setters with no notification. After construction, Set is the only code that
        /// writes these.
        /// </summary>
        public bool IsRestaurant { get; private set; }
        public bool IsParking { get; private set; }
        public bool IsFuelStation { get; private set; }

        public string RestaurantImageSource => IsRestaurant ? CheckedImage : UncheckedImage;
        public string ParkingImageSource => IsParking ? CheckedImage : UncheckedImage;
        public string FuelStationsImageSource => IsFuelStation ? CheckedImage : UncheckedImage;

        public ICommand ToggleRestaurantCheckIconCommand { get; }
        public ICommand ToggleParkingCheckIconCommand { get; }
        public ICommand ToggleFuelStationsCheckIconCommand { get; }
        public ICommand ClearButtonClicked { get; }
        public ICommand SearchPlacesButtonClicked { get; }

        public SearchPlacesFilterPageViewModel(INavigationService navigationService) : base(navigationService)
        {
            _navigationService = navigationService;
            // Each toggle flips one flag and passes the other two at their current values. For
            // example, with restaurant true and parking false, the parking toggle gives Set(true,
            // true, fuel).
            ToggleRestaurantCheckIconCommand = new Command(() => Set(!IsRestaurant, IsParking, IsFuelStation));
            ToggleParkingCheckIconCommand = new Command(() => Set(IsRestaurant, !IsParking, IsFuelStation));
            ToggleFuelStationsCheckIconCommand = new Command(() => Set(IsRestaurant, IsParking, !IsFuelStation));
            // Clearing sends nothing back. The previous page learns of the change only when Search
            // is pressed.
            ClearButtonClicked = new Command(() => Set(false, false, false));
            SearchPlacesButtonClicked = new Command(async () => await _navigationService.GoBackAsync(new NavigationParameters
            {
                { "IsParking", IsParking }, { "IsRestaurant", IsRestaurant }, { "IsFuelStation", IsFuelStation }
            }));
        }

        /// <summary>
        /// Notifications are raised after all three flags are assigned, so every icon is re-read
        /// against the new state.
        /// </summary>
        private void Set(bool restaurant, bool parking, bool fuelStation)
        {
            IsRestaurant = restaurant;
            IsParking = parking;
            IsFuelStation = fuelStation;
            RaisePropertyChanged(nameof(RestaurantImageSource));
            RaisePropertyChanged(nameof(ParkingImageSource));
            RaisePropertyChanged(nameof(FuelStationsImageSource));
        }

        public async void OpenRequestLoadsPage()
        {
            // The flag is cleared only after the navigation's await completes, so it stays set
            // while the navigation is in progress.
            if (SettingsPageViewModel.OpenRequestLoads)
            {
                await _navigationService.NavigateAsync("RequestLoadsLandingPage");
                SettingsPageViewModel.OpenRequestLoads = false;
            }
        }

        public void OnNavigatedFrom(NavigationParameters parameters)
        {
        }

        public void OnNavigatedTo(NavigationParameters parameters)
        {
        }

        public void OnNavigatingTo(NavigationParameters parameters)
        {
            // Seeded in OnNavigatingTo, before the page appears, so the icons show the caller's
            // choices on first display.
            Set(parameters.GetValue<bool>("IsRestaurant"), parameters.GetValue<bool>("IsParking"), parameters.GetValue<bool>("IsFuelStation"));
            CheckGPSTracking();
        }
    }
}
