/*
 * Tests of the places features: the fuel card sign-up dialogs, fuel stations and their filter, the
 * fuel map page, and rest areas and their filter. The sign-up and map tests run on the UI loop
 * through TestDevice.OnUiLoop; the two list tests await the service directly and check the static
 * Filter methods. The nested Device class stands in for both the dialog service and the device
 * service, and records what it is asked.
 */
using System.Linq;
using System.Threading.Tasks;
using Briralix.DriverMobile.Common;
using Briralix.DriverMobile.Common.Clients;
using Briralix.DriverMobile.Common.Helpers;
using Briralix.DriverMobile.PresentationModels;
using Briralix.DriverMobile.Services.Implementation;
using Briralix.DriverMobile.ViewModels;
using Prism.Services;
using Xunit;

namespace Briralix.DriverMobile.Tests
{
    /// <summary>
    /// Places near a position, as the places search asks for them as a guest, and its filter.
    /// </summary>
    public class PlacesTests : IClassFixture<BrokerageServerFixture>
    {
        /// <summary>Keeps what the sign-up page asks and opens; the driver cancels the call.</summary>
        class Device : IPageDialogService, IDeviceService
        {
            /// <summary>
            /// Both fields stay null until the view model calls the matching method.
            /// </summary>
            public string Asked;
            public System.Uri Opened;
            public Task DisplayAlertAsync(string title, string message, string cancelButton) => Task.CompletedTask;
            /// <summary>
            /// The two-button alert records its message and answers false, so every confirmation is
            /// cancelled.
            /// </summary>
            public Task<bool> DisplayAlertAsync(string title, string message, string acceptButton, string cancelButton) { Asked = message; return Task.FromResult(false); }
            public Task<string> DisplayActionSheetAsync(string title, string cancelButton, string destroyButton, params string[] otherButtons) => Task.FromResult(cancelButton);
            public void OpenUri(System.Uri uri) => Opened = uri;
        }

        [Fact]
        public void Fuel_card_sign_up_asks_before_calling_and_mails_the_fuel_card_desk() => TestDevice.OnUiLoop(async () =>
        {
            var device = new Device();
            // The same recorder serves as both the dialog service and the device service; the
            // first constructor argument is null.
            var signUp = new FuelCardSignUpPageViewModel(null, device, device);

            signUp.DialPhoneCommand.Execute(null);
            // The question is asked asynchronously after the command runs, so the test waits for
            // it.
            await TestDevice.Until(() => device.Asked != null);
            Assert.Equal("Call 555-555-0187", device.Asked);

            signUp.SendEmailCommand.Execute(null);
            // Opening the mail link happens before Execute returns, so no wait is needed here.
            Assert.Equal("mailto:fuelcards@connect.example", device.Opened.ToString());
        });

        [Fact]
        public async Task Fuel_stations_near_Louisville_come_nearest_first_and_the_TA_filter_keeps_the_TA_one()
        {
            // This service is signed in with a token but is not registered in DependencyService.
            var service = await TestSignIn.Token("jdriver", "Driver#2026");

            var found = await service.GetFuelStationList(new FuelStationPositions { Latitude = 38.25, Longitude = -85.76 });
            var stations = found.Select(s => new AmenitiesPresentationModel(s)).ToList();

            // Stations come back nearest first from the given position.
            Assert.Equal(new[] { "Love's Travel Stop #455", "TA Travel Center", "Pilot Travel Center #312" }, stations.Select(s => s.name));
            Assert.Equal(3.86m, stations[0].PumpPriceValue);
            // The brand flag keeps a single station; with the flag off, a lowercase search text
            // also narrows the list to one.
            Assert.Equal(new[] { "TA Travel Center" }, FuelStationsPageViewModel.Filter(stations, true, null).Select(s => s.name));
            Assert.Equal(new[] { "Pilot Travel Center #312" }, FuelStationsPageViewModel.Filter(stations, false, "columbus").Select(s => s.name));
        }

        [Fact]
        public void Fuel_map_near_Louisville_selects_the_nearest_station_with_its_route_and_the_carriers_savings() => TestDevice.OnUiLoop(async () =>
        {
            // The app reads its position and network state from this file, so it is written before
            // launch; setting TestDevice.Online later would rewrite the file without a position.
            System.IO.File.WriteAllText(System.IO.Path.Combine(Xamarin.Essentials.FileSystem.AppDataDirectory, "device.json"), "{ \"latitude\": 38.25, \"longitude\": -85.76, \"online\": true }");
            var app = await TestSignIn.LaunchedAsDriver("MapViewPage");
            var page = ((Xamarin.Forms.NavigationPage)app.MainPage).CurrentPage;
            var map = Assert.IsType<MapViewPageViewModel>(page.BindingContext);
            // The selected station's pin is on the map this platform (Android) shows.
            await TestDevice.Until(() => map.SelectedStation != null && ShownMap(page).Pins.Count == 1);
            // The route runs from the device position, its first point, to the selected station,
            // its last point.
            var route = await map.LoadRoutes();

            Assert.Equal(0.24m, map.FuelSaving.GlobalFuelAverage);
            Assert.False(map.IsFuelCardSectionVisible);
            Assert.Equal("Love's Travel Stop #455", map.SelectedStation.Name);
            Assert.Equal(map.SelectedStation.Latitude, Assert.Single(ShownMap(page).Pins).Position.Latitude, 3);
            Assert.Equal(38.25, route.First().Latitude, 3);
            Assert.Equal(map.SelectedStation.Latitude, route.Last().Latitude, 3);
        });

        /// <summary>
        /// Searches depth-first through the logical children for the first visible map; it checks
        /// only the map's own IsVisible, and it returns null when no map is found.
        /// </summary>
        static Xamarin.Forms.GoogleMaps.Map ShownMap(Xamarin.Forms.Element element) => element is Xamarin.Forms.GoogleMaps.Map map && map.IsVisible
            ? map : element.LogicalChildren.Select(ShownMap).FirstOrDefault(map => map != null);

        [Fact]
        public async Task Rest_areas_near_Columbus_come_nearest_first_and_the_parking_filter_keeps_those_with_parking()
        {
            // This test does not use OnUiLoop, so it calls Start itself to set up the data folder
            // and the platform.
            TestDevice.Start();
            // A BrokerageService built without a token asks as a guest.
            var found = await new BrokerageService().GetAmenitiesList(new UserPosition { Latitude = 39.96, Longitude = -83.0 }, 1, true);
            var places = found.Select(r => new AmenitiesPresentationModel(r)).ToList();

            Assert.Equal(new[] { "Rest Area I-71 SB MM 119", "Rest Area I-70 EB MM 131" }, places.Select(p => p.name));
            // The first flag keeps only the rest area with parking, the second flag leaves none,
            // and with all flags off both places are kept.
            Assert.Equal(new[] { "Rest Area I-70 EB MM 131" }, SearchPlacesPageViewModel.Filter(places, true, false, false).Select(p => p.name));
            Assert.Empty(SearchPlacesPageViewModel.Filter(places, false, true, false));
            Assert.Equal(2, SearchPlacesPageViewModel.Filter(places, false, false, false).Count());
        }
    }
}
