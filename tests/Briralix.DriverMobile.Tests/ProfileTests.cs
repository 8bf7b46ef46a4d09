/*
 * Drives the profile-area view models against the server that BrokerageServerFixture shares across
 * this class. Each test signs in through LoginProvider first and ends signed out. Most tests build
 * a view model directly with a RecordingNavigation, then check the page names it recorded and what
 * the server returns afterwards. The Settings close and Contact support tests instead launch the
 * Android activity and navigate the real App. SignIn also writes AppConfiguration's static user
 * preference and carrier fields, so every test sets that state up again after signing in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Briralix.DriverMobile.Common;
using Briralix.DriverMobile.Droid;
using Briralix.DriverMobile.Services;
using Briralix.DriverMobile.Services.Contracts;
using Briralix.DriverMobile.Services.Implementation;
using Briralix.DriverMobile.ViewModels;
using Briralix.DriverMobile.Views;
using Briralix.DriverMobile.Views.ControlTemplates;
using Prism.Navigation;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace Briralix.DriverMobile.Tests
{
    /// <summary>
    /// The profile pages against the stand-in server: edit profile, settings, contact support,
    /// the fleet and log out.
    /// </summary>
    public class ProfileTests : IClassFixture<BrokerageServerFixture>
    {
        /// <summary>
        /// Signs in, nulls the stored user preference and sets the carrier code and name so the
        /// view models built next find a carrier. Returns the service and credentials for the test
        /// to use and log out with.
        /// </summary>
        static async Task<(BrokerageService Service, ICredentialsService Credentials)> SignIn()
        {
            var credentials = DependencyService.Get<ICredentialsService>();
            var service = new BrokerageService();
            // Asserting the status makes a failed sign-in stop the test here, not later inside a
            // view model.
            Assert.Equal(LoginProvider.Success, (await new LoginProvider(service, credentials).Login("jdriver", "Driver#2026", null)).Status);
            // Nulled so no preference from an earlier sign-in carries over into this test.
            AppConfiguration.UserPreference = null;
            // The home sets the carrier once the terms are accepted; jdriver drives for 2-2-C100 only.
            (AppConfiguration.CarrierCode, AppConfiguration.CarrierName) = ("2-2-C100", "Ridgeline Freight LLC");
            return (service, credentials);
        }

        [Fact]
        public void The_profile_needs_a_first_name_and_a_valid_one_reaches_the_server() => TestDevice.OnUiLoop(async () =>
        {
            var (service, credentials) = await SignIn();
            var navigation = new RecordingNavigation();
            var profile = new EditUserProfilePageViewModel(navigation, service, null);
            // Loads the profile from the server; the e-mail check confirms it belongs to the
            // signed-in account.
            await profile.LoadProfile();
            Assert.Equal("jake.dorsey@ridgeline.com", profile.Email);

            // A single space counts as no first name: Save returns false, only the first-name
            // error shows, and nothing is navigated.
            profile.FirstName = " ";
            profile.LastName = "Dorsey";
            profile.Phone = "3125550101";
            Assert.False(await profile.Save());
            Assert.True(profile.FirstNameErrorVisible);
            Assert.False(profile.LastNameErrorVisible);
            Assert.Empty(navigation.Names);

            // With a first name, Save succeeds, hides the error and opens EditProfileSuccessPage.
            // The profile read back from the server holds all three saved fields.
            profile.FirstName = "Jacob";
            Assert.True(await profile.Save());
            Assert.False(profile.FirstNameErrorVisible);
            Assert.Equal(new[] { "EditProfileSuccessPage" }, navigation.Names);
            var stored = (await service.GetUserProfile(profile.Email)).userPreference;
            Assert.Equal(("Jacob", "Dorsey", "3125550101"), (stored.firstName, stored.lastName, stored.phoneNumber));
            credentials.Logout();
        });

        [Fact]
        public void Log_out_forgets_the_user_and_opens_the_launch_screen() => TestDevice.OnUiLoop(async () =>
        {
            var (service, credentials) = await SignIn();
            var navigation = new RecordingNavigation();
            var settings = new SettingsPageViewModel(navigation, service, credentials);

            // Logout is expected to clear the token, the user name, AppConfiguration.User and the
            // carrier code, then navigate to an absolute launch URI.
            await settings.Logout();

            Assert.True(string.IsNullOrEmpty(credentials.BearerToken));
            Assert.True(string.IsNullOrEmpty(credentials.UserName));
            Assert.Null(AppConfiguration.User);
            Assert.Null(AppConfiguration.CarrierCode);
            Assert.Equal(new[] { "/NavigationPage/LaunchingPage" }, navigation.Names);
        });

        /// <summary>The app started and signed in as jdriver, on Profile, then on the page named.</summary>
        static async Task<(App App, Page Page)> OpenFromProfile(string page)
        {
            // Launches the Android main activity and runs the main loop until LaunchingPage is on
            // top, for up to 20 seconds, before signing in. Application.Current is then the App
            // whose NavigationService is used below.
            new MainActivity().Launch();
            MainLoop.RunUntil(() => Screen.TopPage is LaunchingPage, TimeSpan.FromSeconds(20));
            await SignIn();
            var app = (App)Application.Current;
            // The absolute URI rebuilds the stack as a NavigationPage with ProfileMainPage under
            // the named page, so going back lands on Profile. The page returned is the
            // NavigationPage's current one.
            Assert.True((await app.NavigationService.NavigateAsync("/NavigationPage/ProfileMainPage/" + page)).Success);
            return (app, ((NavigationPage)app.MainPage).CurrentPage);
        }

        [Fact]
        public void Settings_is_left_by_its_close_icon() => TestDevice.OnUiLoop(async () =>
        {
            var (app, page) = await OpenFromProfile("SettingsPage");
            // Finds the close icon by layout: the first StackLayout inside the page's root
            // StackLayout holds exactly one Image.
            var close = ((StackLayout)((ContentPage)page).Content).Children.OfType<StackLayout>().First().Children.OfType<Image>().Single();
            // Raises the icon's tap recognizer as a user tap would; the test then waits for
            // ProfileMainPage to become current.
            close.GestureRecognizers.OfType<TapGestureRecognizer>().Single().SendTapped(close);
            await TestDevice.Until(() => ((NavigationPage)app.MainPage).CurrentPage is ProfileMainPage);
            Assert.IsType<ProfileMainPage>(((NavigationPage)app.MainPage).CurrentPage);
            DependencyService.Get<ICredentialsService>().Logout();
        });

        [Fact]
        public void Settings_counts_the_carriers_posted_trucks() => TestDevice.OnUiLoop(async () =>
        {
            var (service, credentials) = await SignIn();
            var settings = new SettingsPageViewModel(new RecordingNavigation(), service, credentials);
            await settings.CalculatePostedTruckCount();
            // Compared with the server's requested loads for the same carrier code and user. The
            // nonzero check stops the test from passing on two empty counts.
            Assert.Equal((await service.GetRequestedLoads("2-2-C100", "jdriver")).Count, settings.PostedTruckCount);
            Assert.NotEqual(0, settings.PostedTruckCount);
            credentials.Logout();
        });

        [Fact]
        public void Contact_support_shows_the_GPS_banner_whose_chat_icon_opens_live_chat_and_a_back_arrow() => TestDevice.OnUiLoop(async () =>
        {
            var (app, page) = await OpenFromProfile("ContactSupportPage");
            // The back arrow is the named BackButtonFrame, which must be visible on this page.
            Assert.True(((ContentPage)page).FindByName<StackLayout>("BackButtonFrame").IsVisible);
            var banner = ((StackLayout)((ContentPage)page).Content).Children.OfType<GpsBannerView>().Single();
            // Runs the banner's live chat command directly instead of tapping the icon, then waits
            // for LiveChatPage.
            banner.OnTappedCommandLiveChat.Execute(null);
            await TestDevice.Until(() => ((NavigationPage)app.MainPage).CurrentPage is LiveChatPage);
            Assert.IsType<LiveChatPage>(((NavigationPage)app.MainPage).CurrentPage);
            DependencyService.Get<ICredentialsService>().Logout();
        });
        [Fact]
        public void A_driver_with_a_valid_email_is_created_listed_in_the_fleet_and_deleted() => TestDevice.OnUiLoop(async () =>
        {
            var (service, credentials) = await SignIn();
            var added = new RecordingNavigation();
            // An address ending at "@" fails the e-mail rule: Create returns false and shows the
            // e-mail error. With a full address it succeeds and records a navigation back.
            var newDriver = new AddNewDriversPageViewModel(added, service, null) { FirstName = "Ann", LastName = "Reyes", Phone = "6145550199", Email = "ann.reyes@" };
            Assert.False(await newDriver.Create());
            Assert.True(newDriver.EmailErrorVisible);
            newDriver.Email = "ann.reyes@ridgeline.com";
            Assert.True(await newDriver.Create());
            Assert.Equal(new[] { "back" }, added.Names);

            var fleet = new ManageMyFleetPageViewModel(new RecordingNavigation(), service);
            await fleet.PopulateDriverDetails();
            // The new driver must appear exactly once in the reloaded fleet, with the e-mail that
            // was entered.
            var row = Assert.Single(fleet.DisplayedSearchResults, d => d.Name == "Ann Reyes");
            Assert.Equal("ann.reyes@ridgeline.com", row.Email);

            var navigation = new RecordingNavigation();
            var confirmation = new DeleteDriverConfirmationPageViewModel(navigation, service);
            // The confirmation view model gets the row's driver the way navigation would deliver
            // it, as the "Driver" parameter.
            confirmation.OnNavigatedTo(new NavigationParameters { { "Driver", row.Driver } });
            Assert.True(await confirmation.Delete());
            Assert.Equal(new[] { "back" }, navigation.Names);

            // Reloading the fleet from the server shows the deletion took effect.
            await fleet.PopulateDriverDetails();
            Assert.DoesNotContain(fleet.DisplayedSearchResults, d => d.Name == "Ann Reyes");
            credentials.Logout();
        });

        [Fact]
        public void A_driver_who_still_has_moves_is_not_deleted_and_the_fleet_shows_why() => TestDevice.OnUiLoop(async () =>
        {
            var (service, credentials) = await SignIn();
            var fleet = new ManageMyFleetPageViewModel(new RecordingNavigation(), service);
            await fleet.PopulateDriverDetails();
            var row = Assert.Single(fleet.DisplayedSearchResults, d => d.Name == "Jake Dorsey");

            var back = new RecordingNavigation();
            var confirmation = new DeleteDriverConfirmationPageViewModel(back, service);
            confirmation.OnNavigatedTo(new NavigationParameters { { "Driver", row.Driver } });
            // Deleting a driver who still has moves returns false.
            Assert.False(await confirmation.Delete());

            var opened = new RecordingNavigation();
            // The parameters the confirmation sent back are handed to a new fleet view model,
            // which is expected to open DriverIncompleteLoadErrorPage from them. The wait lets
            // that navigation happen after OnNavigatedTo returns.
            new ManageMyFleetPageViewModel(opened, service).OnNavigatedTo((NavigationParameters)back.Pages.Single().Parameters);
            await TestDevice.Until(() => opened.Names.Count > 0);
            Assert.Equal(new[] { "DriverIncompleteLoadErrorPage" }, opened.Names);
            await fleet.PopulateDriverDetails();
            // The driver is still listed, so the refused delete changed nothing on the server.
            Assert.Contains(fleet.DisplayedSearchResults, d => d.Name == "Jake Dorsey");
            credentials.Logout();
        });

        [Fact]
        public void A_fleet_driver_opened_from_his_edit_icon_is_changed_on_the_server() => TestDevice.OnUiLoop(async () =>
        {
            var (service, credentials) = await SignIn();
            var opened = new RecordingNavigation();
            var fleet = new ManageMyFleetPageViewModel(opened, service);
            await fleet.PopulateDriverDetails();
            var row = Assert.Single(fleet.DisplayedSearchResults, d => d.Name == "Lin Wu");
            // The row's edit command opens AddNewDriversPage.
            row.EditDriverCommand.Execute(null);
            Assert.Equal(new[] { "AddNewDriversPage" }, opened.Names);

            var navigation = new RecordingNavigation();
            var edit = new AddNewDriversPageViewModel(navigation, service, null);
            // The "Driver" parameter pre-fills the form, so the phone shows the server's stored
            // number.
            edit.OnNavigatedTo(new NavigationParameters { { "Driver", row.Driver } });
            Assert.Equal("6145550122", edit.Phone);
            // An empty phone is refused before anything is sent.
            edit.Phone = "";
            Assert.False(await edit.Create());
            edit.Phone = "6145550177";
            edit.Email = "lin.wu@ridgeline.com";
            Assert.True(await edit.Create());
            Assert.Equal(new[] { "back" }, navigation.Names);

            await fleet.PopulateDriverDetails();
            var changed = Assert.Single(fleet.DisplayedSearchResults, d => d.Name == "Lin Wu");
            // The reloaded row carries the new phone and e-mail.
            Assert.Equal(("6145550177", "lin.wu@ridgeline.com"), (changed.PhoneNumber, changed.Email));
            // The IsDriveBRIRALIX flag must match its value before the edit, so saving the form
            // leaves it unchanged.
            Assert.True(changed.IsDriveBRIRALIX == row.IsDriveBRIRALIX);
            credentials.Logout();
        });
    }
}
