/*
 * Drives the driver app's truck-posting, posted-truck, alert-settings and load-request view models
 * against the in-process brokerage server, one scenario per test. Each test runs on the UI loop
 * through TestDevice.OnUiLoop and signs in through TestSignIn.AsCarrier to get a working service.
 * RecordingNavigation keeps every page navigated to, with its parameters, so a test reads the last
 * entry to find the next page and hands those parameters to the next view model itself, standing
 * in for the real page. Outcomes are checked on the view models and by reading the server's
 * requested loads back. One test instead launches the whole app and moves through its real pages.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Briralix.DriverMobile.Common;
using Briralix.DriverMobile.Droid;
using Briralix.DriverMobile.PresentationModels;
using Briralix.DriverMobile.Services;
using Briralix.DriverMobile.Services.Contracts;
using Briralix.DriverMobile.Services.Implementation;
using Briralix.DriverMobile.Services.Models;
using Briralix.DriverMobile.ViewModels;
using Briralix.DriverMobile.Views;
using Prism.Navigation;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace Briralix.DriverMobile.Tests
{
    /// <summary>
    /// Posted trucks, their alerts and load requests, through the pages' view models against the
    /// stand-in server, as jdriver of carrier 2-2-C100.
    /// </summary>
    public class TrucksTests : IClassFixture<BrokerageServerFixture>
    {
        /// <summary>The app's BrokerageService, keeping the load requests it is asked to send.</summary>
        public class Recording : DispatchProxy
        {
            /// <summary>
            /// Every call on the proxy is forwarded here, so it must be set right after
            /// DispatchProxy.Create and before the proxy is handed to a view model.
            /// </summary>
            public IBrokerageService Service;
            /// <summary>
            /// Kept in call order, which the last assertion of the alert-settings test relies on.
            /// </summary>
            public readonly List<RequestLoadsModal> Requests = new List<RequestLoadsModal>();
            /// <summary>
            /// Records only RequestLoadAvailability calls, taking their first argument, then
            /// forwards each call unchanged so the server still receives it and the caller gets the
            /// real task back.
            /// </summary>
            protected override object Invoke(MethodInfo method, object[] args)
            {
                if (method.Name == nameof(IBrokerageService.RequestLoadAvailability)) Requests.Add((RequestLoadsModal)args[0]);
                return method.Invoke(Service, args);
            }
        }

        /// <summary>
        /// Posts an available truck straight through the service, bypassing the page, with a
        /// one-day window: daysAhead 4 gives a pickup from today+4 to today+5, delivering to TX
        /// with equipment category V.
        /// </summary>
        static Task<bool> Post(IBrokerageService service, string city, string state, int daysAhead) => service.RequestLoadAvailability(new RequestLoadsModal
        {
            IsAvailable = true, CarrierId = "2-2-C100", PickUpCity = city, PickUpState = state, DeliveryState = "TX",
            PickUpStart = DateTime.Today.AddDays(daysAhead), PickUpEnd = DateTime.Today.AddDays(daysAhead + 1), EquipmentCategory = "V",
        });

        [Fact]
        public void A_truck_posted_on_the_post_a_truck_page_is_kept_by_the_server_and_listed() => TestDevice.OnUiLoop(async () =>
        {
            var service = await TestSignIn.AsCarrier();
            var navigation = new RecordingNavigation();
            var post = new PostATruckPageViewModel(navigation, service)
            {
                OriginText = "Columbus, OH",
                DestinationText = "Chicago, IL",
                PickUpStartDate = DateTime.Today.AddDays(2),
                PickUpEndDate = DateTime.Today.AddDays(3),
            };
            // Origin, destination and dates are set but no equipment is chosen yet, and this first
            // post is expected to fail and show the error.
            Assert.False(await post.PostTruck());
            Assert.True(post.IsErrorVisible);

            // The equipment page, in posted-truck mode, hands back its rows with Van chosen.
            await post.OpenEquipment();
            // The last recorded navigation is the equipment page; the PostATruckPage flag puts it
            // in posted-truck mode.
            var (name, parameters) = navigation.Pages.Last();
            Assert.Equal("MultipleEquipmentSelectionPage", name);
            Assert.True(parameters.GetValue<bool>("PostATruckPage"));
            var rows = parameters.GetValue<List<EquipmentListPresentationModel>>("EquipmentFilterList");
            // Marks the row in the list the view model sent out, then returns it through
            // OnNavigatedTo as the equipment page would on going back.
            rows.Single(r => r.Description == "Van").isSelected = true;
            post.OnNavigatedTo(new NavigationParameters { { "EquipmentFilterList", rows } });
            Assert.Equal("Van", post.EquipmentText);

            Assert.True(await post.PostTruck());
            Assert.Equal("PostATruckSuccessPopupPage", navigation.Pages.Last().Name);
            // The server keeps city and state apart, so "Columbus, OH" comes back as Columbus and
            // OH, and Van as category V.
            var kept = (await service.GetRequestedLoads("2-2-C100", "jdriver")).Single(t => t.PickUpCity == "Columbus");
            Assert.Equal(("OH", "Chicago", "IL", "V"), (kept.PickUpState, kept.DeliveryCity, kept.DeliveryState, kept.EquipmentCategory));
            Assert.Equal(DateTime.Today.AddDays(2), kept.PickUpStart);

            // A fresh list view model reads the server again; its card joins city and state back
            // into "Columbus, OH".
            var posted = new PostedTrucksPageViewModel(navigation, service);
            await posted.SetupUI();
            var card = posted.PostedTruckList.Single(t => t.ReqLoad.TruckId == kept.TruckId);
            Assert.Equal(("Van", "Columbus, OH", "Chicago, IL"), (card.VehicleType, card.Origin, card.Destination));
        });

        [Fact]
        public void A_posted_trucks_loads_include_those_picked_up_on_its_last_day() => TestDevice.OnUiLoop(async () =>
        {
            var service = await TestSignIn.AsCarrier();
            var navigation = new RecordingNavigation();
            var post = new PostATruckPageViewModel(navigation, service) { OriginText = "Chicago, IL", DestinationText = "Atlanta, GA", PickUpStartDate = new DateTime(2026, 12, 15), PickUpEndDate = new DateTime(2026, 12, 15) };
            await post.OpenEquipment();
            var rows = navigation.Pages.Last().Parameters.GetValue<List<EquipmentListPresentationModel>>("EquipmentFilterList");
            rows.Single(r => r.Description == "Reefer").isSelected = true;
            post.OnNavigatedTo(new NavigationParameters { { "EquipmentFilterList", rows } });
            Assert.True(await post.PostTruck());

            // VIEW LOADS searches the board with the truck's lane, equipment and window: 4501002 is picked up at 14:00 that day.
            var posted = new PostedTrucksPageViewModel(navigation, service);
            await posted.SetupUI();
            // The command navigates asynchronously, so the test waits for the results page before
            // reading its parameters.
            posted.ViewLoadCommad.Execute(posted.PostedTruckList.Single(t => t.VehicleType == "Reefer" && t.Origin == "Chicago, IL"));
            await TestDevice.Until(() => navigation.Pages.Last().Name == "LoadSearchResultsPage");
            // The query the results page would run is replayed against the server to check which
            // loads it returns.
            var query = navigation.Pages.Last().Parameters.GetValue<Dictionary<string, object>>("LOAD_SEARCH_QUERY_PARAMETERS");
            Assert.Contains((await service.GetAvailableLoads(query, "2-2-C100")).items, l => l.loadIdentifier == "4501002");
        });

        [Fact]
        public void Back_from_a_posted_trucks_loads_returns_to_the_posted_trucks() => TestDevice.OnUiLoop(async () =>
        {
            // Starts the whole app and waits up to 20 seconds for its launching page.
            new MainActivity().Launch();
            MainLoop.RunUntil(() => Screen.TopPage is LaunchingPage, TimeSpan.FromSeconds(20));
            var app = (App)Application.Current;
            // Logs in through the services the app registered with DependencyService, so the app's
            // own service holds the session.
            Assert.Equal(LoginProvider.Success, (await new LoginProvider(DependencyService.Get<IBrokerageService>(), DependencyService.Get<ICredentialsService>()).Login("jdriver", "Driver#2026", null)).Status);
            (AppConfiguration.User, AppConfiguration.CarrierCode) = (LocalDatabaseTests.Driver, "2-2-C100");
            // The leading slash makes this an absolute navigation that replaces the main page,
            // leaving PostedTrucksPage as the only page inside a NavigationPage.
            Assert.True((await app.NavigationService.NavigateAsync("/NavigationPage/PostedTrucksPage")).Success);
            // Takes the view model from the page's binding context, so it is the one the app
            // itself created.
            var posted = Assert.IsType<PostedTrucksPageViewModel>(((NavigationPage)app.MainPage).CurrentPage.BindingContext);
            await posted.SetupUI();
            // Needs at least one posted truck for the carrier; First throws on an empty list.
            posted.ViewLoadCommad.Execute(posted.PostedTruckList.First());
            await TestDevice.Until(() => ((NavigationPage)app.MainPage).CurrentPage is LoadSearchResultsPage);

            // SendBackButtonPressed returns true only when a page handled the back press; the pop
            // itself finishes later, hence the wait.
            Assert.True(app.MainPage.SendBackButtonPressed());
            await TestDevice.Until(() => ((NavigationPage)app.MainPage).CurrentPage is PostedTrucksPage);
            Assert.IsType<PostedTrucksPage>(((NavigationPage)app.MainPage).CurrentPage);
        });

        [Fact]
        public void A_posted_truck_opened_for_editing_can_be_deleted() => TestDevice.OnUiLoop(async () =>
        {
            var service = await TestSignIn.AsCarrier();
            Assert.True(await Post(service, "Dayton", "OH", 4));
            var navigation = new RecordingNavigation();
            var posted = new PostedTrucksPageViewModel(navigation, service);
            await posted.SetupUI();
            // The edit command navigates with the chosen truck in its parameters; a new view model
            // then receives them as the editing page would, which sets IsEdit.
            posted.EditPostedTruckCommand.Execute(posted.PostedTruckList.Single(t => t.Origin == "Dayton, OH"));
            var edit = new PostATruckPageViewModel(navigation, service);
            edit.OnNavigatedTo((NavigationParameters)navigation.Pages.Last().Parameters);
            Assert.True(edit.IsEdit);

            Assert.True(await edit.DeleteTruck());
            Assert.DoesNotContain(await service.GetRequestedLoads("2-2-C100", "jdriver"), t => t.PickUpCity == "Dayton");
        });

        [Fact]
        public void Saving_the_alert_settings_sends_only_the_trucks_whose_alerts_changed() => TestDevice.OnUiLoop(async () =>
        {
            var service = await TestSignIn.AsCarrier();
            Assert.True(await Post(service, "Toledo", "OH", 5));
            Assert.True(await Post(service, "Akron", "OH", 6));
            // The proxy is typed as the interface; casting it through object reaches the Recording
            // fields.
            var recording = DispatchProxy.Create<IBrokerageService, Recording>();
            ((Recording)(object)recording).Service = service;
            var settings = new NotificationSettingsPageViewModel(new RecordingNavigation(), recording);
            // The settings view model loads posted trucks by itself after construction, so the
            // test waits until both new trucks appear.
            await TestDevice.Until(() => settings.PostedTruckList?.Count(t => t.Origin == "Toledo, OH" || t.Origin == "Akron, OH") == 2);
            var toledo = settings.PostedTruckList.Single(t => t.Origin == "Toledo, OH");
            var akron = settings.PostedTruckList.Single(t => t.Origin == "Akron, OH");
            // Nothing differs from the loaded values yet, so saving is disabled.
            Assert.False(settings.IsSaveEnabled);

            // Toledo's email alert is toggled once; Akron's push alert is toggled twice, back to
            // where it started, so only Toledo differs from the baseline.
            settings.EmailToggleCommand.Execute(toledo);
            settings.PushToggleCommand.Execute(akron);
            settings.PushToggleCommand.Execute(akron);
            Assert.True(settings.IsSaveEnabled);
            Assert.Equal(PostedTruckPresentationModel.SwitchOnImage, toledo.EmailImage);

            var sent = ((Recording)(object)recording).Requests;
            settings.SaveCommand.Execute();
            // Save runs asynchronously; IsSaveEnabled turning false marks it finished.
            await TestDevice.Until(() => !settings.IsSaveEnabled);
            // Akron's net-zero change sends no request.
            var request = Assert.Single(sent);
            Assert.Equal(toledo.ReqLoad.TruckId, request.TruckPostingId);
            var onServer = await service.GetRequestedLoads("2-2-C100", "jdriver");
            Assert.True(onServer.Single(t => t.PickUpCity == "Toledo").IsEmail);
            Assert.False(onServer.Single(t => t.PickUpCity == "Akron").IsEmail);
            // The save updates the existing postings rather than adding new ones, so there are
            // still exactly two.
            Assert.Equal(2, onServer.Count(t => t.PickUpCity == "Toledo" || t.PickUpCity == "Akron"));

            // What was saved is the new baseline, so the next save sends only the truck changed since.
            settings.PushToggleCommand.Execute(akron);
            settings.SaveCommand.Execute();
            await TestDevice.Until(() => sent.Count > 1 && !settings.IsSaveEnabled);
            // The second save sends Akron only, so the recorded requests are Toledo then Akron.
            Assert.Equal(new[] { toledo.ReqLoad.TruckId, akron.ReqLoad.TruckId }, sent.Select(r => r.TruckPostingId));
        });

        [Fact]
        public void A_load_request_tells_how_many_loads_of_the_board_match_its_lane() => TestDevice.OnUiLoop(async () =>
        {
            var service = await TestSignIn.AsCarrier();
            var navigation = new RecordingNavigation();
            var request = new LoadAvailabilityRequestDetailsPageViewModel(navigation, service);
            // The equipment list loads asynchronously after construction.
            await TestDevice.Until(() => request.EquipmentList?.Count > 0);
            request.SelectedEquipment = request.EquipmentList.Single(e => e.Description == "Van");
            request.PickupCity = "Chicago, IL";
            request.PickUpDate = new DateTime(2026, 12, 15);
            Assert.True(await request.RequestLoads());

            var (name, parameters) = navigation.Pages.Last();
            Assert.Equal("LoadAvailabilityConfirmationPage", name);
            var confirmation = new LoadAvailabilityConfirmationPageViewModel(navigation);
            // Feeds the confirmation view model the parameters RequestLoads navigated with.
            confirmation.OnNavigatingTo((NavigationParameters)parameters);
            Assert.True(confirmation.LoadAvailableFlag);
            // Exactly one load on the board matches a Van picked up in Chicago on that day.
            Assert.Equal("We found 1 loads that match your request.", confirmation.LoadAvailableLabelText);
            // The request is also kept on the server as one of the carrier's posted trucks.
            Assert.Contains(await service.GetRequestedLoads("2-2-C100", "jdriver"), t => t.PickUpCity == "Chicago" && t.PickUpStart == new DateTime(2026, 12, 15));

            // The same request view model is reused with a city the board has no loads for.
            request.PickupCity = "Boise, ID";
            Assert.True(await request.RequestLoads());
            var none = new LoadAvailabilityConfirmationPageViewModel(navigation);
            none.OnNavigatingTo((NavigationParameters)navigation.Pages.Last().Parameters);
            // The count arrives as text; with zero matches only the no-load flag is on.
            Assert.Equal("0", none.LoadCount);
            Assert.True(none.NoLoadFlag);
            Assert.False(none.LoadAvailableFlag);
        });
    }
}
