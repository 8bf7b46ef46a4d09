/*
 * Tests the load search flow: the results board, the search form, the place and haul pickers and
 * the home preferences. They run against the server fixture shared by the class. xUnit builds a
 * fresh instance per test, so the constructor starts the test device and sets it online before
 * each one. Some tests drive view models directly with RecordingNavigation and hand one page's
 * recorded parameters to the next, as navigation would. Others launch the whole app through
 * MainActivity and navigate with its NavigationService. Tests that change stored preferences or
 * device state undo them in finally blocks and sign out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Briralix.DriverMobile.Common;
using Briralix.DriverMobile.Droid;
using Briralix.DriverMobile.Services;
using Briralix.DriverMobile.Services.BackgroundServices;
using Briralix.DriverMobile.Services.Contracts;
using Briralix.DriverMobile.Services.Dto;
using Briralix.DriverMobile.Services.Implementation;
using Briralix.DriverMobile.Services.Models;
using Briralix.DriverMobile.ViewModels;
using Briralix.DriverMobile.Views;
using Plugin.Geolocator;
using Prism.Navigation;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace Briralix.DriverMobile.Tests
{
    /// <summary>
    /// The load board's search results view model against the stand-in server.
    /// </summary>
    public class LoadSearchTests : IClassFixture<BrokerageServerFixture>
    {
        public LoadSearchTests()
        {
            TestDevice.Start();
            TestDevice.Online = true;
        }

        [Fact]
        public void The_default_search_lists_the_servers_loads_in_the_chosen_order() => TestDevice.OnUiLoop(async () =>
        {
            var credentials = DependencyService.Get<ICredentialsService>();
            var service = new BrokerageService();
            // Any Status other than Success fails the test here, before a search runs.
            Assert.Equal(LoginProvider.Success, (await new LoginProvider(service, credentials).Login("jdriver", "Driver#2026", null)).Status);
            // Set after sign-in and before the board is built.
            AppConfiguration.CarrierCode = "2-2-C100";
            var board = new LoadSearchResultsPageViewModel(new RecordingNavigation(), service);

            await board.PerformDefaultSearch();
            await TestDevice.Until(() => board.DisplayedSearchResults.Count > 0);
            // All 14 loads are both counted and displayed, so none is held back.
            Assert.Equal(14, board.TotalItemsCount);
            Assert.Equal(14, board.DisplayedSearchResults.Count);
            Assert.Contains(board.DisplayedSearchResults, l => l.loadIdentifier == "4501001" && l.pickupCity == "Chicago");
            var pickups = board.DisplayedSearchResults.Select(l => DateTime.Parse(l.pickupWindowStart)).ToList();
            // The default order is by pickup window start, earliest first; comparing with a sorted
            // copy checks it.
            Assert.Equal(pickups.OrderBy(p => p), pickups);
            Assert.False(board.IsNoAvailableLoads);

            // The sort is chosen by the name of a SortSelected member.
            board.SelectedSortOption = nameof(LoadSearchResultsPageViewModel.SortSelected.Longest_Distance);
            var longest = board.DisplayedSearchResults.Max(l => decimal.Parse(l.distance));
            // The re-sort completes asynchronously, so the test waits until the longest distance
            // comes first before checking the whole order.
            await TestDevice.Until(() => decimal.Parse(board.DisplayedSearchResults[0].distance) == longest);
            var distances = board.DisplayedSearchResults.Select(l => decimal.Parse(l.distance)).ToList();
            Assert.Equal(distances.OrderByDescending(d => d), distances);
            credentials.Logout();
        });

        static async Task<BrokerageService> SignIn()
        {
            var service = new BrokerageService();
            Assert.Equal(LoginProvider.Success, (await new LoginProvider(service, DependencyService.Get<ICredentialsService>()).Login("jdriver", "Driver#2026", null)).Status);
            AppConfiguration.CarrierCode = "2-2-C100";
            return service;
        }

        /// <summary>
        /// One City instance, Chicago with its coordinates, shared by the tests that pick it as
        /// origin or home base.
        /// </summary>
        static readonly City Chicago = new City { CityName = "Chicago", StateCode = "IL", Latitude = 41.8781, Longitude = -87.6298 };

        [Fact]
        public void The_search_form_hands_the_board_the_servers_loads_of_its_filters() => TestDevice.OnUiLoop(async () =>
        {
            var service = await SignIn();
            var navigation = new RecordingNavigation();
            var form = new LoadSearchPageViewModel(navigation, service);
            // Each call delivers one value, as a return from a picker page would; this one sets
            // Chicago as origin.
            form.OnNavigatedTo(new NavigationParameters { { "LocationType", "Origin" }, { "SelectedLocation", Chicago } });
            // Builds the equipment list from the server's categories with only Van selected.
            var equipment = (await service.GetEquipmentCategories()).Select(e => new PresentationModels.EquipmentListPresentationModel(e) { isSelected = e.Description == "Van" }).ToList();
            form.OnNavigatedTo(new NavigationParameters { { "EquipmentFilterList", equipment } });

            form.SearchCommand.Execute(null);
            await TestDevice.Until(() => navigation.Pages.Count > 0);
            var back = navigation.Pages.Single();
            Assert.Equal("back", back.Name);
            var query = back.Parameters.GetValue<Dictionary<string, object>>("LOAD_SEARCH_QUERY_PARAMETERS");
            // The origin splits into city and state, and a radius of 100 comes in though the test
            // never sets one.
            Assert.Equal(("Chicago", "IL", 100), (query["PICKUP_CITY"], query["PICKUP_STATE"], query["PICKUP_RADIUS"]));
            Assert.Equal(new[] { "Van" }, (string[])query["EQUIPMENT"]);
            var loads = back.Parameters.GetValue<List<LoadSearchResult>>("LOAD_SEARCH_RESULTS");
            // The two Chicago van loads; the home-preferences test expects the same pair.
            Assert.Equal(new[] { "4501001", "4501013" }, loads.Select(l => l.loadIdentifier).OrderBy(id => id));
            // The count and the source page's name travel back with the loads for the board to
            // use.
            Assert.Equal(2, back.Parameters.GetValue<int>("LOADS_COUNT"));
            Assert.Equal("LoadSearchPage", back.Parameters.GetValue<string>("PageName"));
            DependencyService.Get<ICredentialsService>().Logout();
        });

        [Fact]
        public void The_length_of_haul_chosen_keeps_the_form_and_the_default_search_to_its_trip_lengths() => TestDevice.OnUiLoop(async () =>
        {
            var service = await TestSignIn.AsCarrier();
            var chosen = new RecordingNavigation();
            var hauls = new HaulSelectionPageViewModel(chosen);
            try
            {
                // Empty parameters, as when the haul sheet is first opened.
                hauls.OnNavigatedTo(new NavigationParameters());
                await TestDevice.Until(() => hauls.DisplayedHaulsListResults.Count > 0);
                // Index 1 picks the second length of haul, the one whose loads the test names
                // regional.
                hauls.SelectHaulCommand.Execute(hauls.DisplayedHaulsListResults[1]);
                await TestDevice.Until(() => chosen.Pages.Count > 0);
                var navigation = new RecordingNavigation();
                var form = new LoadSearchPageViewModel(navigation, service);
                // The haul page's recorded parameters go to the form unchanged, as a return from
                // that page would bring them.
                form.OnNavigatedTo((NavigationParameters)chosen.Pages.Single().Parameters);

                form.SearchCommand.Execute(null);
                await TestDevice.Until(() => navigation.Pages.Count > 0);
                var regional = new[] { "4501003", "4501005", "4501006", "4501007", "4501009", "4501010" };
                Assert.Equal(regional, navigation.Pages.Single().Parameters.GetValue<List<LoadSearchResult>>("LOAD_SEARCH_RESULTS").Select(l => l.loadIdentifier).OrderBy(id => id));
                var board = new LoadSearchResultsPageViewModel(new RecordingNavigation(), service);
                await board.PerformDefaultSearch();
                await TestDevice.Until(() => board.DisplayedSearchResults.Count > 0);
                // A new board's default search keeps to the same six loads, so the choice was
                // stored as a preference.
                Assert.Equal(regional, board.DisplayedSearchResults.Select(l => l.loadIdentifier).OrderBy(id => id));
            }
            finally
            {
                // Cleared whatever happened, since a stored haul would narrow other tests' default
                // searches.
                await DatabaseInstance.SignUpDatabase.SaveHaulPreference(null);
                DependencyService.Get<ICredentialsService>().Logout();
            }
        });

        [Fact]
        public void The_current_location_searches_around_the_device() => TestDevice.OnUiLoop(async () =>
        {
            var service = await TestSignIn.AsCarrier();
            // Places the device in Columbus, Ohio.
            TrackingTests.DeviceAt(39.9612, -82.9988);
            var picked = new RecordingNavigation();
            var picker = new AutoSuggestLocationPageViewModel(picked, service);
            picker.OnNavigatedTo(new NavigationParameters { { "LocationType", "Origin" } });
            // The picker resolves the device position to a city and navigates back with it.
            picker.GetCurrentLocationCommand.Execute(null);
            await TestDevice.Until(() => picked.Pages.Count > 0);
            var navigation = new RecordingNavigation();
            var form = new LoadSearchPageViewModel(navigation, service);
            form.OnNavigatedTo((NavigationParameters)picked.Pages.Single().Parameters);
            // The device coordinates became the form's origin text.
            Assert.Equal("Columbus, OH", form.OriginText);

            form.SearchCommand.Execute(null);
            await TestDevice.Until(() => navigation.Pages.Count > 0);
            var load = Assert.Single(navigation.Pages.Single().Parameters.GetValue<List<LoadSearchResult>>("LOAD_SEARCH_RESULTS"));
            // Only 4501009 lies around Columbus.
            Assert.Equal("4501009", load.loadIdentifier);
            TestDevice.Online = true;
            DependencyService.Get<ICredentialsService>().Logout();
        });

        [Fact]
        public void The_search_form_searches_in_the_boards_order() => TestDevice.OnUiLoop(async () =>
        {
            var service = await TestSignIn.AsCarrier();
            var navigation = new RecordingNavigation();
            var board = new LoadSearchResultsPageViewModel(navigation, service);
            await board.PerformDefaultSearch();
            board.SelectedSortOption = nameof(LoadSearchResultsPageViewModel.SortSelected.Shortest_Distance);
            // 265 is the shortest distance among the loads, so its coming first shows the re-sort
            // is done.
            await TestDevice.Until(() => board.DisplayedSearchResults.FirstOrDefault()?.distance == "265");

            // Opens the search form with the board's parameters, which the form then searches
            // with.
            board.SearchCommand.Execute(null);
            await TestDevice.Until(() => navigation.Pages.Count > 0);
            var back = new RecordingNavigation();
            var form = new LoadSearchPageViewModel(back, service);
            form.OnNavigatedTo((NavigationParameters)navigation.Pages.Single().Parameters);
            form.SearchCommand.Execute(null);
            await TestDevice.Until(() => back.Pages.Count > 0);
            var distances = back.Pages.Single().Parameters.GetValue<List<LoadSearchResult>>("LOAD_SEARCH_RESULTS").Select(l => decimal.Parse(l.distance)).ToList();
            // Distances ascend, so the form searched in the board's shortest-first order.
            Assert.Equal(distances.OrderBy(d => d), distances);
            DependencyService.Get<ICredentialsService>().Logout();
        });

        [Fact]
        public void The_deadhead_sort_measures_from_the_devices_position() => TestDevice.OnUiLoop(async () =>
        {
            // Launches the whole app and waits up to 20 seconds for the launch screen before
            // signing in.
            new MainActivity().Launch();
            MainLoop.RunUntil(() => Screen.TopPage is LaunchingPage, TimeSpan.FromSeconds(20));
            var app = (App)Application.Current;
            await TestSignIn.AsCarrier();
            (AppConfiguration.IsLocationEnabled, AppConfiguration.IsGhostModeEnabled, AppConfiguration.IsPolicyAccepted) = (true, false, true);
            // Location on, ghost mode off and policy accepted are set first, then the device is
            // placed in Chicago.
            TrackingTests.DeviceAt(41.8781, -87.6298);
            // An absolute URI replaces the stack with a navigation page holding the board.
            Assert.True((await app.NavigationService.NavigateAsync("/NavigationPage/LoadSearchResultsPage")).Success);
            // The page's BindingContext is the board view model the app created.
            var board = Assert.IsType<LoadSearchResultsPageViewModel>(((NavigationPage)app.MainPage).CurrentPage.BindingContext);
            try
            {
                // The tab shows with the device in Chicago.
                board.IsActive = true;
                // All 14 loads show once the tab is active.
                await TestDevice.Until(() => board.DisplayedSearchResults.Count == 14);
                board.SelectedSortOption = nameof(LoadSearchResultsPageViewModel.SortSelected.Deadhead);
                // Deadhead sorts by distance from the device, so Chicago pickups come first.
                await TestDevice.Until(() => board.DisplayedSearchResults.Take(3).All(l => l.pickupCity == "Chicago"));
                Assert.Equal(new[] { "Chicago", "Chicago", "Chicago" }, board.DisplayedSearchResults.Take(3).Select(l => l.pickupCity));

                // On a move, the device's new position in Dallas reaches the board.
                await CrossGeolocator.Current.StopListeningAsync();
                // Listening was stopped just above, so the move to Dallas is read afresh.
                TrackingTests.DeviceAt(32.7767, -96.797);
                // Marks L-100002 as the active move before the GPS service starts pinging with an
                // interval of 600.
                TrackingTests.ActiveMove("L-100002");
                ((IGPSTrackingService)new GPSTrackingService()).StartGeoPingWithInterval(600);
                // The board's own UserLocation must reach Dallas before the refresh, or the sort
                // would still measure from Chicago.
                await TestDevice.Until(() => board.UserLocation.Latitude == 32.7767);
                await board.OnRefreshCommand(false);
                await TestDevice.Until(() => board.DisplayedSearchResults[0].pickupCity == "Dallas");
                Assert.Equal(new[] { "Dallas", "Dallas" }, board.DisplayedSearchResults.Take(2).Select(l => l.pickupCity));

                // Shown again (back from another tab), the board still measures from the device.
                var page = ((NavigationPage)app.MainPage).CurrentPage;
                // Disappearing and then appearing, as a tab switch does, must leave the board's
                // position in Dallas.
                page.SendDisappearing();
                page.SendAppearing();
                Assert.Equal(32.7767, board.UserLocation.Latitude);
            }
            finally
            {
                await CrossGeolocator.Current.StopListeningAsync();
                // The active move is removed from both places it is kept, so later tests see none.
                AppConfiguration.ApplicationDictionary.Remove("activeMoveId");
                AppConfiguration.ActiveMoveIds.Clear();
                TestDevice.Online = true;
                DependencyService.Get<ICredentialsService>().Logout();
            }
        });

        [Fact]
        public void A_round_trips_inbound_loads_start_where_its_outbound_load_delivers() => TestDevice.OnUiLoop(async () =>
        {
            new MainActivity().Launch();
            MainLoop.RunUntil(() => Screen.TopPage is LaunchingPage, TimeSpan.FromSeconds(20));
            var app = (App)Application.Current;
            await TestSignIn.AsCarrier();
            Assert.True((await app.NavigationService.NavigateAsync("/NavigationPage/LoadSearchResultsPage")).Success);
            var board = Assert.IsType<LoadSearchResultsPageViewModel>(((NavigationPage)app.MainPage).CurrentPage.BindingContext);
            // The default search runs before the form is opened from the board.
            await board.PerformDefaultSearch();
            board.SearchCommand.Execute(null);
            await TestDevice.Until(() => ((NavigationPage)app.MainPage).CurrentPage is LoadSearchPage);
            var form = Assert.IsType<LoadSearchPageViewModel>(((NavigationPage)app.MainPage).CurrentPage.BindingContext);
            // Sets Chicago as origin on the shown form, as the picker's return would.
            form.OnNavigatedTo(new NavigationParameters { { "LocationType", "Origin" }, { "SelectedLocation", Chicago } });
            form.IsRoundTrip = true;
            form.SearchCommand.Execute(null);
            // A round trip first lists three outbound loads.
            await TestDevice.Until(() => board.IsRoundTrip && board.DisplayedSearchResults.Count == 3);

            // SELECT OUTBOUND on Chicago - Dallas, its requirements confirmed.
            board.DisplayedSearchResults.First(l => l.loadIdentifier == "4501001").OutBoundCommand.Execute(board.DisplayedSearchResults.First(l => l.loadIdentifier == "4501001"));
            // Choosing an outbound load first asks to confirm its requirements in a popup; the
            // test waits for it on top of the popup stack.
            await TestDevice.Until(() => PopupNavigation.Instance.PopupStack.LastOrDefault() is LoadRequirmentsConfirmationPage);
            ((LoadRequirmentsConfirmationPageViewModel)PopupNavigation.Instance.PopupStack.Last().BindingContext).ConfirmCommand.Execute(null);
            // After confirmation the board turns to inbound loads, none of them picked up in
            // Chicago.
            await TestDevice.Until(() => board.DisplayedSearchResults.All(l => l.pickupCity != "Chicago"));
            Assert.Equal("inbound", board.CurrentSelectedtab);
            var inbound = Assert.Single(board.DisplayedSearchResults);
            // The one inbound load starts in Dallas, where the outbound load delivers, and ends in
            // Chicago.
            Assert.Equal(("Dallas", "Chicago"), (inbound.pickupCity, inbound.deliveryCity));
            DependencyService.Get<ICredentialsService>().Logout();
        });

        [Fact]
        public void The_default_search_is_of_the_home_base_and_equipment_preferred() => TestDevice.OnUiLoop(async () =>
        {
            var service = await SignIn();
            var preferences = new HomePreferencesPageViewModel(new RecordingNavigation(), null);
            preferences.OnNavigatedTo(new NavigationParameters { { "SelectedLocation", Chicago } });
            preferences.OnNavigatedTo(new NavigationParameters { { "SelectedEquipment", "Van" }, { "SelectedEquipmentCode", "V" } });
            // Saves Chicago as home base and Van as equipment.
            await preferences.OnSave();
            try
            {
                var board = new LoadSearchResultsPageViewModel(new RecordingNavigation(), service);
                await board.PerformDefaultSearch();
                await TestDevice.Until(() => board.DisplayedSearchResults.Count > 0);
                Assert.Equal(new[] { "4501001", "4501013" }, board.DisplayedSearchResults.Select(l => l.loadIdentifier).OrderBy(id => id));
                // The board's filter texts show the saved preferences.
                Assert.Equal(("Chicago, IL", "Van"), (board.PickupCityStateFilterText, board.EquipmentTypes));
            }
            finally
            {
                // Clears both preferences with nulls and zero coordinates, so other default
                // searches are unaffected.
                await DatabaseInstance.SignUpDatabase.SaveHomeLocationPreference(null, null, null, 0, 0);
                await DatabaseInstance.SignUpDatabase.SaveEquipmentPreference(null, null);
                DependencyService.Get<ICredentialsService>().Logout();
            }
        });

        [Fact]
        public void A_search_from_the_form_is_kept_as_a_recent_search_whose_row_searches_it_again() => TestDevice.OnUiLoop(async () =>
        {
            // Starts the app signed in as the driver, with the board as the current page.
            var app = await TestSignIn.LaunchedAsDriver("LoadSearchResultsPage");
            var service = DependencyService.Get<IBrokerageService>();
            var page = Assert.IsType<LoadSearchResultsPage>(((NavigationPage)app.MainPage).CurrentPage);
            var board = (LoadSearchResultsPageViewModel)page.BindingContext;
            board.SearchCommand.Execute(null);
            await TestDevice.Until(() => ((NavigationPage)app.MainPage).CurrentPage is LoadSearchPage);
            var form = (LoadSearchPageViewModel)((NavigationPage)app.MainPage).CurrentPage.BindingContext;
            // Reefer alone is selected, and the haul is passed as its text key.
            var equipment = (await service.GetEquipmentCategories()).Select(e => new PresentationModels.EquipmentListPresentationModel(e) { isSelected = e.Description == "Reefer" }).ToList();
            form.OnNavigatedTo(new NavigationParameters { { "EquipmentFilterList", equipment }, { "SelectedHaul", "Long_Haul_Text" } });
            form.SearchCommand.Execute(null);
            // The new search is put first among the recent searches.
            await TestDevice.Until(() => board.RecentSearches.FirstOrDefault()?.EquipmentTypes == "Reefer");
            var recent = board.RecentSearches.First();
            // With no origin chosen, the pickup text reads "anywhere".
            Assert.Equal(("anywhere", "Reefer"), (recent.PickupCityStateFilterText, recent.EquipmentTypes));
            // The same query is kept in the recent-search database.
            Assert.Contains(await DatabaseInstance.RecentSearchDatabase.GetRecentSearchData(), r => r.LoadSearchQueryParameters == recent.LoadSearchQueryParameters);

            // The row the board's list builds for it searches it again.
            await board.PerformDefaultSearch();
            // A default search first shows Van loads, so a switch to all Reefer can only come from
            // the row.
            await TestDevice.Until(() => board.DisplayedSearchResults.Any(c => c.Equipment == "Van"));
            // Builds a row from the list's own item template and binds it to the recent search, so
            // its tap gesture runs the command the page declares.
            var row = (View)page.FindByName<CollectionView>("RecentSearchList").ItemTemplate.CreateContent();
            row.BindingContext = recent;
            row.GestureRecognizers.OfType<TapGestureRecognizer>().Single().Command.Execute(recent);
            await TestDevice.Until(() => board.DisplayedSearchResults.All(c => c.Equipment == "Reefer"));
            Assert.Contains(board.DisplayedSearchResults, c => c.DisplayNumber == "4501002");
            Assert.All(board.DisplayedSearchResults, c => Assert.Equal("Reefer", c.Equipment));

            // Edited, it opens in the form with its length of haul.
            board.EditSearchCommand.Execute(recent);
            // Waits for a different form instance whose haul text has left the default
            // "Length_Of_Haul_Text" label.
            await TestDevice.Until(() => ((NavigationPage)app.MainPage).CurrentPage.BindingContext is LoadSearchPageViewModel edit && edit != form && edit.HaulText != BindableBase.Translate("Length_Of_Haul_Text"));
            Assert.Equal(BindableBase.Translate("Long_Haul_Text"), ((LoadSearchPageViewModel)((NavigationPage)app.MainPage).CurrentPage.BindingContext).HaulText);
            DependencyService.Get<ICredentialsService>().Logout();
        });

        [Fact]
        public void A_search_the_server_refuses_shows_no_loads() => TestDevice.OnUiLoop(async () =>
        {
            // A signed-in user whose token is gone: the server answers 401 to the search.
            DependencyService.Get<ICredentialsService>().Logout();
            // A stored user makes the app count as signed in, while no token remains to send.
            AppConfiguration.User = LocalDatabaseTests.Driver;
            // A fresh BrokerageService that has not signed in.
            var board = new LoadSearchResultsPageViewModel(new RecordingNavigation(), new BrokerageService());

            await board.PerformDefaultSearch();
            await TestDevice.Until(() => board.IsNoAvailableLoads);
            Assert.True(board.IsNoAvailableLoads);
            Assert.Empty(board.DisplayedSearchResults);
            // Refused, the search leaves the board empty, with a count of zero and the no-loads
            // state on.
            Assert.Equal(0, board.TotalItemsCount);
        });
    }
}
