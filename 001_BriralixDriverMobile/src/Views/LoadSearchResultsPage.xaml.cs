/*
 * Shows load search results as map pins and a list, and handles back navigation for signed-in and
 * guest users. Messages from the view model drive the map: pinMessage supplies the loads,
 * radiusMessage the zoom radius, and the location messages store the device position in static
 * fields shared by every instance of the page. AddMapPins caches the loads, collapses them into
 * one pin per pickup ZIP code and, when a position and the needed settings exist, adds a
 * current-location pin before centring on the first load. A StartMapRefresh application property
 * is added in the constructor and OnAppearing and removed in OnDisappearing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Briralix.DriverMobile.APIAIVoiceAssistant;
using Briralix.DriverMobile.Common;
using Briralix.DriverMobile.Common.Contracts;
using Briralix.DriverMobile.Common.Helpers;
using Briralix.DriverMobile.Common.Models;
using Briralix.DriverMobile.CustomElements;
using Briralix.DriverMobile.PresentationModels;
using Briralix.DriverMobile.Services;
using Briralix.DriverMobile.Services.Contracts;
using Briralix.DriverMobile.Services.Dto;
using static Briralix.DriverMobile.Services.Implementation.GPSTrackingService;
using Briralix.DriverMobile.Utilities;
using Briralix.DriverMobile.ViewModels;
using Briralix.DriverMobile.Views.ControlTemplates;
using Briralix.DriverMobile.Views.CustomPages;
using static Briralix.DriverMobile.ViewModels.LoadSearchResultsPageViewModel;

using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Point = Xamarin.Forms.Point;
using Position = Xamarin.Forms.Maps.Position;
using System.Collections.Concurrent;
using static Briralix.DriverMobile.Utilities.GeofencingHelper;

using System.Drawing;
using Location = Xamarin.Essentials.Location;

namespace Briralix.DriverMobile.Views
{
    /// <summary>
    ///     The Load Search Results page.
    /// </summary>
    public partial class LoadSearchResultsPage
        : CustomPages.CustomContentPage
    {

        /// <summary>
        ///     The latitude.
        /// </summary>
        private static double latitude;

        /// <summary>
        ///     The longitude.
        /// </summary>
        private static double longitude;

        /// <summary>
        ///     The custom list.
        /// </summary>
        private List<LoadSearchResultPresentationModel> customList;

        /// <summary>
        ///     The best match pickup latitude.
        /// </summary>
        private decimal bestMatchPickupLatitude;

        /// <summary>
        ///     The best match pickup longitude.
        /// </summary>
        private decimal bestMatchPickupLongitude;

        /// <summary>
        ///     The current location pin.
        /// </summary>
        private CustomPin currentLocationPin;

        /// <summary>
        /// Takes a delegate rather than the dictionary, so Application.Current is read only when
        /// the delegate is invoked, not when the page is built.
        /// </summary>
        public ApplicationProperties GetApplicationProperties { get; set; } = new ApplicationProperties(() => Application.Current.Properties);

        /// <summary>
        /// Zoom radius in miles used by AddMapPins; only a positive radiusMessage replaces this
        /// default of 200.
        /// </summary>
        private int mapRadius = 200;

        /// <summary>
        /// Reset to false each time the page appears.
        /// </summary>
        private bool IsDriveForUsTapped;


        /// <summary>
        ///     Constructor for <see cref="LoadSearchResultsPage" />
        /// </summary>
        public LoadSearchResultsPage()
        {
            // Runs before InitializeComponent; MapRefreshStatus only adds the StartMapRefresh
            // property when it is absent, so calling it again from OnAppearing leaves a single
            // entry.
            this.MapRefreshStatus();

            NavigationPage.SetBackButtonTitle(this, "");
            // Android hides the navigation back button; back presses there reach
            // OnBackButtonPressed instead.
            if (Device.RuntimePlatform == "Android")
            {
                NavigationPage.SetHasBackButton(this, false);
            }
          
            // Removing the five subscriptions before adding them again keeps one handler per
            // message, since Subscribe also runs from OnAppearing and MessagingCenter keeps a
            // second registration from the same subscriber.
            Unsubscribe();
            Subscribe();


            this.InitializeComponent();

            // The recent searches' rows (RecentSearchRowTemplate): a row searches again, its pencil edits the search.
            var recentSearchLoader = new RecentSearchRowTemplate();
            var recentSearchTemplate = new DataTemplate(recentSearchLoader.LoadDataTemplate);
            // The template, the list it fills and this page are handed to the loader together, so
            // the row template can reach the list and the page.
            recentSearchLoader.parentValues = new object[] { recentSearchTemplate, this.RecentSearchList, this };
            this.RecentSearchList.ItemTemplate = recentSearchTemplate;

            if (this.EnableBackButtonOverride)
            {
                // Unlike OnBackButtonPressed, this action does not check IsGuestMode: any
                // signed-out user with a view model gets the timer flags cleared and then either
                // leaves the cluster view or closes the modal.
                this.CustomBackButtonAction = () =>
                {
                    var vm = (LoadSearchResultsPageViewModel)this.BindingContext;

                    if (App.IsUserLoggedIn)
                    {
                        vm?.ReturnToMapView();
                    }
                    else if (vm != null)
                    {
                        // StopTimerRE and StopTimer are static, so clearing them affects every
                        // LoadSearchResultsPageViewModel, not just this page's.
                        LoadSearchResultsPageViewModel.StopTimerRE = false;
                        LoadSearchResultsPageViewModel.StopTimer = false;
                        if (vm.IsClusterView)
                        {
                            vm.ReturnToMapView();
                        }
                        else
                        {
                            // The page is closed by popping the modal stack of the application's
                            // main page, not this page's own navigation.
                            Application.Current.MainPage.Navigation.PopModalAsync();
                        }
                    }
                };
            }

            // The bar is hidden; the page supplies its own back control through GoBack.
            NavigationPage.SetHasNavigationBar(this, false);

            // Runs after InitializeComponent so that MyMap exists; if no BindingContext is set by
            // then, the view model does not get the map here, and the map call in OnAppearing
            // depends on it.
            if ((LoadSearchResultsPageViewModel)this.BindingContext != null)
            {
                ((LoadSearchResultsPageViewModel)this.BindingContext).customMap = this.MyMap;
            }
        }

        /// <summary>
        ///     The on appearing.
        /// </summary>
        protected override void OnAppearing()
        {
         

            base.OnAppearing();

            var service = DependencyService.Get<IBrokerageService>();
            // Logs a "View" event for the Available Loads screen on each appearance.
            AnalyticsHelper.KeystoneSessionEvent(service, $"Available Loads", null, "View");

            // Subscriptions are rebuilt here because a page shown again after being hidden reuses
            // this instance and does not run the constructor.
            this.Unsubscribe();
            this.Subscribe();
            this.MapRefreshStatus();

            this.IsDriveForUsTapped = false;

            // The offline banner shows only when offline mode is configured and there is no
            // internet connection.
            this.offlinebanner.IsVisible = AppConfiguration.OfflineModeEnabled && !App.IsInternetOn();

           
            var vm = (LoadSearchResultsPageViewModel)this.BindingContext;
            if (vm != null)
            {
                // The map is centred on fixed coordinates with a 1000-mile radius. A later
                // pinMessage moves it to the first load's pickup at mapRadius. The deadhead is
                // measured from the device's last position, once one has been handed on.
                vm.UserLocation.Latitude = latitude != 0 ? latitude : 45.78;
                // The static fields are 0 until a position message arrives, so 0 stands for
                // unknown; a value of 0 also selects the fallback coordinate.
                vm.UserLocation.Longitude = longitude != 0 ? longitude : 4.49;
                var newCenter = new Position(45.78, 4.49);
                vm.customMap.MoveToRegion(MapSpan.FromCenterAndRadius(newCenter, Distance.FromMiles(1000)));
            }


            // Subscribed on every appearance and removed in OnDisappearing, as is ScrollToTop
            // below.
            MessagingCenter.Subscribe<NavigationMessage, string>(this, "inAppReview", (sender, args) =>
            {

            });

            MessagingCenter.Subscribe<string>(this, "ScrollToTop", sender =>
            {
                // The scroll is posted to the main thread because the message can be sent from any
                // thread.
                Device.BeginInvokeOnMainThread(() => {

                    CustomEventArgs customEventArgs = 
                         new CustomEventArgs
                         {
                             IsAnimated = false
                         };

                    // The exact-type check means a subclass of the view model does not scroll.
                    if (this.BindingContext != null && this.BindingContext.GetType() == typeof(LoadSearchResultsPageViewModel))
                    {
                        // With no results there is nothing to scroll to, so the call is skipped.
                        if (((LoadSearchResultsPageViewModel)this.BindingContext).DisplayedSearchResults.Count > 0)
                        {
                            // Scrolls the result list, animated, so that the first displayed
                            // result sits at the top.
                            this.RoundTripList.ScrollTo(((LoadSearchResultsPageViewModel)this.BindingContext).DisplayedSearchResults.First(), ScrollToPosition.Start, true);
                        }

                    }
                });
            });

            // The scroll handler is attached only on iOS and only here, so other platforms never
            // drive the GPS banner from scrolling.
            if (Device.RuntimePlatform == "iOS")
                RoundTripList.Scrolled += RoundTripList_Scrolled;
        }

        /// <summary>
        /// Keeps the GPS banner visible near the top of the list and hides it once the list has
        /// scrolled a few points.
        /// </summary>
        private void RoundTripList_Scrolled(object sender, ScrolledEventArgs e)
        {
            // Setting GPS banner as visible
            this.gpsbanner.IsVisible = true;

            // Between the two thresholds the banner stays visible because of the assignment above:
            // ScrollY 2 leaves it shown, ScrollY 5 hides it, and ScrollY 0.5 shows it again.
            if (Device.RuntimePlatform == "iOS")
            {
                if (e.ScrollY < 1)
                    this.gpsbanner.IsVisible = true;

                if (e.ScrollY > 3)
                    this.gpsbanner.IsVisible = false;
            }
        }

        /// <summary>
        /// Always returns true, so the system back action never runs and this page decides what
        /// back does.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            var vm = (LoadSearchResultsPageViewModel)this.BindingContext;
            if (App.IsUserLoggedIn)
            {
                vm?.ReturnToMapView();
            }
            else if (vm != null)
            {            
                // Signed-out users outside guest mode get no action, but the press is still
                // consumed.
                if (vm.IsGuestMode)
                {
                    // Clears the static timer flags before leaving the cluster view or closing the
                    // modal.
                    LoadSearchResultsPageViewModel.StopTimer = false;
                    LoadSearchResultsPageViewModel.StopTimerRE = false;
                    if (vm.IsClusterView)
                    {
                        vm.ReturnToMapView();
                    }
                    else
                    {
                        Application.Current.MainPage.Navigation.PopModalAsync();
                    }
                }               
            }
            // Prevent the default back button behaviour
            return true;
        }

        /// <summary>
        ///     The unsubscribe.
        /// </summary>
        private void Unsubscribe()
        {
            // Each call must match its Subscribe counterpart's sender and argument types, or the
            // registration is not removed.
            MessagingCenter.Unsubscribe<LoadSearchResultsPageViewModel>(this, "itemRefreshed");
            MessagingCenter.Unsubscribe<LoadSearchResultsPageViewModel, UserPosition>(this, "SEND_CURRENT_LOCATION");
            MessagingCenter.Unsubscribe<TrackingCurrentLocation, UserPosition>(this, "GPS_TRACKING");
            MessagingCenter.Unsubscribe<LoadSearchResultsPageViewModel, List<LoadSearchResultPresentationModel>>(this, "pinMessage");
            MessagingCenter.Unsubscribe<LoadSearchResultsPageViewModel, int>(this, "radiusMessage");
        }

        /// <summary>
        ///     The subscribe.
        /// </summary>
        private void Subscribe()
        {
            // Receives the full load list; a non-empty list redraws pins, an empty one clears
            // them.
            MessagingCenter.Subscribe<LoadSearchResultsPageViewModel, List<LoadSearchResultPresentationModel>>(
                this,
                "pinMessage",
                (sender, arg) =>
                {
                    // An empty list clears the pins and the cached customList.
                    if (arg.Any())
                    {
                        this.AddMapPins(arg);
                    }
                    else
                    {
                        // Caches the empty list so a later GPS_TRACKING redraw shows no load pins.
                        this.customList = arg;
                        if (this.MyMap != null)
                        {
                            // CustomPins gets a fresh list rather than null, so later additions to
                            // it do not fail.
                            this.MyMap.CustomPins = new List<CustomPin>();
                            this.MyMap.Pins.Clear();
                        }

                    }
                });
            // Non-positive radii are ignored and the previous value stays; a radius of 50 only
            // takes effect when AddMapPins next runs.
            MessagingCenter.Subscribe<LoadSearchResultsPageViewModel, int>(
                this,
                "radiusMessage",
                (sender, arg) =>
                {
                    if (arg > 0)
                    {
                        this.mapRadius = arg;
                    }
                });

            // Pin changes are posted to the main thread; nothing is done while the page has no
            // view model.
            MessagingCenter.Subscribe<LoadSearchResultsPageViewModel>(
                this,
                "itemRefreshed",
                sender =>
                {
                    if ((LoadSearchResultsPageViewModel)this.BindingContext != null)
                    {
                        Device.BeginInvokeOnMainThread(changePin);
                    }
                });


            // Stores the reported position in the static fields without redrawing; it is used at
            // the next appearance or pin redraw.
            MessagingCenter.Subscribe<LoadSearchResultsPageViewModel, UserPosition>(
                this,
                "SEND_CURRENT_LOCATION",
                (sender, currentLocation) =>
                {
                    if (currentLocation != null)
                    {
                        latitude = currentLocation.Latitude;
                        longitude = currentLocation.Longitude;
                    }
                });

            // A tracking update stores the position and rebuilds every pin from the cached
            // customList, so the current-location pin moves with the device.
            MessagingCenter.Subscribe<TrackingCurrentLocation, UserPosition>(
                this,
                "GPS_TRACKING",
                (sender, userPosition) =>
                {
                    if (userPosition != null)
                    {
                        latitude = userPosition.Latitude;
                        longitude = userPosition.Longitude;

                        Device.BeginInvokeOnMainThread(() =>
                        {
                            this.MyMap.Pins.Clear();
                            // AddMapPins assigns a new CustomPins list before adding pins.
                            this.MyMap.CustomPins = null;
                            this.AddMapPins(this.customList);
                        });

                    }


                });
        }


        /// <summary>
        ///     Method AddMapPins.
        /// </summary>
        /// <param name="loadsList">
        ///     The loadsList <see cref="List{LoadSearchResultPresentationModel}" />.
        /// </param>
        private void AddMapPins(List<LoadSearchResultPresentationModel> loadsList)
        {
            // The list is cached even if the map is not yet available, so a later GPS_TRACKING
            // redraw can use it.
            this.customList = loadsList;

            // Stays empty for a null or empty list, which leaves the map cleared of load pins.
            List<List<LoadSearchResultPresentationModel>> loadsByPickupZip = new List<List<LoadSearchResultPresentationModel>>();

            if (loadsList != null && loadsList.Any())
            {
                // Loads sharing a pickup ZIP code become one group. Loads with ZIP codes A, A and
                // B give two pins: A with NumberOfLoads 2 and IsGrouped true, B with NumberOfLoads
                // 1 and IsGrouped false.
                loadsByPickupZip = loadsList.GroupBy(x => x.pickupZipCode)
                    .Select(grp => grp.ToList())
                    .ToList();
            }

            // Without the map only the cache is updated.
            if (this.MyMap == null)
            {
                return;
            }

            this.MyMap.CustomPins = new List<CustomPin>();
            this.MyMap.Pins.Clear();

            // Load custom pins
            foreach (var group in loadsByPickupZip)
            {
                // Each pin sits at the pickup coordinates of its group's first load; those values
                // must be present, as Value is read directly.
                var pin = new CustomPin()
                {
                    Pin = new Pin
                    {
                        Type = PinType.Place,
                        Position = new Position(Decimal.ToDouble(group.First().pickupLatitude.Value), Decimal.ToDouble(group.First().pickupLongitude.Value)),
                        Label = string.Empty,
                        Address = string.Empty
                    },
                    Id = string.Empty,
                    Url = string.Empty,
                    IsGrouped = group.Count() > 1,
                    NumberOfLoads = group.Count(),
                    PostalCode = group.First().pickupZipCode,

                };

                this.MyMap.CustomPins.Add(pin);

                // iOS gets the pins in Pins as well; on other platforms they are only in
                // CustomPins.
                if (Device.RuntimePlatform == "iOS")
                    this.MyMap.Pins.Add(pin.Pin);
            }

            if (loadsList != null && loadsList.Any())
            {
                // The first load sets the map centre; GroupBy keeps first-seen order, so it is
                // also the first pin's load.
                this.bestMatchPickupLatitude = loadsList[0].pickupLatitude.Value;
                this.bestMatchPickupLongitude = loadsList[0].pickupLongitude.Value;

                if(DependencyService.Get<IDeviceSettingsService>().CheckLocationSettings())
                {
                    // A position counts as known when either coordinate is non-zero, since the
                    // static fields start at 0.
                    if (!latitude.Equals(0.0) || !longitude.Equals(0.0))
                    {
                        // The location pin also needs ghost mode off, location enabled and the
                        // policy accepted.
                        if (!AppConfiguration.IsGhostModeEnabled && AppConfiguration.IsLocationEnabled && AppConfiguration.IsPolicyAccepted)
                        {
                            this.AddLocationPin();
                        }
                    }
                }

                // Sent after all pins, including any location pin, are in CustomPins, so receivers
                // get the complete set.
                MessagingCenter.Send(new PinMessage(), "customPinMessage", this.MyMap.CustomPins);


                // Centres on the first load with the radius from the last positive radiusMessage,
                // 200 miles by default.
                this.MyMap.MoveToRegion(
                    MapSpan.FromCenterAndRadius(
                        new Position((double)this.bestMatchPickupLatitude, (double)this.bestMatchPickupLongitude),
                        Distance.FromMiles(this.mapRadius)));

            }
        }

        /// <summary>
        ///     Method AddLocationPin.
        /// </summary>
        private void AddLocationPin()
        {
            // Built from the static coordinates, with NumberOfLoads 0 and IsCurrentLocation set,
            // to mark it apart from load pins.
            this.currentLocationPin = new CustomPin()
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

            var vm = (LoadSearchResultsPageViewModel)this.BindingContext;
            if (vm != null)
            {
                // The view model's location is created when missing so its coordinates can be set.
                if (vm.UserLocation == null)
                    vm.UserLocation = new Location();

                vm.UserLocation.Latitude = latitude;
                vm.UserLocation.Longitude = longitude;
            }

            // Relies on AddMapPins having just assigned a CustomPins list.
            this.MyMap.CustomPins.Add(currentLocationPin);

            if (Device.RuntimePlatform == "iOS")
                this.MyMap.Pins.Add(currentLocationPin.Pin);

        }

        /// <summary>
        ///     The on disappearing.
        /// </summary>
        protected override void OnDisappearing()
        {

            base.OnDisappearing();



            // The exact-type check limits the reset of IsRecommedndedLoads to this view model
            // type.
            if (this.BindingContext != null && this.BindingContext.GetType() == typeof(LoadSearchResultsPageViewModel))
            {
                AppConfiguration.IsRecommedndedLoads = false; 
            }

            if (((LoadSearchResultsPageViewModel)this.BindingContext) != null)
                ((LoadSearchResultsPageViewModel)this.BindingContext).OnDisappearing();

            // Removes the flag that MapRefreshStatus adds in the constructor and OnAppearing.
            if (Application.Current != null && Application.Current.Properties.ContainsKey("StartMapRefresh"))
            {
                Application.Current.Properties.Remove("StartMapRefresh");
            }

            // Only the two subscriptions made in OnAppearing are removed; the five from Subscribe
            // stay registered after the page disappears.
            MessagingCenter.Unsubscribe<NavigationMessage, string>(this, "inAppReview");
            MessagingCenter.Unsubscribe<string>(this, "ScrollToTop");

        }

        /// <summary>
        /// Map refresh status.
        /// </summary>
        private void MapRefreshStatus()
        {
            try
            {
                // The key is added only when absent, because Add on an existing key would throw.
                if (Application.Current != null && Application.Current.Properties.ContainsKey("StartMapRefresh") == false)
                {
                    Application.Current.Properties.Add("StartMapRefresh", true);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Tied to the page's own back control, it runs the same action that the constructor sets
        /// when EnableBackButtonOverride is true.
        /// </summary>
        public void GoBack(object sender, EventArgs e)
        {
            CustomBackButtonAction.Invoke();
        }
    }
}
