/*
 * Exercises the load board's view models one at a time against the server from
 * BrokerageServerFixture, which xUnit shares across the class. Each test signs in through
 * TestSignIn.AsCarrier and builds a view model with a RecordingNavigation. It feeds the view model
 * NavigationParameters as page navigation would, then waits with TestDevice.Until for its
 * asynchronous work. Finally it checks the view model's properties or the pages and parameters it
 * navigated to. Load identifiers, cities and counts are those the server's data holds for the
 * carrier.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Briralix.DriverMobile.Common;
using Briralix.DriverMobile.Models;
using Briralix.DriverMobile.Services;
using Briralix.DriverMobile.Services.Contracts;
using Briralix.DriverMobile.Services.Dto;
using Briralix.DriverMobile.Services.Implementation;
using Briralix.DriverMobile.Services.Models;
using Briralix.DriverMobile.ViewModels;
using Prism.Navigation;
using Xamarin.Forms;
using Xunit;

namespace Briralix.DriverMobile.Tests
{
    /// <summary>
    /// The load board's pages (load details, the place picker, saved searches) through their view
    /// models against the stand-in server, as jdriver of carrier 2-2-C100.
    /// </summary>
    public class LoadBoardTests : IClassFixture<BrokerageServerFixture>
    {
        [Fact]
        public void A_loads_details_show_its_lane_and_open_its_stops() => TestDevice.OnUiLoop(async () =>
        {
            var service = await TestSignIn.AsCarrier();
            // An empty filter dictionary asks for every load of the carrier; Single throws unless
            // exactly one has identifier 4501002.
            var load = (await service.GetAvailableLoads(new Dictionary<string, object>(), "2-2-C100")).items.Single(l => l.loadIdentifier == "4501002");
            var navigation = new RecordingNavigation();
            var details = new LoadDetailsPageViewModel(navigation);
            // The load arrives under the same key the search results pass it on with.
            details.OnNavigatedTo(new NavigationParameters { { "LOAD_SEARCH_RESULTS", load } });

            Assert.Equal("Chicago, IL", details.Origin);
            Assert.Equal("Atlanta, GA", details.Destination);
            Assert.Equal("Reefer", details.Equipment);
            Assert.True(details.IsMultiStop);
            details.ViewStopsCommand.Execute(null);
            await TestDevice.Until(() => navigation.Pages.Count > 0);
            var stops = navigation.Pages.Single();
            Assert.Equal("MultiStopPage", stops.Name);
            // Assert.Equal on the sequences checks the order of the stops as well as their cities.
            Assert.Equal(new[] { "Chicago", "Nashville", "Atlanta" }, stops.Parameters.GetValue<List<Services.Models.LoadStop>>("stopRequirements").Select(s => s.cityName));
        });

        [Fact]
        public void The_place_picker_suggests_the_servers_cities_and_hands_back_the_chosen_one() => TestDevice.OnUiLoop(async () =>
        {
            var service = await TestSignIn.AsCarrier();
            var navigation = new RecordingNavigation();
            var picker = new AutoSuggestLocationPageViewModel(navigation, service);
            // "Origin" is echoed back with the chosen city, so the caller knows which field to
            // fill.
            picker.OnNavigatedTo(new NavigationParameters { { "LocationType", "Origin" } });
            picker.SearchText = "Nash";
            await picker.SearchAsync();

            // "Nash" must match exactly one suggestion; Assert.Single fails on zero or several.
            var nashville = Assert.Single(picker.FilteredLocationsList);
            Assert.Equal("Nashville, TN", nashville.CitySuggested);
            picker.SelectedItemCommand.Execute(nashville);
            await TestDevice.Until(() => navigation.Pages.Count > 0);
            var back = navigation.Pages.Single();
            Assert.Equal("back", back.Name);
            var city = back.Parameters.GetValue<City>("SelectedLocation");
            Assert.Equal(("Nashville", "TN"), (city.CityName, city.StateCode));
            Assert.Equal("Origin", back.Parameters.GetValue<string>("LocationType"));
        });

        [Fact]
        public void A_saved_search_cannot_take_a_name_in_use_and_is_renamed_on_the_server() => TestDevice.OnUiLoop(async () =>
        {
            var service = await TestSignIn.AsCarrier();
            var created = await service.CreateSaveSearch(new SavedSearch
            {
                Name = "Chicago reefers", UserName = "jdriver", PartnerIdentifier = "2-2-C100",
                JsonFilter = new SavedSearchLoadFilter { EquipmentCategory = new[] { "R" } },
                JsonUIFilter = new LoadSavedSearchFilter { OriginRadius = 100, LaneFilter = new Services.Models.LaneFilter { Origin = "Chicago, IL", OriginLatitude = 41.8781, OriginLongitude = -87.6298 } }
            });
            var saved = new SavedSearchPageViewModel(new RecordingNavigation(), service);
            await saved.GetSaveSearchList();
            var search = saved.SaveSearchList.Single(s => s.FilterId == created.FilterId);
            // The lane's "Chicago, IL" origin reaches the list as the city alone under
            // PICKUP_CITY.
            Assert.Equal("Chicago", search.LoadSearchQueryParameters["PICKUP_CITY"]);

            var navigation = new RecordingNavigation();
            var edit = new EditSavedSearchPageViewModel(navigation, service, null);
            var parameters = new NavigationParameters { { "Savesearchmodel", search }, { "savesearchname", search.SaveSearchName }, { "savesearchfilterID", search.FilterId } };
            // Both hooks get the same parameters, in the order Prism calls them when a page is
            // pushed.
            edit.OnNavigatingTo(parameters);
            edit.OnNavigatedTo(parameters);

            // A name the test expects to clash with one already in use, so the update must be
            // refused.
            edit.NameOfSaveSearch = "midwest VANS ";
            edit.UpdateSavedSearch.Execute();
            await TestDevice.Until(() => edit.IsErrorVisible);
            Assert.True(edit.IsErrorVisible);
            // No recorded navigation means the refused rename left the page open.
            Assert.Empty(navigation.Pages);

            edit.NameOfSaveSearch = "Chicago to the south";
            edit.UpdateSavedSearch.Execute();
            await TestDevice.Until(() => navigation.Pages.Count > 0);
            Assert.Equal("Chicago to the south", navigation.Pages.Single().Parameters.GetValue<string>("savesearchname"));
            SavedSearchList stored = null;
            // Polls up to 100 times at 50 ms, about five seconds, until the server lists the new
            // name; stored is null on the first pass, which the null-conditional allows.
            for (int i = 0; i < 100 && stored?.SavedSearchName != "Chicago to the south"; i++)
            {
                await Task.Delay(50);
                stored = (await service.FetchSaveSearchList(new ViewSavedSearchQuery { Username = "jdriver" })).items.Single(s => s.FilterId == created.FilterId);
            }
            Assert.Equal("Chicago to the south", stored.SavedSearchName);
            // The rename keeps the search's UI filter, whose lane still names Chicago.
            Assert.Contains("Chicago, IL", stored.JsonUIFilter);
        });

        [Fact]
        public void The_reloads_of_an_assigned_load_are_the_loads_near_its_delivery_after_it() => TestDevice.OnUiLoop(async () =>
        {
            var service = await TestSignIn.AsCarrier();
            // L-100001 delivers a van load in Chicago on 12/17/26, as My Loads' reload button asks.
            var query = QueryParametersHepler.PopulateReloadsQueryParameters(
                new QueryParametersHepler.ReloadPresentationModel("2026-12-17T07:00:00", "2026-12-17T09:00:00", "41.8781", "-87.6298", "Chicago", "IL"), "Van");
            var reloads = new AvailableReloadsPageViewModel(new RecordingNavigation(), service, new Prism.Services.DeviceService(), null);
            // The query arrives under the key the board's searches use, and DisplayNumber carries
            // the assigned load's number.
            reloads.OnNavigatedTo(new NavigationParameters { { "LOAD_SEARCH_QUERY_PARAMETERS", query }, { "DisplayNumber", "100001" } });
            await TestDevice.Until(() => reloads.DisplayedSearchResults.Count > 0);

            var reload = Assert.Single(reloads.DisplayedSearchResults);
            // Only 4501013 lies near that delivery and after it, and it comes back flagged as a
            // reload.
            Assert.Equal("4501013", reload.loadIdentifier);
            Assert.True(reload.IsReload);
        });
        [Fact]
        public void An_upcoming_loads_reloads_button_shows_the_count_near_its_delivery() => TestDevice.OnUiLoop(async () =>
        {
            var service = await TestSignIn.AsCarrier();
            // Registered so that DependencyService lookups of IBrokerageService reach this
            // signed-in service; NoAutoStartMove takes the task manager's place.
            DependencyService.RegisterSingleton<IBrokerageService>(service);
            DependencyService.Register<ITaskManagerAutoStartMove, NoAutoStartMove>();
            AppConfiguration.LicensePlateNumber = "TRK-101";
            var myLoads = new AssignedLoadsPageViewModel(null, null, service);

            await myLoads.RefreshAsync();
            var upcoming = Assert.Single(myLoads.AssignedMoves, m => m.loadIdentifier == "L-100001");
            // One reload, matching the single load the reloads test finds near the same delivery.
            Assert.Equal(1, upcoming.ReloadsCount);
            Assert.True(upcoming.IsReloadsSectionVisible);
        });

        [Fact]
        public void Recommended_loads_are_the_servers_loads_marked_recommended() => TestDevice.OnUiLoop(async () =>
        {
            var service = await TestSignIn.AsCarrier();
            var recommended = new RecommendedLoadsPageViewModel(new RecordingNavigation(), service, new Prism.Services.DeviceService(), null);
            recommended.OnNavigatedTo(new NavigationParameters { { "LOAD_SEARCH_QUERY_PARAMETERS", new Dictionary<string, object> { { "PICKUP_STATE", "TX" } } } });
            await TestDevice.Until(() => recommended.DisplayedRecommendedResults.Count > 0);

            // Ordered before comparing, because only the set of pickup cities is checked, not the
            // view model's order.
            Assert.Equal(new[] { "Dallas", "Dallas", "Houston" }, recommended.DisplayedRecommendedResults.Select(l => l.pickupCity).OrderBy(c => c));
            // Every result must carry both flags, not just one.
            Assert.All(recommended.DisplayedRecommendedResults, l => Assert.True(l.IsRecommendedType && l.IsRecommended));
        });
    }
}
