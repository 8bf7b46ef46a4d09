using System;
using System.Collections.Generic;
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
    /// The profile pages' view models against the stand-in server: edit profile and log out.
    /// </summary>
    public class ProfileTests : IClassFixture<BrokerageServerFixture>
    {
        static async Task<(BrokerageService Service, ICredentialsService Credentials)> SignIn()
        {
            var credentials = DependencyService.Get<ICredentialsService>();
            var service = new BrokerageService();
            Assert.Equal(LoginProvider.Success, (await new LoginProvider(service, credentials).Login("jdriver", "Driver#2026", null)).Status);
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
            await profile.LoadProfile();
            Assert.Equal("jake.dorsey@ridgeline.com", profile.Email);

            profile.FirstName = " ";
            profile.LastName = "Dorsey";
            profile.Phone = "3125550101";
            Assert.False(await profile.Save());
            Assert.True(profile.FirstNameErrorVisible);
            Assert.False(profile.LastNameErrorVisible);
            Assert.Empty(navigation.Names);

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

            await settings.Logout();

            Assert.True(string.IsNullOrEmpty(credentials.BearerToken));
            Assert.True(string.IsNullOrEmpty(credentials.UserName));
            Assert.Null(AppConfiguration.User);
            Assert.Equal(new[] { "/NavigationPage/LaunchingPage" }, navigation.Names);
        });
        [Fact]
        public void A_driver_with_a_valid_email_is_created_listed_in_the_fleet_and_deleted() => TestDevice.OnUiLoop(async () =>
        {
            var (service, credentials) = await SignIn();
            var added = new RecordingNavigation();
            var newDriver = new AddNewDriversPageViewModel(added, service, null) { FirstName = "Ann", LastName = "Reyes", Phone = "6145550199", Email = "ann.reyes@" };
            Assert.False(await newDriver.Create());
            Assert.True(newDriver.EmailErrorVisible);
            newDriver.Email = "ann.reyes@ridgeline.com";
            Assert.True(await newDriver.Create());
            Assert.Equal(new[] { "back" }, added.Names);

            var fleet = new ManageMyFleetPageViewModel(new RecordingNavigation(), service);
            await fleet.PopulateDriverDetails();
            var row = Assert.Single(fleet.DisplayedSearchResults, d => d.Name == "Ann Reyes");
            Assert.Equal("ann.reyes@ridgeline.com", row.Email);

            var navigation = new RecordingNavigation();
            var confirmation = new DeleteDriverConfirmationPageViewModel(navigation, service);
            confirmation.OnNavigatedTo(new NavigationParameters { { "Driver", row.Driver } });
            Assert.True(await confirmation.Delete());
            Assert.Equal(new[] { "back" }, navigation.Names);

            await fleet.PopulateDriverDetails();
            Assert.DoesNotContain(fleet.DisplayedSearchResults, d => d.Name == "Ann Reyes");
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
            row.EditDriverCommand.Execute(null);
            Assert.Equal(new[] { "AddNewDriversPage" }, opened.Names);

            var navigation = new RecordingNavigation();
            var edit = new AddNewDriversPageViewModel(navigation, service, null);
            edit.OnNavigatedTo(new NavigationParameters { { "Driver", row.Driver } });
            Assert.Equal("6145550122", edit.Phone);
            edit.Phone = "";
            Assert.False(await edit.Create());
            edit.Phone = "6145550177";
            edit.Email = "lin.wu@ridgeline.com";
            Assert.True(await edit.Create());
            Assert.Equal(new[] { "back" }, navigation.Names);

            await fleet.PopulateDriverDetails();
            var changed = Assert.Single(fleet.DisplayedSearchResults, d => d.Name == "Lin Wu");
            Assert.Equal(("6145550177", "lin.wu@ridgeline.com"), (changed.PhoneNumber, changed.Email));
            Assert.True(changed.IsDriveBRIRALIX == row.IsDriveBRIRALIX);
            credentials.Logout();
        });
    }
}
