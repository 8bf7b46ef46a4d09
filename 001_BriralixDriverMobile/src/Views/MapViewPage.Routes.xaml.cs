/*
 * Route display and quick actions for the map page: tap handlers pass direction, call and share
 * requests to the page's view model, and LoadRoutes asks the view model for route positions and
 * draws them. Each drawing step is applied to two map controls, map and androidMap, which receive
 * the same Polyline and Pin objects. LoadRoutes ends by hiding the loading page shown through
 * ILoadingPageService, so that page is removed once the route is drawn.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using Briralix.DriverMobile.Models;
using Briralix.DriverMobile.ViewModels;
using Briralix.DriverMobile.Common;
using Xamarin.Forms.GoogleMaps;
using Briralix.DriverMobile.CustomElements;
using Briralix.DriverMobile.Data;
using Briralix.DriverMobile.Views.CustomPages;

namespace Briralix.DriverMobile.Views
{
    public partial class MapViewPage : CustomContentPage
    {
        private static readonly double Delta = Device.RuntimePlatform == "iOS"? 0.00018: 0.00036;

        /// <summary>
        /// Each tap handler casts BindingContext to MapViewPageViewModel, so the page must be bound
        /// to that view model. Because the handlers are async void, an exception from the awaited
        /// call is not returned to whoever raised the event.
        /// </summary>
        private async void DirectionIconTapped(object sender, EventArgs e) => await ((MapViewPageViewModel)BindingContext).GetDirections();

        private async void CallIconTapped(object sender, EventArgs e) => await ((MapViewPageViewModel)BindingContext).CallLocation();

        private async void ShareIconTapped(object sender, EventArgs e) => await ((MapViewPageViewModel)BindingContext).ShareDetails();

        public async void LoadRoutes()
        {
            try
            {
                // The view model returns the route as a list of positions, and the count of that
                // list picks the branch below.
                var polylines = await ((MapViewPageViewModel)BindingContext).LoadRoutes();
                // Only the polylines are cleared before drawing. The null-conditional calls skip
                // the clearing if either map or its collection is null.
                map?.Polylines?.Clear();
                androidMap?.Polylines?.Clear();

                var polyline = new Polyline();

                // Zoom buttons and pinch zoom are turned off on both maps, so the view stays at
                // the region set below.
                map.UiSettings.ZoomControlsEnabled = false;
                map.UiSettings.ZoomGesturesEnabled = false;
                androidMap.UiSettings.ZoomControlsEnabled = false;
                androidMap.UiSettings.ZoomGesturesEnabled = false;

                // Two or more points form a route. For example, three positions A, B and C give
                // one line A-B-C, an origin pin at A and a drop-off pin at C.
                if (polylines != null && polylines?.Count > 1)
                {
                    polyline.StrokeColor = Color.FromHex("#0092EF");
                    polyline.StrokeWidth = 3f;
                    foreach (var location in polylines)
                    {
                        polyline.Positions.Add(location);
                    }
                    map.Polylines.Add(polyline);
                    androidMap.Polylines.Add(polyline);
                    // On Android the icon comes from a bundled image. On other platforms a 50 by
                    // 50 Image view is rendered into the marker.
                    var firstPin = new Pin
                    {
                        Type = PinType.Generic,
                        Position = new Position(polyline.Positions.First().Latitude, polyline.Positions.First().Longitude),
                        Label = "",
                        Tag = "",
                        Icon = Device.RuntimePlatform == "Android" ? BitmapDescriptorFactory.FromBundle("icon_map_origin.png") : BitmapDescriptorFactory.FromView(new Image { Source = "icon_map_origin.png", WidthRequest = 50, HeightRequest = 50 })
                    };
                    map.Pins.Add(firstPin);
                    androidMap.Pins.Add(firstPin);
                    var lastPin = new Pin
                    {
                        Type = PinType.Generic,
                        Position = new Position(polyline.Positions.Last().Latitude, polyline.Positions.Last().Longitude),
                        Label = "",
                        Tag = "",
                        Icon = Device.RuntimePlatform == "Android" ? BitmapDescriptorFactory.FromBundle("icon_map_dropoff.png") : BitmapDescriptorFactory.FromView(new Image { Source = "icon_map_dropoff.png", WidthRequest = 50, HeightRequest = 50 })
                    };
                    if (lastPin != null)
                    {
                        map.Pins.Add(lastPin);
                        androidMap.Pins.Add(lastPin);
                    }
                    // The camera is animated to centre on the route's first point with a 30-mile
                    // radius, rather than fitting the whole route.
                    map.MoveToRegion(MapSpan.FromCenterAndRadius(new Position(polyline.Positions[0].Latitude, polyline.Positions[0].Longitude), Distance.FromMiles(30)), true);
                    androidMap.MoveToRegion(MapSpan.FromCenterAndRadius(new Position(polyline.Positions[0].Latitude, polyline.Positions[0].Longitude), Distance.FromMiles(30)), true);
                }
                else if (polylines?.Count > 0)
                {
                    // Exactly one position gives only an origin pin and the same 30-mile view. A
                    // null or empty result adds nothing and does not move the camera.
                    var pin = new Pin()
                    {
                        Type = PinType.Generic,
                        Position = new Position(polylines.First().Latitude, polylines.First().Longitude),
                        Label = "",
                        Address = "",
                        Tag = "",
                        Icon = Device.RuntimePlatform == "Android" ? BitmapDescriptorFactory.FromBundle("icon_map_origin.png") : BitmapDescriptorFactory.FromView(new Image { Source = "icon_map_origin.png", WidthRequest = 50, HeightRequest = 50 })
                    };

                    map.Pins.Add(pin);
                    androidMap.Pins.Add(pin);
                    map.MoveToRegion(MapSpan.FromCenterAndRadius(new Position(polylines.First().Latitude, polylines.First().Longitude), Distance.FromMiles(30)), true);
                    androidMap.MoveToRegion(MapSpan.FromCenterAndRadius(new Position(polylines.First().Latitude, polylines.First().Longitude), Distance.FromMiles(30)), true);
                }

                // This call is reached on every path that does not throw, including an empty
                // result.
                DependencyService.Get<Services.Contracts.ILoadingPageService>().HideLoadingPage();
            }
            catch (Exception ex)
            {
                // Failures are only written to the console, and the HideLoadingPage call above is
                // skipped.
                Console.WriteLine(ex.Message);
            }

        }
    }
}
