/*
 * Shows a place handed over before the page appears and derives every shown value from it. With no
 * place, the city line and open text are null and the call button is hidden. Calls go through
 * PlacePhoneCall, and directions open a map web address in an external app.
 */
using System;
using System.Windows.Input;
using Prism.Navigation;
using Xamarin.Essentials;
using Xamarin.Forms;
using Briralix.DriverMobile.PresentationModels;

namespace Briralix.DriverMobile.ViewModels
{
    /// <summary>
    /// One place found by SearchPlacesPage (parameter "Place"): its name, address, opening hours
    /// and what it has; call it, or open directions to it in the map app.
    /// </summary>
    public class PlacesDetailPageViewModel : BindableBase, INavigationAware
    {
        private readonly INavigationService _navigationService;

        public AmenitiesPresentationModel Place { get; private set; }
        /// <summary>
        /// City "Dallas" and state "TX" give "Dallas, TX"; a null part is joined as empty, giving
        /// "Dallas, ".
        /// </summary>
        public string CityState => Place == null ? null : string.Join(", ", Place.city, Place.state);
        public string OpenText => Place?.IsOpen;
        public string ParkingText => Translate("Parking_Text");
        public string RestaurantsText => Translate("Restaurants_Text");
        public string ShowersText => Translate("Showers_Text");
        public string CatScaleText => Translate("Cat_Scale_Text");
        public string CallText => Translate("Call_Text");
        public string DirectionsText => Translate("Directions_Text");
        public bool IsCallVisible => !string.IsNullOrEmpty(Place?.phone);

        public ICommand GoBackCommand { get; }
        public ICommand CallCommand { get; }
        public ICommand DirectionsCommand { get; }

        public PlacesDetailPageViewModel(INavigationService navigationService) : base(navigationService)
        {
            _navigationService = navigationService;
            GoBackCommand = new Command(async () => await _navigationService.GoBackAsync());
            // The phone may be null here; IsCallVisible hides the button in that case.
            CallCommand = new Command(() => PlacePhoneCall(Place?.phone));
            DirectionsCommand = new Command(async () =>
            {
                // Without coordinates nothing opens; the value is appended as it stands as the
                // trip's destination.
                if (!string.IsNullOrEmpty(Place?.locationGeo))
                    await Launcher.OpenAsync(new Uri("https://maps.google.com/maps?daddr=" + Place.locationGeo));
            });
        }

        public async void OpenRequestLoadsPage()
        {
            // A one-shot static flag from settings; it is cleared only after the navigation has
            // been awaited.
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
            if (parameters.ContainsKey("Place"))
            {
                Place = parameters.GetValue<AmenitiesPresentationModel>("Place");
                // An empty name refreshes every binding, since all the derived texts depend on
                // Place.
                RaisePropertyChanged(string.Empty);
            }
        }
    }
}
