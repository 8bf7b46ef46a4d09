/*
 * Shows recommended loads on a map and reacts to messages its view model sends through
 * MessagingCenter. A "pinMessage" carries a load list, which AddMapPins groups by pickup zip code
 * into one pin per group. It may add a current-location pin, sends the finished pin list back as
 * "customPinMessage", and centres the map on the first load using the radius last received through
 * "radiusMessage". Hardware back (OnBackButtonPressed) and the on-screen button (GoBack through
 * CustomBackButtonAction) either return the view model to its map view or pop the modal page.
 */
using Briralix.DriverMobile.Common;
using Briralix.DriverMobile.Common.Contracts;
using Briralix.DriverMobile.Common.Models;
using Briralix.DriverMobile.CustomElements;
using Briralix.DriverMobile.PresentationModels;
using Briralix.DriverMobile.Services.Contracts;
using Briralix.DriverMobile.Utilities;
using Briralix.DriverMobile.ViewModels;
using Briralix.DriverMobile.Views.CustomPages;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Essentials;

namespace Briralix.DriverMobile.Views
{
    public partial class RecommendedLoadsPage : CustomContentPage
    {
        /// <summary>
        /// Static, so every instance of the page shares this position; AddLocationPin treats the
        /// pair 0,0 as having no known position.
        /// </summary>
        private static double latitude;
        private static double longitude;
        private List<LoadSearchResultPresentationModel> customList;
        /// <summary>
        /// Taken from the first load of the latest pin list and used as the centre when the map is
        /// moved.
        /// </summary>
        private decimal bestMatchPickupLatitude;
        private decimal bestMatchPickupLongitude;
        /// <summary>
        /// Radius in miles for centring on the best match; only a positive "radiusMessage" value
        /// replaces the default of 200.
        /// </summary>
        private int mapRadius = 200;
        private CustomPin currentLocationPin;
        public RecommendedLoadsPage()
        {
            // Clearing this page's subscriptions before adding them keeps each message from
            // reaching more than one handler on the page.
            Unsubscribe();
            Subscribe();
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            NavigationPage.SetBackButtonTitle(this, "");

            // Android relies on the hardware back key, and OnAppearing also hides the on-screen
            // back frame there.
            if (Device.RuntimePlatform == "Android")
                NavigationPage.SetHasBackButton(this, false);

            if (EnableBackButtonOverride)
            {
                // Logged-in users always go back to the map view. Guests first reset both static
                // timer flags, then leave cluster view or pop the modal page. Unlike
                // OnBackButtonPressed, this path does not check IsGuestMode.
                CustomBackButtonAction = (Action)(() =>
                {
                    RecommendedLoadsPageViewModel bindingContext = (RecommendedLoadsPageViewModel)BindingContext;
                    if (App.IsUserLoggedIn)
                    {
                        if (bindingContext != null)
                            bindingContext.ReturnToMapView();
                    }
                    else if (bindingContext != null)
                    {
                        RecommendedLoadsPageViewModel.StopTimerRE = false;
                        RecommendedLoadsPageViewModel.StopTimer = false;
                        if (bindingContext.IsClusterView)
                        {
                            bindingContext.ReturnToMapView();
                        }
                        else
                        {
                            Application.Current.MainPage.Navigation.PopModalAsync();
                        }
                    }
                });
            }
            // Runs after InitializeComponent so that MyMap exists before it is handed to the view
            // model.
            if ((RecommendedLoadsPageViewModel)BindingContext != null)
            {
                ((RecommendedLoadsPageViewModel)BindingContext).customMap = MyMap;
            }
        }

        private void Unsubscribe()
        {
            MessagingCenter.Unsubscribe<RecommendedLoadsPageViewModel>(this, "itemRefreshed");
            MessagingCenter.Unsubscribe<RecommendedLoadsPageViewModel, List<LoadSearchResultPresentationModel>>(this, "pinMessage");
            MessagingCenter.Unsubscribe<RecommendedLoadsPageViewModel, int>(this, "radiusMessage");
        }

