/*
 * Displays one fuel station on a map. When the view model publishes a "MAP_SPAN_LOCATION" message
 * with a position, the page reads the pump flag from its binding context, replaces the map's pins
 * with a single pin at that position, broadcasts the pin list, and then moves the map to centre on
 * that point. Each time the page appears, it asks its view model to open the request loads page.
 */
using Briralix.DriverMobile.CustomElements;
using Briralix.DriverMobile.Services.Contracts;
using Briralix.DriverMobile.ViewModels;
using Briralix.DriverMobile.Views.CustomPages;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Xamarin.Forms.Xaml;

namespace Briralix.DriverMobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FuelStationsDetailPage : CustomContentPage
    {
        /// <summary>
        /// Radius in miles of the region shown around the pin; 50 means the visible area spans
        /// roughly 100 miles across.
        /// </summary>
        private int mapRadius = 50;
        /// <summary>
        /// Holds the last flag read from the view model and keeps that value when the binding
        /// context is missing or of another type.
        /// </summary>
        private bool isTAFuelPump ;
        public FuelStationsDetailPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            // Removes any earlier subscription this page holds under the same message name, so the
            // handler below is registered only once for this instance.
            MessagingCenter.Unsubscribe<FuelStationsDetailPageViewModel, Common.Helpers.UserPosition>(this, "MAP_SPAN_LOCATION");
            MessagingCenter.Subscribe<FuelStationsDetailPageViewModel, Common.Helpers.UserPosition>(this, "MAP_SPAN_LOCATION", (sender, spanLocation) =>
            {
                // The exact type comparison means a subclass of the view model will not match, so
                // the flag is left unchanged.
                if (BindingContext != null && typeof(FuelStationsDetailPageViewModel) == BindingContext.GetType())
                {                   
                    isTAFuelPump = (BindingContext as FuelStationsDetailPageViewModel).IsTAFuelPump;
                }
             AddMapPin(spanLocation.Latitude, spanLocation.Longitude, isTAFuelPump);
             SpanToLocation(spanLocation.Latitude, spanLocation.Longitude);
            });
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            if (BindingContext != null && typeof(FuelStationsDetailPageViewModel) == BindingContext.GetType())
            {              
                (BindingContext as FuelStationsDetailPageViewModel).OpenRequestLoadsPage();
            }
            
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }
        private void FuelStationDetailMap_MapClicked(object sender, MapClickedEventArgs e)
        {
        }
        private void AddMapPin(double latitude, double longitude, bool isTAFuelPump)
        {
            try
            {
                if (FuelStationDetailMap == null)
                {
                    return;
                }

                // A new list replaces the old one and the native pins are cleared, so the map only
                // ever holds the latest single pin.
                FuelStationDetailMap.CustomFuelPins = new List<CustomFuelPin>();
                FuelStationDetailMap.Pins.Clear();
                var customFuelPin = new CustomFuelPin
                {
                    Pin = new Pin
                    {
                        Type = PinType.Place,
                        Position = new Position(latitude, longitude),
                        Label = "",
                        Address = ""
                    },
                    Id = "",
                    Url = "",
                    IsTAFuelPump = isTAFuelPump
                };
                FuelStationDetailMap.CustomFuelPins.Add(customFuelPin);
                // Native pins are added only on iOS; elsewhere the pin exists only in the custom
                // list sent in the message below.
                if (Device.RuntimePlatform == Device.iOS)
                {
                    FuelStationDetailMap.Pins.Add(customFuelPin.Pin);
                }
                MessagingCenter.Send(new FuelStationsDetailPageViewModel.FuelPinMessage(), "fuelpinMessage", FuelStationDetailMap.CustomFuelPins);

            }
            catch (System.Exception ex) {
                // Failures are logged through the brokerage service instead of being rethrown, so
                // the subscription handler continues on to move the map.
                DependencyService.Get<IBrokerageService>().SendLogs("Exception in Fuel Station Details Page " + ex.Message + ": " + ex.StackTrace);
            }
        }
        private void SpanToLocation(double spanToLatitude, double spanToLongitude)
        {
            FuelStationDetailMap.MoveToRegion(
                MapSpan.FromCenterAndRadius(
                    new Position(spanToLatitude, spanToLongitude),
                    Distance.FromMiles(mapRadius)
                    )
                );
        }
    }
}
