/*
 * A Xamarin.Forms page that shows reload search results as a list and as pins on a map. When the
 * view model sends "itemRefreshed" through MessagingCenter, the page rebuilds the map pins from
 * the displayed results, scrolls the list to the top and copies the next/previous visibility flags
 * into the view model. Unsubscribe runs before every Subscribe, so each page instance keeps one
 * registration. The static latitude and longitude fields feed both the view model's user location
 * and the current-location pin.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using FFImageLoading.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Xamarin.Forms.Xaml;
using Briralix.DriverMobile.Common;
using Briralix.DriverMobile.Common.Contracts;
using Briralix.DriverMobile.CustomElements;
using Briralix.DriverMobile.PresentationModels;
using Briralix.DriverMobile.ViewModels;
using Briralix.DriverMobile.Views.CustomPages;
using Briralix.DriverMobile.Views.CustomViewCells;
using Distance = Xamarin.Forms.Maps.Distance;

using  XamarinLocation = Xamarin.Essentials.Location;


namespace Briralix.DriverMobile.Views
{
    [SuppressMessage("ReSharper", "RedundantExtendsListEntry")]
    public partial class AvailableReloadsPage : CustomContentPage
    {     
        /// <summary>
        /// Static, so the value is shared by every instance of this page. A zero value is treated
        /// as "no position known" in OnAppearing and in AddMapPins.
        /// </summary>
        private static double latitude;
        private static double longitude;
        private List<LoadSearchResultPresentationModel> customList;
        /// <summary>
        /// Pickup coordinates of the first result, used as the map centre.
        /// </summary>
        private decimal bestMatchPickupLatitude;
        private decimal bestMatchPickupLongitude;
        private CustomPin currentLocationPin;
        public ApplicationProperties GetApplicationProperties { get; set; } = new ApplicationProperties(() => (IDictionary<string, object>)Application.Current.Properties);
        /// <summary>
        /// Radius in miles, passed to Distance.FromMiles when the map is centred.
        /// </summary>
        private int mapRadius=200;
        public AvailableReloadsPage()
        {
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);
            Unsubscribe();
            Subscribe();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Re-registering on each appearance adds no duplicate handler, because the unsubscribe
            // runs first.
            Unsubscribe(); Subscribe();

            //Offline mode

            offlinebanner.IsVisible = AppConfiguration.OfflineModeEnabled && !App.IsInternetOn();

            // A direct cast of a null BindingContext gives null, so this check skips pages that
            // have no view model yet.
            if ((AvailableReloadsPageViewModel)BindingContext != null)
            {
                // As on the load board, the fixed point stands in only until a position is known.
                ((AvailableReloadsPageViewModel)BindingContext).UserLocation.Latitude = latitude != 0 ? latitude : 45.78;
                ((AvailableReloadsPageViewModel)BindingContext).UserLocation.Longitude = longitude != 0 ? longitude : 4.49;
            }            


        }

        void Unsubscribe()
        {
            MessagingCenter.Unsubscribe<AvailableReloadsPageViewModel>(this, "itemRefreshed");
        }

        void Subscribe()
        {
            MessagingCenter.Subscribe<AvailableReloadsPageViewModel>(this, "itemRefreshed", sender =>
            {
                if ((AvailableReloadsPageViewModel)BindingContext != null)
                {
                    // The pin and scroll updates touch UI elements, so they are posted to the main
                    // thread.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        AddMapPins(((AvailableReloadsPageViewModel)BindingContext).DisplayedSearchResults.ToList());
                        SearchResultsListView.ScrollTo((((AvailableReloadsPageViewModel)BindingContext).DisplayedSearchResults?.FirstOrDefault()), ScrollToPosition.Start, false);
                        // Copies NextVisible and PreviousVisible into IsNext and IsPrevious after
                        // each refresh.
                        var isbuttonnext = ((AvailableReloadsPageViewModel)BindingContext).NextVisible;
                        ((AvailableReloadsPageViewModel)BindingContext).IsNext = isbuttonnext;
                        var isbuttonprevious = ((AvailableReloadsPageViewModel)BindingContext).PreviousVisible;
                        ((AvailableReloadsPageViewModel)BindingContext).IsPrevious = isbuttonprevious;
                    });
                }
            });
        }

        /// <summary>
        /// Builds one pin per distinct pickup postal code, placed at the coordinates of the group's
        /// first load. For example, two loads with code A and one with code B give two pins: A has
        /// IsGrouped true and NumberOfLoads 2, and B has IsGrouped false and NumberOfLoads 1.
        /// </summary>
        private void AddMapPins(List<LoadSearchResultPresentationModel> loadsList)
        {

            customList = loadsList;

            var groupedLoadsList = new List<List<LoadSearchResultPresentationModel>>();

            if(loadsList.Any())
            {                                                                                 
                groupedLoadsList = loadsList.GroupBy(x => x.pickupZipCode).Select(grp => grp.ToList()).ToList();                                 
            }

            // customList and the grouping are already set at this point, even when there is no map
            // to draw on.
            if (MyMap == null)
            {
                return;
            }

            // Replacing both collections clears the pins from the previous refresh before the new
            // ones are added.
            MyMap.CustomPins = new List<CustomPin>();
            MyMap.Pins.Clear();

            //New Pins Mapping

            foreach (var list in groupedLoadsList)
            {
                var customPins = new CustomPin()
                {
                    Pin = new Xamarin.Forms.Maps.Pin()
                    {
                        Type = PinType.Place,
                        Position = new Position(decimal.ToDouble(list.First().pickupLatitude.Value), decimal.ToDouble(list.First().pickupLongitude.Value)),
                        Label = "",
                        Address = "",
                    },
                    Id = "",
                    Url = "",
                    IsGrouped = list.Count() > 1,
                    NumberOfLoads = list.Count(),
                    PostalCode = list.First().pickupZipCode,

                };

                MyMap.CustomPins.Add(customPins);


                // On iOS each pin also goes into the built-in Pins collection; on other platforms
                // it is held only in CustomPins.
                if (Device.RuntimePlatform == Device.iOS)
                {
                    MyMap.Pins.Add(customPins.Pin);
                }
            }

            
            // With an empty list the map is left with no pins, no message is sent, and the visible
            // region stays where it was.
            if (loadsList.Any())
            {
                bestMatchPickupLatitude = loadsList[0].pickupLatitude.Value;
                bestMatchPickupLongitude = loadsList[0].pickupLongitude.Value;

                //Add User Location

                bool checkfromMap = DependencyService.Get<IDeviceSettingsService>().CheckLocationSettings();
                if (checkfromMap)
                {
                    // The location pin needs a non-zero coordinate, ghost mode off, location
                    // enabled and the policy accepted, on top of the device settings check.
                    if((!latitude.Equals(0) || !longitude.Equals(0)) && AppConfiguration.IsGhostModeEnabled == false && AppConfiguration.IsLocationEnabled && AppConfiguration.IsPolicyAccepted)
                    {
                        AddLocationPin();
                    }
                }

                // Sent after the location pin is added, so receivers get that pin in the list as
                // well.
                MessagingCenter.Send(new LoadSearchResultsPageViewModel.PinMessage(), "customPinMessage", MyMap.CustomPins);                   
                // Centres the map on the first result with the mapRadius radius; with the default
                // of 200, that is a 200-mile span.
                MyMap.MoveToRegion(MapSpan.FromCenterAndRadius(new Position(decimal.ToDouble(bestMatchPickupLatitude), decimal.ToDouble(bestMatchPickupLongitude)), Distance.FromMiles(mapRadius)));
            }            
        }

        /// <summary>
        /// Marks the device position with IsCurrentLocation true and NumberOfLoads 0, which sets it
        /// apart from load pins. It also writes the same coordinates into the view model and
        /// creates UserLocation first if it is null.
        /// </summary>
        private void AddLocationPin()
        {
            currentLocationPin = new CustomPin()
            {
                Pin = new Pin()
                {
                    Type = PinType.Place,
                    Position = new Position(latitude, longitude),
                    Label = string.Empty,
                    Address = string.Empty
                },
                Id = string.Empty,
                Url = string.Empty,
                IsGrouped = false,
                NumberOfLoads = 0,
                PostalCode = string.Empty,
                IsCurrentLocation = true
            };

            if ((AvailableReloadsPageViewModel)BindingContext is AvailableReloadsPageViewModel viewModel)
            {
                if (viewModel.UserLocation == null)
                {
                    viewModel.UserLocation = new XamarinLocation();
                }
                viewModel.UserLocation.Latitude = latitude;
                viewModel.UserLocation.Longitude = longitude;
            }
            MyMap.CustomPins.Add(currentLocationPin);
            if (Device.RuntimePlatform == Device.iOS)
            {
                MyMap.Pins.Add(currentLocationPin.Pin);
            }
        }

        /// <summary>
        /// Lets the view model react to the page leaving the screen, then removes the
        /// "StartMapRefresh" flag that MapRefreshStatus sets.
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            if ((AvailableReloadsPageViewModel)BindingContext != null)
            {
                ((AvailableReloadsPageViewModel)BindingContext).OnDisappearing();
            }

            if (Application.Current != null)
            {
                if (Application.Current.Properties.ContainsKey("StartMapRefresh"))
                {
                    Application.Current.Properties.Remove("StartMapRefresh");
                }
            }

        }

        /// <summary>
        /// Returning true stops the platform's default back navigation and leaves going back to the
        /// view model's command.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            if ((AvailableReloadsPageViewModel)BindingContext != null)
            {
                ((AvailableReloadsPageViewModel)BindingContext).OnGoBackCommand();
            }

            return true;
        }        
       
        /// <summary>
        /// Adds the "StartMapRefresh" flag only when it is absent, because Properties.Add throws on
        /// a duplicate key. Any exception is caught and ignored.
        /// </summary>
        private void MapRefreshStatus()
        {
            try
            {
                if (Application.Current != null)
                {
                    if (!Application.Current.Properties.ContainsKey("StartMapRefresh"))
                    {
                        Application.Current.Properties.Add("StartMapRefresh", true);
                    }
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Event handler with an empty body; raising it does nothing.
        /// </summary>
        public void GoBack(object sender, EventArgs e) { }
    }
}
