/*
 * Checks Prism's navigation using two view models that log every INavigationAware callback
 * together with its parameters. A minimal PrismApplication registers two empty content pages. Each
 * test navigates through a NavigationService, then inspects the Xamarin.Forms stacks and the
 * logged calls. The first test pushes with a query string inside a NavigationPage and goes back
 * with parameters. The second pushes modally and closes the modal page. Between steps the tests
 * clear a view model's Calls list, so each later assertion sees only the callbacks of the next
 * navigation.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Briralix.DriverMobile.Tests.PrismNavigation.ViewModels;
using Briralix.DriverMobile.Tests.PrismNavigation.Views;
using Prism.Autofac;
using Prism.Ioc;
using Prism.Navigation;
using Xamarin.Forms;
using Xunit;

namespace Briralix.DriverMobile.Tests
{
    public class PrismNavigationTests
    {
        /// <summary>
        /// Registers only the two test pages and pairs no view model explicitly. Each page gets its
        /// view model from Prism's default naming convention: the Views and ViewModels namespaces
        /// below, plus the ViewModel suffix on the page name.
        /// </summary>
        class TestApp : PrismApplication
        {
            protected override void RegisterTypes(IContainerRegistry containerRegistry)
            {
                containerRegistry.RegisterForNavigation<HomePage>();
                containerRegistry.RegisterForNavigation<TargetPage>();
            }

            /// <summary>
            /// Left empty, so constructing the app opens no page; each test starts navigation
            /// itself with an absolute URI.
            /// </summary>
            protected override void OnInitialized()
            {
            }
        }

        [Fact]
        public void A_query_reaches_the_new_page_and_going_back_hands_its_parameters_to_the_page_below() => TestDevice.OnUiLoop(async () =>
        {
            var app = new TestApp();

            // The leading slash makes the URI absolute, so Prism replaces MainPage with a
            // NavigationPage that wraps HomePage; the home view model then sees NavigatingTo
            // followed by NavigatedTo.
            Assert.True((await app.NavigationService.NavigateAsync("/NavigationPage/HomePage")).Success);
            var navigationPage = Assert.IsType<NavigationPage>(app.MainPage);
            var home = Assert.IsType<HomePage>(navigationPage.CurrentPage);
            var homeViewModel = Assert.IsType<HomePageViewModel>(home.BindingContext);
            Assert.Equal(new[] { "NavigatingTo", "NavigatedTo" }, homeViewModel.Calls.Select(c => c.Name));
            // Cleared so the assertions after the push see only the callbacks that the push
            // caused.
            homeViewModel.Calls.Clear();

            // The home page's own navigation service pushes on its navigation stack.
            var result = await homeViewModel.NavigationService.NavigateAsync("TargetPage?loadId=L-1");

            // If navigation fails, the exception text becomes the assertion message.
            Assert.True(result.Success, result.Exception?.ToString());
            var target = Assert.IsType<TargetPage>(navigationPage.CurrentPage);
            // The relative URI pushes onto the existing stack instead of replacing it, leaving
            // exactly [home, target].
            Assert.Equal(new Page[] { home, target }, navigationPage.Navigation.NavigationStack);
            var targetViewModel = Assert.IsType<TargetPageViewModel>(target.BindingContext);
            Assert.Equal(new[] { "NavigatingTo", "NavigatedTo" }, targetViewModel.Calls.Select(c => c.Name));
            // Both callbacks on the new page carry the query: loadId=L-1 is parsed into the
            // parameters, and the mode is New.
            Assert.All(targetViewModel.Calls, call =>
            {
                Assert.Equal("L-1", call.Parameters.GetValue<string>("loadId"));
                Assert.Equal(NavigationMode.New, call.Parameters.GetNavigationMode());
            });
            // The page left underneath receives only NavigatedFrom, not a NavigatingTo.
            Assert.Equal(new[] { "NavigatedFrom" }, homeViewModel.Calls.Select(c => c.Name));
            homeViewModel.Calls.Clear();

            // Going back pops the target page; the parameters given here are delivered to the page
            // that becomes current.
            result = await targetViewModel.NavigationService.GoBackAsync(new NavigationParameters { { "picked", "L-1" } });

            Assert.True(result.Success, result.Exception?.ToString());
            Assert.Same(home, navigationPage.CurrentPage);
            Assert.Single(navigationPage.Navigation.NavigationStack);
            Assert.Equal("NavigatedFrom", targetViewModel.Calls.Last().Name);
            // Home gets exactly one callback on return, NavigatedTo without a NavigatingTo,
            // carrying picked=L-1 and mode Back.
            var back = Assert.Single(homeViewModel.Calls);
            Assert.Equal("NavigatedTo", back.Name);
            Assert.Equal("L-1", back.Parameters.GetValue<string>("picked"));
            Assert.Equal(NavigationMode.Back, back.Parameters.GetNavigationMode());
        });

        [Fact]
        public void A_modal_page_is_pushed_modally_and_going_back_closes_it() => TestDevice.OnUiLoop(async () =>
        {
            var app = new TestApp();
            // An absolute URI with no NavigationPage segment makes HomePage itself the MainPage.
            await app.NavigationService.NavigateAsync("/HomePage");
            var home = Assert.IsType<HomePage>(app.MainPage);
            var homeViewModel = (HomePageViewModel)home.BindingContext;

            // Parameters passed as an object keep their type: loadId stays the int 7 and is read
            // back with GetValue<int>.
            var result = await app.NavigationService.NavigateAsync("TargetPage", new NavigationParameters { { "loadId", 7 } }, useModalNavigation: true);

            Assert.True(result.Success, result.Exception?.ToString());
            // With useModalNavigation the target lands on MainPage's modal stack, which holds
            // exactly that page.
            var target = Assert.IsType<TargetPage>(Assert.Single(app.MainPage.Navigation.ModalStack));
            var targetViewModel = (TargetPageViewModel)target.BindingContext;
            Assert.Equal(7, targetViewModel.Calls.Last().Parameters.GetValue<int>("loadId"));
            homeViewModel.Calls.Clear();

            // GoBackAsync from a modally pushed page pops the modal stack rather than a navigation
            // stack.
            result = await targetViewModel.NavigationService.GoBackAsync();

            Assert.True(result.Success, result.Exception?.ToString());
            Assert.Empty(app.MainPage.Navigation.ModalStack);
            Assert.Equal("NavigatedTo", Assert.Single(homeViewModel.Calls).Name);
        });
    }
}

namespace Briralix.DriverMobile.Tests.PrismNavigation.Views
{
    public class HomePage : ContentPage
    {
    }

    public class TargetPage : ContentPage
    {
    }
}

namespace Briralix.DriverMobile.Tests.PrismNavigation.ViewModels
{
    /// <summary>
    /// Logs each INavigationAware callback in arrival order, with the parameters object it
    /// received. The navigation service comes in through the constructor, so tests navigate with
    /// the service Prism gave that page.
    /// </summary>
    public class RecordingViewModel : INavigationAware
    {
        public RecordingViewModel(INavigationService navigationService)
        {
            NavigationService = navigationService;
        }

        public INavigationService NavigationService { get; }

        /// <summary>
        /// Name and parameters tuples, appended in call order; tests clear the list between steps.
        /// </summary>
        public List<(string Name, NavigationParameters Parameters)> Calls { get; } = new List<(string Name, NavigationParameters Parameters)>();

        public void OnNavigatingTo(NavigationParameters parameters) => Calls.Add(("NavigatingTo", parameters));

        public void OnNavigatedTo(NavigationParameters parameters) => Calls.Add(("NavigatedTo", parameters));

        public void OnNavigatedFrom(NavigationParameters parameters) => Calls.Add(("NavigatedFrom", parameters));
    }

    /// <summary>
    /// Adds nothing; its name pairs it with HomePage under the naming convention.
    /// </summary>
    public class HomePageViewModel : RecordingViewModel
    {
        public HomePageViewModel(INavigationService navigationService) : base(navigationService)
        {
        }
    }

    /// <summary>
    /// Adds nothing; its name pairs it with TargetPage under the naming convention.
    /// </summary>
    public class TargetPageViewModel : RecordingViewModel
    {
        public TargetPageViewModel(INavigationService navigationService) : base(navigationService)
        {
        }
    }
}