        private void Subscribe()
        {
            MessagingCenter.Subscribe(this, "pinMessage", (Action<RecommendedLoadsPageViewModel, List<LoadSearchResultPresentationModel>>)((sender, arg) =>
            {
                // An empty list clears both pin collections, so no pins from an earlier search
                // remain on the map.
                if (arg.Any())
                {
                    AddMapPins(arg);
                }
                else if (MyMap != null)
                {
                    MyMap.CustomPins = new List<CustomPin>();
                    MyMap.Pins.Clear();
                }
            }), (RecommendedLoadsPageViewModel)null);
            MessagingCenter.Subscribe(this, "radiusMessage", (Action<RecommendedLoadsPageViewModel, int>)((sender, arg) =>
            {
                // Zero or negative values are ignored. For example, sending 0 keeps the current
                // radius.
                if (arg > 0)
                {
                    mapRadius = arg;
                }
            }), (RecommendedLoadsPageViewModel)null);
            MessagingCenter.Subscribe(this, "itemRefreshed", (Action<RecommendedLoadsPageViewModel>)(sender =>
            {
                if ((RecommendedLoadsPageViewModel)BindingContext != null)
                {
                    // The handler is marshalled to the main thread because it touches the UI.
                    Device.BeginInvokeOnMainThread(OnItemRefreshed);
                }
            }), (RecommendedLoadsPageViewModel)null);
        }

        /// <summary>
        /// Rebuilds the whole pin set from scratch, then optionally adds the user's pin, publishes
        /// the pins and moves the map. Every existing pin is discarded first.
        /// </summary>
        private void AddMapPins(List<LoadSearchResultPresentationModel> loadsList)
        {
            customList = loadsList;
            List<List<LoadSearchResultPresentationModel>> loadSearchResultPresentationModelListList = new List<List<LoadSearchResultPresentationModel>>();
            if (loadsList.Any())
                loadSearchResultPresentationModelListList = loadsList.GroupBy(x => x.pickupZipCode).Select(grp => grp.ToList()).ToList();
            if (MyMap != null)
            {
                MyMap.CustomPins = new List<CustomPin>();
                MyMap.Pins.Clear();
                foreach (List<LoadSearchResultPresentationModel> searchResultPresentationModelList in loadSearchResultPresentationModelListList)
                {
                    CustomPin customPin = new CustomPin();
                    CustomPin pinHolder = customPin;
                    Pin mapPin = new Pin()
                    {
                        Type = PinType.Place,
                        Position = new Position((double)searchResultPresentationModelList.First<LoadSearchResultPresentationModel>().pickupLatitude.Value, (double)searchResultPresentationModelList.First<LoadSearchResultPresentationModel>().pickupLongitude.Value)
                    };
                    mapPin.Label = "";
                    mapPin.Address = "";
                    pinHolder.Pin = mapPin;
                    customPin.Id = "";
                    customPin.Url = "";
                    customPin.IsGrouped = searchResultPresentationModelList.Count<LoadSearchResultPresentationModel>() > 1;
                    customPin.NumberOfLoads = searchResultPresentationModelList.Count<LoadSearchResultPresentationModel>();
                    customPin.PostalCode = searchResultPresentationModelList.First<LoadSearchResultPresentationModel>().pickupZipCode;
                    CustomPin newCustomPin = customPin;
                    MyMap.CustomPins.Add(newCustomPin);
                    // Only iOS also fills the standard Pins collection; on other platforms the pin
                    // is added to CustomPins alone.
                    if (Device.RuntimePlatform == "iOS")
                        MyMap.Pins.Add(newCustomPin.Pin);
                }
                if (loadsList.Any<LoadSearchResultPresentationModel>())
                {
                    bestMatchPickupLatitude = loadsList[0].pickupLatitude.Value;
                    bestMatchPickupLongitude = loadsList[0].pickupLongitude.Value;
                    // A location pin is added only if all of these hold: device location settings
                    // pass, the shared coordinates are not both zero, ghost mode is off, location
                    // is enabled and the policy is accepted.
                    if (DependencyService.Get<IDeviceSettingsService>(DependencyFetchTarget.GlobalInstance).CheckLocationSettings() && ((!latitude.Equals(0.0) || !longitude.Equals(0.0)) && (!AppConfiguration.IsGhostModeEnabled && AppConfiguration.IsLocationEnabled) && AppConfiguration.IsPolicyAccepted))
                        AddLocationPin();
                    // This is sent after AddLocationPin so the published list includes the
                    // current-location pin when one was added.
                    MessagingCenter.Send(new RecommendedLoadsPageViewModel.PinMessage(), "customPinMessage", MyMap.CustomPins);
                    // With the default radius, the map shows 200 miles around the first load's
                    // pickup point.
                    MyMap.MoveToRegion(MapSpan.FromCenterAndRadius(new Position((double)bestMatchPickupLatitude, (double)bestMatchPickupLongitude), Distance.FromMiles((double)mapRadius)));
                }
            }
        }

