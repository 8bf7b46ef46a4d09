/*
 * Exercises sign-in through LoginProvider against the fixture's server, plus the pages that follow
 * the terms. App() builds a provider over a new BrokerageService and the credentials service from
 * DependencyService. The tests check a refused and an accepted sign-in and what it stores in
 * AppConfiguration and Carriers, where accepting or declining the terms leads, and that a truck
 * plate is saved to the local sign-up database. Each test ends by logging out; the plate test does
 * so in a finally block, together with clearing the plate, so a failed assertion leaves neither
 * behind.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Briralix.DriverMobile.Common;
using Briralix.DriverMobile.Services;
using Briralix.DriverMobile.Services.BackgroundServices;
using Briralix.DriverMobile.Services.Contracts;
using Briralix.DriverMobile.Services.Implementation;
using Briralix.DriverMobile.Services.Models;
using Briralix.DriverMobile.Droid;
using Briralix.DriverMobile.ViewModels;
using Briralix.DriverMobile.Views;
using Prism.Navigation;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace Briralix.DriverMobile.Tests
{
    /// <summary>
    /// Sign-in through the app's login provider against the stand-in server, and where accepting
    /// the terms leads.
    /// </summary>
    public class SignInTests : IClassFixture<BrokerageServerFixture>
    {
        /// <summary>
        /// Builds a new provider and service for each test. The credentials service is the one
        /// DependencyService resolves, so a logout in one test clears what the next test sees.
        /// </summary>
        static (LoginProvider Provider, BrokerageService Service, ICredentialsService Credentials) App()
        {
            var credentials = DependencyService.Get<ICredentialsService>();
            var service = new BrokerageService();
            return (new LoginProvider(service, credentials), service, credentials);
        }

        [Fact]
        public void A_driver_signs_in_with_the_right_password_and_is_refused_with_a_wrong_one() => TestDevice.OnUiLoop(async () =>
        {
            var (provider, _, credentials) = App();

            // A password off by one character is refused with status Failed and the message
            // "invalid_grant".
            var refused = await provider.Login("jdriver", "Driver#2025", null);
            Assert.Equal(LoginProvider.Failed, refused.Status);
            Assert.Equal("invalid_grant", refused.message);

            var signedIn = await provider.Login("jdriver", "Driver#2026", null);
            Assert.Equal(LoginProvider.Success, signedIn.Status);
            Assert.False(string.IsNullOrEmpty(credentials.BearerToken));
            Assert.Equal("jake.dorsey@ridgeline.com", AppConfiguration.User.name);
            // The address a password reset asks for passes the app's e-mail rule.
            Assert.True(Common.Helpers.ValidationUtil.IsValidEmailAddress(AppConfiguration.User.name));
            // This account belongs to a single carrier, so both carrier lists hold one entry.
            Assert.Equal(new[] { "2-2-C100" }, Carriers.CarrierIdList);
            Assert.Equal(new[] { "Ridgeline Freight LLC" }, Carriers.CarrierNameList);
            Assert.Equal("Jake Dorsey", AppConfiguration.DriverUsername);
            credentials.Logout();
        });

        [Theory]
        [InlineData("mdispatch", "Dispatch#2026", "CarrierSelectionPage")]
        [InlineData("towner", "Owner#2026", "LoadSearchByPlateNumberPage")]
        public void Accepting_the_terms_leads_to_the_carrier_pick_for_two_carriers_and_the_truck_plate_for_one(string user, string password, string next) => TestDevice.OnUiLoop(async () =>
        {
            var (provider, service, credentials) = App();
            Assert.Equal(LoginProvider.Success, (await provider.Login(user, password, null)).Status);
            // Stores the location disclosure as already shown before accepting; the expected next
            // page for each user relies on this.
            await DatabaseInstance.SignUpDatabase.SaveLocationDisclosureShownFlag(true);
            var navigation = new RecordingNavigation();
            var terms = new TermsAndConditionsPageViewModel(navigation, service, credentials);
            // Hands the view model the server's terms, not yet accepted, the way navigation would
            // pass them.
            terms.OnNavigatingTo(new NavigationParameters { { "TermsOfService", await service.GetTermsOfServices(credentials.BearerToken) }, { "IsTermsOfUseAccepted", false } });

            terms.OnAcceptPressed();
            // Polls every 100 ms up to 100 times, about 10 seconds, until accepting has navigated
            // somewhere.
            for (var waited = 0; navigation.Names.Count == 0 && waited < 100; waited++)
                await Task.Delay(100);

            Assert.Equal(new[] { next }, navigation.Names);
            credentials.Logout();
        });

        [Fact]
        public void Declining_the_terms_returns_to_the_log_in_page() => TestDevice.OnUiLoop(async () =>
        {
            new MainActivity().Launch();
            MainLoop.RunUntil(() => Screen.TopPage is LaunchingPage, TimeSpan.FromSeconds(20));
            var (provider, service, credentials) = App();
            Assert.Equal(LoginProvider.Success, (await provider.Login("jdriver", "Driver#2026", null)).Status);
            var app = (App)Application.Current;
            var terms = new NavigationParameters { { "TermsOfService", await service.GetTermsOfServices(credentials.BearerToken) }, { "IsTermsOfUseAccepted", false } };
            // Stacks LaunchingPage, LoginView and the terms page, so declining has the login page
            // beneath it to return to.
            Assert.True((await app.NavigationService.NavigateAsync("/NavigationPage/LaunchingPage/LoginView/TermsAndConditionsPage", terms)).Success);
            Assert.True(MainLoop.RunUntil(() => Screen.TopPage is TermsAndConditionsPage, TimeSpan.FromSeconds(20)));

            ((TermsAndConditionsPageViewModel)Screen.TopPage.BindingContext).DeclineCommand.Execute(null);

            Assert.True(MainLoop.RunUntil(() => Screen.TopPage is LoginView, TimeSpan.FromSeconds(20)));
            credentials.Logout();
        });

        [Fact]
        public void A_truck_plate_with_moves_is_kept_for_the_user_and_the_sign_in_goes_on() => TestDevice.OnUiLoop(async () =>
        {
            var (provider, service, credentials) = App();
            Assert.Equal(LoginProvider.Success, (await provider.Login("jdriver", "Driver#2026", null)).Status);
            // Sets the carrier as a carrier pick would, before searching by plate.
            AppConfiguration.CarrierCode = "2-2-C100";
            var navigation = new RecordingNavigation();
            var plate = new LoadSearchByPlateNumberPageViewModel(navigation, service) { TruckPlateEntryText = "TRK-101" };
            try
            {
                plate.ViewMovesCommand.Execute(null);
                // Waits for any navigation, since the page that follows varies with local state.
                await TestDevice.Until(() => navigation.Pages.Count > 0);

                // The plate is kept in the local user preferences.
                Assert.Equal("TRK-101", (await DatabaseInstance.SignUpDatabase.GetUserPreferences())?.LicensePlateNumber);
                Assert.Contains(navigation.Names.Single(), new[] { "TutorialsWelcomePage", "BackgroundLocationDisclosurePage", "BrokerageTabbedPage" });
            }
            finally
            {
                // Runs even if an assertion fails: clears the stored and in-memory plate and signs
                // out, so later tests start without it.
                await DatabaseInstance.SignUpDatabase.SaveLicensePlateAsync("");
                AppConfiguration.LicensePlateNumber = null;
                credentials.Logout();
            }
        });
    }
}
