using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Briralix.DriverMobile.Common;
using Briralix.DriverMobile.Services;
using Briralix.DriverMobile.Services.Contracts;
using Briralix.DriverMobile.Services.Implementation;
using Briralix.DriverMobile.ViewModels;
using Prism.Navigation;
using Xamarin.Forms;
using Xunit;

namespace Briralix.DriverMobile.Tests
{
    /// <summary>
    /// The load board's search results view model against the stand-in server.
    /// </summary>
    public class LoadSearchTests : IClassFixture<BrokerageServerFixture>
    {
        class Navigation : INavigationService
        {
            static Task<INavigationResult> Done() => Task.FromResult<INavigationResult>(new NavigationResult { Success = true });
            public Task<INavigationResult> GoBackAsync() => Done();
            public Task<INavigationResult> GoBackAsync(INavigationParameters parameters) => Done();
            public Task<INavigationResult> NavigateAsync(Uri uri) => Done();
            public Task<INavigationResult> NavigateAsync(Uri uri, INavigationParameters parameters) => Done();
            public Task<INavigationResult> NavigateAsync(string name) => Done();
            public Task<INavigationResult> NavigateAsync(string name, INavigationParameters parameters) => Done();
            public Task<INavigationResult> NavigateAsync(string name, INavigationParameters parameters = null, bool? useModalNavigation = null, bool animated = true) => Done();
        }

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
            Assert.Equal(LoginProvider.Success, (await new LoginProvider(service, credentials).Login("jdriver", "Driver#2026", null)).Status);
            AppConfiguration.CarrierCode = "2-2-C100";
            var board = new LoadSearchResultsPageViewModel(new Navigation(), service);

            await board.PerformDefaultSearch();
            await TestDevice.Until(() => board.DisplayedSearchResults.Count > 0);
            Assert.Equal(13, board.TotalItemsCount);
            Assert.Equal(13, board.DisplayedSearchResults.Count);
            Assert.Contains(board.DisplayedSearchResults, l => l.loadIdentifier == "4501001" && l.pickupCity == "Chicago");
            var pickups = board.DisplayedSearchResults.Select(l => DateTime.Parse(l.pickupWindowStart)).ToList();
            Assert.Equal(pickups.OrderBy(p => p), pickups);
            Assert.False(board.IsNoAvailableLoads);

            board.SelectedSortOption = nameof(LoadSearchResultsPageViewModel.SortSelected.Longest_Distance);
            var longest = board.DisplayedSearchResults.Max(l => decimal.Parse(l.distance));
            await TestDevice.Until(() => decimal.Parse(board.DisplayedSearchResults[0].distance) == longest);
            var distances = board.DisplayedSearchResults.Select(l => decimal.Parse(l.distance)).ToList();
            Assert.Equal(distances.OrderByDescending(d => d), distances);
            credentials.Logout();
        });

        [Fact]
        public void A_search_the_server_refuses_shows_no_loads() => TestDevice.OnUiLoop(async () =>
        {
            // A signed-in user whose token is gone: the server answers 401 to the search.
            DependencyService.Get<ICredentialsService>().Logout();
            AppConfiguration.User = LocalDatabaseTests.Driver;
            var board = new LoadSearchResultsPageViewModel(new Navigation(), new BrokerageService());

            await board.PerformDefaultSearch();
            await TestDevice.Until(() => board.IsNoAvailableLoads);
            Assert.True(board.IsNoAvailableLoads);
            Assert.Empty(board.DisplayedSearchResults);
            Assert.Equal(0, board.TotalItemsCount);
        });
    }
}
