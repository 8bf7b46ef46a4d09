/*
 * Code-behind for a map page that shows planned-trip stops and fuel station pins on two Google
 * Maps controls, map and androidMap, plus a detail card, Map_Pin, for a tapped fuel pin. The
 * constructor gives AddRoutePinsToMap to the view model as its LoadRoute callback and hooks each
 * map's PinClicked event. A pin click finds the station in list by the pin's numeric Tag, stores
 * it in fuelPinSelected, fills the card, recenters the map and shows the card, while the map-click
 * handlers hide it. The direction and share taps read fuelPinSelected, so they act on the last
 * station chosen.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.GoogleMaps;
using Xamarin.Forms.Xaml;
using Briralix.DriverMobile.CustomElements;
using Briralix.DriverMobile.ViewModels;
using Briralix.DriverMobile.Views.CustomPages;

namespace Briralix.DriverMobile.Views
{
    public partial class MapViewPage : CustomContentPage
    {
        #region private variables

        /// <summary>
        /// Fuel station entries looked up by the numeric Tag of their pins; both pin-click handlers
        /// index into it.
        /// </summary>
        private List<CustomFuelStationsPin> list = new List<CustomFuelStationsPin>();
        /// <summary>
        /// The station last picked by a pin click; it starts as an empty instance, and the
        /// direction and share taps read its Pin position and names.
        /// </summary>
        private CustomFuelStationsPin fuelPinSelected = new CustomFuelStationsPin();

        #endregion

        #region overrides

        public MapViewPage()
        {
            this.InitializeComponent();
            // An empty back-button title means pages pushed on top of this one show no text beside
            // their back arrow.
            NavigationPage.SetBackButtonTitle(this, "");

            if (Device.RuntimePlatform == "Android")
                NavigationPage.SetHasBackButton(this, false);
            
            NavigationPage.SetHasNavigationBar(this, false);

            if (this.BindingContext is MapViewPageViewModel mvm)
            {
                // The view model calls LoadRoute to place the route pins; this is only wired if
                // InitializeComponent has already set a MapViewPageViewModel as BindingContext.
                mvm.LoadRoute = this.AddRoutePinsToMap;
            }            

            Position pos = new Position(41.881832, -87.623177);
            pos = new Xamarin.Forms.GoogleMaps.Position(48.864716, 2.349014);

            // The camera opens on the second of the two positions assigned to pos above.
            this.map.InitialCameraUpdate = CameraUpdateFactory.NewPosition(pos);

            // Each map has its own click handler because the Android map offsets the centre and
            // the card differently.
            map.PinClicked += Map_PinClicked;
            androidMap.PinClicked += AndroidMap_PinClicked;
        }

        void OnMap_MapClicked(object sender, MapClickedEventArgs e)
        {
            if (this.BindingContext != null &&
                this.BindingContext.GetType() == typeof(MapViewPageViewModel))
            {
                // Tapping empty map hides the station card; the exact type check means a subclass
                // of the view model would not hide it.
                Map_Pin.IsVisible = false;
            }
        }

        void AndroidMap_MapClicked(object sender, MapClickedEventArgs e)
        {
            if (this.BindingContext != null &&
                this.BindingContext.GetType() == typeof(MapViewPageViewModel))
            {
                Map_Pin.IsVisible = false;
            }
        }

        /// <summary>
        /// Async void, so the view model's LoadRoute call returns at the first await and does not
        /// wait for the pins to be added.
        /// </summary>
        public async void AddRoutePinsToMap()
        {
            try
            {
                if (this.BindingContext is MapViewPageViewModel mapViewModel)
                {
                    var currentLocation = await mapViewModel.LocationService.GetLocationAsync();

                    Pin startPin = new Pin
                    {
                        Type = PinType.Place,
                        Position = new Position(currentLocation.Latitude, currentLocation.Longitude),
                        Address = "Stop 1",
                        Label = "Stop 1",
                        Tag = "PinPuntoA",
                        IsVisible = true,
                    };

                    for (var i = 0; i < mapViewModel.PlanTrip.Stops.Count; i++)
                    {
                        if (double.TryParse(mapViewModel.PlanTrip.Stops[i].Latitude, out double lat) &&
                           double.TryParse(mapViewModel.PlanTrip.Stops[i].Longitude, out double lon))
                        {

                            Xamarin.Forms.GoogleMaps.Pin newStopPin = new Xamarin.Forms.GoogleMaps.Pin
                            {
                                Type = PinType.Place,
                                Position = new Position(Convert.ToDouble(mapViewModel.PlanTrip.Stops[i].Latitude),
                                                        Convert.ToDouble(mapViewModel.PlanTrip.Stops[i].Longitude)),
                                Address = mapViewModel.PlanTrip.Stops[i].Location,
                                Label = mapViewModel.PlanTrip.Stops[i].Location,
                                Tag = "PinPuntoIntermedio",
                            };

                            // The same Pin instance goes onto both maps, with the stop's Location
                            // as both label and address.
                            this.map.Pins.Add(newStopPin);
                            this.androidMap.Pins.Add(newStopPin);                            
                        }
                    }
                }
            }
            catch (Exception ex)
            {

            }
        }

        private void Map_PinClicked(object sender, PinClickedEventArgs e)
        {
            if (BindingContext is MapViewPageViewModel viewModel && e.Pin != null && !e.Pin.Tag.ToString().Equals(string.Empty) && short.TryParse(e.Pin.Tag.ToString(), out _))
            {
                // A fuel pin's Tag holds its index into list; tags that do not convert to an Int16
                // are ignored, and the index must be within list's range. A null Tag fails at the
                // ToString call above.
                fuelPinSelected = list[Convert.ToInt16(e.Pin.Tag)];

                // Location_Name gets FuelLocation and Address1 gets FuelName; the prices are
                // prefixed with a dollar sign and formatted by the current culture's ToString.
                Location_Name.Text = fuelPinSelected.FuelLocation;
                Address1.Text = fuelPinSelected.FuelName;
                My_Price.Text = "$" + fuelPinSelected.FuelCustomerPrice.ToString();
                Pump_Price.Text = "$" + fuelPinSelected.FuelPumpPrice.ToString();
                Savings.Text = "$" + fuelPinSelected.FuelSavings.ToString();
                Updated_day.Text = "Updated " + CalculateLastUpdatedInterval(fuelPinSelected.FuelDate) + " ago";

                // The new centre is the pin shifted by Delta in both latitude and longitude;
                // newLat is reassigned two lines down to add that shift.
                double newLat = fuelPinSelected.Pin.Position.Latitude;
                double newLong = fuelPinSelected.Pin.Position.Longitude + Delta;
                newLat = fuelPinSelected.Pin.Position.Latitude + Delta;

                // Thickness is left, top, right, bottom, so a negative top with a matching bottom
                // lifts the card: 48 units when the fuel card section is visible, 20 otherwise.
                if (viewModel.IsFuelCardSectionVisible)
                {
                    this.Map_Pin.Margin = new Thickness(15, -48, 15, 48);
                }
                else
                {
                    this.Map_Pin.Margin = new Thickness(15, -20, 15, 20);
                }

                // Animates to a 100 metre radius around the shifted centre.
                map.MoveToRegion(MapSpan.FromCenterAndRadius(
                        new Xamarin.Forms.GoogleMaps.Position(newLat, newLong), Xamarin.Forms.GoogleMaps.Distance.FromMeters(100)), true);

                Map_Pin.IsVisible = true;
            }
        }

        private void AndroidMap_PinClicked(object sender, PinClickedEventArgs e)
        {
            if (BindingContext is MapViewPageViewModel viewModel && e.Pin != null && !e.Pin.Tag.ToString().Equals(string.Empty) && short.TryParse(e.Pin.Tag.ToString(), out _))
            {
                // On this map a new pin is made at the tapped position, with the list entry as its
                // Tag. That list entry becomes the selection, and the direction and share taps read
                // its pin's position.
                Pin fixPin = new Pin
                {
                    Type = PinType.Place,
                    Position = new Position(Convert.ToDouble(e.Pin.Position.Latitude),
                                            Convert.ToDouble(e.Pin.Position.Longitude)),
                    Address = "",
                    Label = "",
                    Tag = list[Convert.ToInt16(e.Pin.Tag)],
                };

                fuelPinSelected = (CustomFuelStationsPin)fixPin.Tag;

                // Every field reads the list entry at the same Tag index, so the card matches
                // fuelPinSelected.
                Location_Name.Text = list[Convert.ToInt16(e.Pin.Tag)].FuelLocation;
                Address1.Text = list[Convert.ToInt16(e.Pin.Tag)].FuelName;
                My_Price.Text = "$" + list[Convert.ToInt16(e.Pin.Tag)].FuelCustomerPrice.ToString();
                Pump_Price.Text = "$" + list[Convert.ToInt16(e.Pin.Tag)].FuelPumpPrice.ToString();
                Savings.Text = "$" + list[Convert.ToInt16(e.Pin.Tag)].FuelSavings.ToString();
                Updated_day.Text = "Updated " + CalculateLastUpdatedInterval(list[Convert.ToInt16(e.Pin.Tag)].FuelDate) + " ago";

                // Here the centre moves up by Delta but left by Delta, the opposite longitude
                // shift from the other map.
                double newLat = e.Pin.Position.Latitude + Delta;
                double newLong = e.Pin.Position.Longitude - Delta;

                androidMap.MoveToRegion(MapSpan.FromCenterAndRadius(
                                        new Position(newLat, newLong), Distance.FromMeters(100)), true);
                if (viewModel.IsFuelCardSectionVisible)
                {
                    // This map lifts the card further: 78 units with the fuel card section
                    // visible, 42 otherwise.
                    this.Map_Pin.Margin = new Thickness(15, -78, 15, 78);
                }
                else
                {
                    this.Map_Pin.Margin = new Thickness(15, -42, 15, 42);
                }
                Map_Pin.IsVisible = true;
            }
        }


        #endregion

        /// <summary>
        /// Sends the selected station's coordinates as a "lat,long" string to the view model's
        /// direction command.
        /// </summary>
        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            if (fuelPinSelected is Object)
            {
                // The coordinates are formatted with the invariant culture's decimal separator.
                string latAndlong = fuelPinSelected.Pin.Position.Latitude.ToString(CultureInfo.InvariantCulture) + "," + fuelPinSelected.Pin.Position.Longitude.ToString(CultureInfo.InvariantCulture);
                ((MapViewPageViewModel)BindingContext).OnDirectionCommandClicked(latAndlong);
            }
        }

        private void TapGestureRecognizer_Tapped_2(object sender, EventArgs e)
        {
            if (fuelPinSelected is Object)
            {
                // The same coordinate string as the direction tap, passed to sharing together with
                // the station's name and location.
                string latAndlong = fuelPinSelected.Pin.Position.Latitude.ToString(CultureInfo.InvariantCulture) + "," + fuelPinSelected.Pin.Position.Longitude.ToString(CultureInfo.InvariantCulture);
                ((MapViewPageViewModel)this.BindingContext).ShareLocationDetails(fuelPinSelected.FuelName, fuelPinSelected.FuelLocation, latAndlong);
            }
        }

        /// <summary>
        /// Returns only the largest non-zero unit of time since lastUpdated, truncated: 2 days 5
        /// hours gives "2 days", and 1 hour 40 minutes gives "1 hour".
        /// </summary>
        public string CalculateLastUpdatedInterval(DateTime lastUpdated)
        {
            string lastUpdatedInterval = string.Empty;
            DateTime currentDateTime = DateTime.Now;
            // Subtract ignores DateTime.Kind, so lastUpdated is compared as if it were in the same
            // zone as DateTime.Now.
            TimeSpan timeDifference = currentDateTime.Subtract(lastUpdated);

            // A future lastUpdated gives negative components, so three days ahead yields "-3
            // days", and the plural "s" is added because -3 is not 1.
            if (timeDifference.Days != 0)
            {
                var daysPostfix = $" day{(timeDifference.Days != 1 ? "s" : "")}";
                lastUpdatedInterval = $"{timeDifference.Days}{daysPostfix}";
            }
            else if (timeDifference.Hours != 0)
            {
                var daysPostfix = $" hour{(timeDifference.Hours != 1 ? "s" : "")}";
                lastUpdatedInterval = $"{timeDifference.Hours}{daysPostfix}";
            }
            else if (timeDifference.Minutes != 0)
            {
                var minsPostfix = $" min{(timeDifference.Minutes != 1 ? "s" : "")}";
                lastUpdatedInterval = $"{timeDifference.Minutes}{minsPostfix}";
            }

            // Under one minute no branch runs and the result is empty, so the card reads "Updated
            // ago".
            return lastUpdatedInterval;
        }
    }
}