        /// <summary>
        /// Builds a pin flagged IsCurrentLocation with zero loads and copies the shared coordinates
        /// into the view model's UserLocation, creating that object if it is null.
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

            // Update the ViewModel's UserLocation to match the updated device location
            RecommendedLoadsPageViewModel viewModel = BindingContext as RecommendedLoadsPageViewModel;
            if (viewModel != null)
            {
                if (viewModel.UserLocation == null)
                {
                    viewModel.UserLocation = new Location();
                }
                viewModel.UserLocation.Latitude = latitude;
                viewModel.UserLocation.Longitude = longitude;
            }

            // This is appended after the load pins, so it comes last in CustomPins.
            MyMap.CustomPins.Add(currentLocationPin);
            if (Device.RuntimePlatform == "iOS")
                MyMap.Pins.Add(currentLocationPin.Pin);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            if (Device.RuntimePlatform == "Android")
                BackButtonFrame.IsVisible = false;

            AnalyticsHelper.KeystoneSessionEvent(DependencyService.Get<IBrokerageService>(DependencyFetchTarget.GlobalInstance), "Recommended Loads", (string)null, "View", (string)null);
            MapRefreshStatus();
            // The offline banner is visible only when offline mode is enabled and there is no
            // internet connection.
            offlinebanner.IsVisible = AppConfiguration.OfflineModeEnabled && !App.IsInternetOn();

            // Whatever location the user had before is overwritten with a fixed point, and the map
            // zooms out to 1000 miles around it on every appearance.
            if ((RecommendedLoadsPageViewModel)BindingContext != null)
            {
                ((RecommendedLoadsPageViewModel)BindingContext).UserLocation.Latitude = 45.78;
                ((RecommendedLoadsPageViewModel)BindingContext).UserLocation.Longitude = 4.49;
                // default location for WC RE map
                var position = new Position(45.78, 4.49);
                ((RecommendedLoadsPageViewModel)BindingContext).customMap.MoveToRegion(MapSpan.FromCenterAndRadius(position, Distance.FromMiles(1000.00)));
            }
        }
        /// <summary>
        /// Follows the same rules as CustomBackButtonAction, except that a guest who is not in
        /// guest mode gets no action at all.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            RecommendedLoadsPageViewModel viewModel = (RecommendedLoadsPageViewModel)BindingContext;
            if (App.IsUserLoggedIn)
            {
                if (viewModel != null)
                    viewModel.ReturnToMapView();
            }
            else
            {
                if (viewModel != null && viewModel.IsGuestMode)
                {
                    RecommendedLoadsPageViewModel.StopTimer = false;
                    RecommendedLoadsPageViewModel.StopTimerRE = false;
                    if (viewModel.IsClusterView)
                    {
                        viewModel.ReturnToMapView();    
                    }
                    else
                    {
                        Application.Current.MainPage.Navigation.PopModalAsync();
                    }
                }
            }
            // Returning true consumes the press, so the platform's default back navigation never
            // runs.
            return true;
        }

        protected override void OnDisappearing() 
        {
            base.OnDisappearing();
            // Only the "inAppReview" subscription is removed here; the pin, radius and refresh
            // subscriptions stay in place while the page is hidden.
            MessagingCenter.Unsubscribe<NavigationMessage>(this, "inAppReview");
        }

        /// <summary>
        /// Adds the "StartMapRefresh" flag to the application properties only if it is missing. An
        /// existing value is left unchanged, and any exception is swallowed.
        /// </summary>
        private void MapRefreshStatus()
        {
            try
            {
                if (Application.Current != null)
                {
                    if (!Application.Current.Properties.ContainsKey("StartMapRefresh"))
                        Application.Current.Properties.Add("StartMapRefresh", true);
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Click handler for the on-screen back button. CustomBackButtonAction is assigned only
        /// when EnableBackButtonOverride was true during construction.
        /// </summary>
        public void GoBack(object sender, EventArgs e)
        {
            CustomBackButtonAction();
        }
    }
}
