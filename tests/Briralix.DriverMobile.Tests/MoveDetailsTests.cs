/*
 * Tests of the move details view model and page, run against the server fixture. Each test body
 * runs on the phone's UI loop through TestDevice.OnUiLoop, as the app's own code does. Tests
 * either build MoveDetailsPageViewModel directly and call OnNavigatedTo, or launch the app and
 * navigate with its Prism navigation service. The view model loads in the background, so each test
 * polls with TestDevice.Until before asserting. AppConfiguration, the network flag,
 * DependencyService registrations and the local database are static and outlive a test, so the
 * constructor puts them back into a known state.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Briralix.DriverMobile.Common;
using Briralix.DriverMobile.Common.Clients;
using Briralix.DriverMobile.Common.Models;
using Briralix.DriverMobile.Droid;
using Briralix.DriverMobile.Services.BackgroundServices;
using Briralix.DriverMobile.Services.Contracts;
using Briralix.DriverMobile.Services.Dto;
using Briralix.DriverMobile.Services.Dto.Loads;
using Briralix.DriverMobile.Services.Implementation;
using Briralix.DriverMobile.ViewModels;
using Briralix.DriverMobile.Views;
using Prism.Navigation;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace Briralix.DriverMobile.Tests
{
    /// <summary>
    /// A move's details, as the signed-in driver jdriver, against the stand-in server.
    /// </summary>
    public class MoveDetailsTests : IClassFixture<BrokerageServerFixture>
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test starts online and with the
        /// default carrier code, even after an earlier test switched either one; TestDevice.Start
        /// does its work only once.
        /// </summary>
        public MoveDetailsTests()
        {
            TestDevice.Start();
            TestDevice.Online = true;
            AppConfiguration.User = LocalDatabaseTests.Driver;
            AppConfiguration.LicensePlateNumber = "TRK-101";
            AppConfiguration.CarrierCode = "2-2-C100";
            // TaskRunner starts this service after each online task, so registering the no-op
            // keeps a real auto-start from running during the tests.
            DependencyService.Register<ITaskManagerAutoStartMove, NoAutoStartMove>();
        }

        [Fact]
        public void A_moves_details_and_check_calls_load_from_the_server() => TestDevice.OnUiLoop(async () =>
        {
            // AsDriver also registers the service as a singleton in DependencyService, so
            // TaskRunner and the view model's own lookups use this signed-in service.
            var service = await TestSignIn.AsDriver();
            // As My Loads does: the driver's moves from the server through TaskRunner, then a card
            // opens the move's details with the move and its tabs.
            var moves = (List<MoveDetail>)(await TaskRunner.ProcessTask(new GetAssignedMovesTask(), false)).ReturnData;
            var move = moves.Single(m => m.loadIdentifier == "L-100002");
            // Only the brokerage service and the credentials service are given; the other
            // constructor arguments are null.
            var viewModel = new MoveDetailsPageViewModel(null, null, service, null, DependencyService.Get<ICredentialsService>());

            // Called directly, as Prism would call it on arrival; loading goes on after it
            // returns, hence the wait below.
            viewModel.OnNavigatedTo(new NavigationParameters
            {
                { "loadId", move.loadIdentifier },
                { "innertab", MyLoadsStatusTab.Active },
                { "maintab", MyLoadsCategoryTab.MyLoads },
                { "MoveDetail", move },
            });
            // Until gives up silently after twenty seconds, so a load that never finishes shows up
            // as a failed assertion below, not as a timeout.
            await TestDevice.Until(() => viewModel.LoadDetailList.Count == 2 && viewModel.MoveReferenceNumbers.Count > 0);

            Assert.Equal("100002", viewModel.PresentationModel.displayNumber);
            Assert.StartsWith("1,875.50", viewModel.FinancesPresentationModel.TotalRate);
            Assert.Contains("BILL_OF_LADING(BM): BOL100002", viewModel.MoveReferenceNumbers.SelectMany(r => r.ReferenceNumbers ?? new ObservableCollection<string>()));
            // Each stop shows the check calls made there (the server's, and any this device made
            // in earlier tests); the first stop not left yet has the check call that is due.
            var due = move.services.First(stop => string.IsNullOrEmpty(stop.actualDeparture));
            // Stop i is compared with row i, which needs one row per service in the same order;
            // the wait above made sure there are exactly two rows.
            for (int i = 0; i < move.services.Count; i++)
            {
                var stop = move.services[i];
                var row = viewModel.LoadDetailList[i];
                Assert.Equal(!string.IsNullOrEmpty(stop.actualArrival), row.ArrivedAtOriginTimeLayoutVisible);
                Assert.Equal(!string.IsNullOrEmpty(stop.actualDeparture), row.DepartedAtOriginTimeLayoutVisible);
                // Only the due stop, the first one without a departure, offers the check call
                // button.
                Assert.Equal(stop == due, row.CheckCallButtonVisibile);
            }
            // Each stop lists the freight it handles.
            Assert.All(viewModel.LoadDetailList, row => Assert.Equal("Dairy products (34-38F)", row.CommodityText));
            Assert.Contains("6:25", viewModel.LoadDetailList[0].ArrivedAtOriginTimeStamp);
            Assert.Contains("7:40", viewModel.LoadDetailList[0].DepartedAtOriginTimeStamp);
            // The text key depends on where the driver is at the due stop: not yet arrived,
            // arrived at a pickup, or arrived at any other stop type.
            var dueText = string.IsNullOrEmpty(due.actualArrival) ? "confir6073" : due.serviceType == "Pickup" ? "confirmDepa8674" : "confir9703";
            // The row shows the translated text upper-cased, so the expected value goes through
            // the same two steps.
            Assert.Equal(BindableBase.Translate(dueText).ToUpper(), viewModel.LoadDetailList[move.services.IndexOf(due)].CheckCallsText);
        });

        [Fact]
        public void Each_stop_row_shows_its_own_freight_lines_and_notes() => TestDevice.OnUiLoop(async () =>
        {
            // Rows saves the move to the device, checks that it reads back, and then opens the
            // details for it. While offline, the page's second read falls back to that copy, which
            // is found by its own load identifier, so a renamed move has to be saved first.
            var service = await TestSignIn.AsDriver();
            // The details page reads the move again (server, then the device's copy): offline,
            // the copy kept on the device under its own number.
            async Task<List<Briralix.DriverMobile.Models.LoadTrackingCheckCallModel>> Rows(MoveDetail move, int count)
            {
                Assert.NotNull(await LocalDatabaseTests.SaveAndReadBack(move));
                var viewModel = new MoveDetailsPageViewModel(null, null, service, null, DependencyService.Get<ICredentialsService>());
                viewModel.OnNavigatedTo(new NavigationParameters { { "loadId", move.loadIdentifier }, { "innertab", MyLoadsStatusTab.Active }, { "maintab", MyLoadsCategoryTab.MyLoads }, { "MoveDetail", move } });
                await TestDevice.Until(() => viewModel.LoadDetailList.Count == count);
                return viewModel.LoadDetailList.ToList();
            }

            // 100002's freight is on both stops; as a travel order, each row shows its own stop's window.
            var travel = (await service.GetAssignedLoadsAndDetails("", "", "2-2-C100", "L-100002")).Single();
            (travel.loadIdentifier, travel.isTravelOrder) = ("L-100902", true);
            // A second fetch of the same load, so changes made to travel do not reach grouped.
            var grouped = (await service.GetAssignedLoadsAndDetails("", "", "2-2-C100", "L-100002")).Single();
            // Offline until the end of this test; if an assertion fails first, the next test's
            // constructor turns the network back on.
            TestDevice.Online = false;
            var rows = await Rows(travel, 2);
            // In a travel order each row holds only its own stop's freight line, prefixed with
            // that stop's type.
            Assert.StartsWith("PICKUP: ", rows[0].FreightList.Single().line2);
            Assert.StartsWith("DELIVER: ", rows[1].FreightList.Single().line2);

            // Two orders picked up at one stop (grouped), each with its own window, then delivered.
            grouped.loadIdentifier = "L-100903";
            // The load's first service is the pickup and its second is the delivery.
            var (first, delivery) = (grouped.services[0], grouped.services[1]);
            // A JSON round trip gives a deep copy, so editing the second pickup leaves the first
            // one untouched.
            var second = Newtonsoft.Json.JsonConvert.DeserializeObject<MoveService>(Newtonsoft.Json.JsonConvert.SerializeObject(first));
            (first.serviceId, first.consolidatedServiceId, first.customerOrderNumber, first.stopLineItemIds) = (1, 1, "O-1", new List<long?> { 9001 });
            (second.serviceId, second.consolidatedServiceId, second.customerOrderNumber, second.stopLineItemIds, second.loadStopLineItemId, second.sequence) = (2, 1, "O-2", new List<long?> { 9002 }, 810006, 2);
            second.appointmentWindowStart = "2026-12-13T10:00:00";
            second.appointmentWindowEnd = "2026-12-13T11:00:00";
            delivery.sequence = 3;
            // Inserting the copy after the first pickup keeps the list in sequence order.
            grouped.services.Insert(1, second);
            // Both service ids map to mapping 1, which groups the two pickups into one row; that
            // is why three services give only two rows.
            grouped.consolidatedServices = new List<ConsolidatedService> { new ConsolidatedService { mappingId = 1, serviceId = 1 }, new ConsolidatedService { mappingId = 1, serviceId = 2 } };
            // Single requires the server's load to carry exactly one freight line.
            var dairy = grouped.freightList.Single();
            (dairy.orderLineItemId, dairy.stopLineItemIds) = (9001, new List<long> { 810004, 810005 });
            // The second freight line also names 810006, the copied pickup's stop line item.
            grouped.freightList.Add(new Freight { name = "Butter", orderLineItemId = 9002, quantity = 4, unitTypeCode = "PLT", stopLineItemIds = new List<long> { 810004, 810006, 810005 } });
            // Notes reach stops through loadStopLineItemIds; one is a loading note and one an
            // unloading note.
            grouped.loadNotes = new List<Notes>
            {
                new Notes { Text = "Load at dock 4", NoteType = "LOADUNLOAD_LOADING", loadStopLineItemIds = new List<long> { 810004 } },
                new Notes { Text = "Unload at door 2", NoteType = "LOADUNLOAD_UNLOADING", loadStopLineItemIds = new List<long> { 810005 } },
            };
            // The group's second pickup has no row of its own.
            rows = await Rows(grouped, 2);

            // The grouped pickup row lists both orders' freight, in service order.
            Assert.Equal(new[] { "O-1", "O-2" }, rows[0].FreightList.Select(f => f.orderId));
            // Each freight line shows its own order's window: the first keeps the server's, the
            // second uses the window set above.
            Assert.Contains("06:00", rows[0].FreightList[0].line2);
            Assert.Contains("10:00", rows[0].FreightList[1].line2);
            Assert.Equal(new[] { "Load at dock 4" }, rows[0].LoadingInstructionList.Select(n => n.Text));
            Assert.Equal(new[] { "Unload at door 2" }, rows[1].UnLoadingInstructionList.Select(n => n.Text));
            // The delivery row has no loading note, so its loading section is hidden.
            Assert.False(rows[1].LoadingInstVisible);
            TestDevice.Online = true;
        });

        [Fact]
        public void A_completed_moves_details_show_its_bill_of_lading_and_purchase_order() => TestDevice.OnUiLoop(async () =>
        {
            // towner's load 100003 is delivered.
            var service = await TestSignIn.Token("towner", "Owner#2026");
            // The carrier code must match the other user's carrier before the fetch, because
            // AppConfiguration is shared; the next test's constructor sets it back.
            AppConfiguration.CarrierCode = "2-2-C200";
            var move = (await service.GetAssignedLoadsAndDetails("", "", "2-2-C200", "L-100003")).Single();
            var viewModel = new MoveDetailsPageViewModel(null, null, service, null, DependencyService.Get<ICredentialsService>());

            viewModel.OnNavigatedTo(new NavigationParameters { { "loadId", move.loadIdentifier }, { "innertab", MyLoadsStatusTab.Completed }, { "maintab", MyLoadsCategoryTab.MyLoads }, { "MoveDetail", move } });
            // The wait is on the purchase order number, so the assertions run only once the
            // reference list holds it.
            await TestDevice.Until(() => viewModel.MoveReferenceNumbers.Any(r => r.ReferenceNumbers?.Contains("PO-100003") == true));

            // Single also checks that each reference type carries exactly one number.
            Assert.Contains(viewModel.MoveReferenceNumbers, r => r.ReferenceNumberType == "BILL_OF_LADING(BM)" && r.ReferenceNumbers.Single() == "BOL100003");
            Assert.Contains(viewModel.MoveReferenceNumbers, r => r.ReferenceNumberType == "PURCHASE_ORDER(PO)" && r.ReferenceNumbers.Single() == "PO-100003");
        });

        [Fact]
        public void A_check_call_from_a_moves_details_shows_its_result_then_the_details_offer_the_rating() => TestDevice.OnUiLoop(async () =>
        {
            // Launches the app and pumps the loop on this thread until the launching page is on
            // top; the result of RunUntil is ignored, so a launch that never gets there makes the
            // navigation below fail.
            new MainActivity().Launch();
            MainLoop.RunUntil(() => Screen.TopPage is LaunchingPage, TimeSpan.FromSeconds(20));
            // Credentials are saved straight from a token, so the app's services are signed in
            // without going through its login page.
            var token = await new BriralixOAuth2Client().RequestResourceOwnerPasswordAsync("towner", "Owner#2026", "openid");
            DependencyService.Get<ICredentialsService>().SaveCredentials("towner", false, token.AccessToken, token.RefreshToken);
            AppConfiguration.CarrierCode = "2-2-C200";
            var move = (await DependencyService.Get<IBrokerageService>().GetAssignedLoadsAndDetails("", "", "2-2-C200", "L-100003")).Single();
            var navigation = ((App)Application.Current).NavigationService;
            // The absolute URI replaces the main page with a NavigationPage that shows the details
            // page.
            Assert.True((await navigation.NavigateAsync("/NavigationPage/MoveDetailsPage", new NavigationParameters { { "loadId", move.loadIdentifier }, { "innertab", MyLoadsStatusTab.Completed }, { "maintab", MyLoadsCategoryTab.MyLoads }, { "MoveDetail", move } })).Success);
            // The details view model is the binding context of the navigation page's current page.
            var details = Assert.IsType<MoveDetailsPageViewModel>(((NavigationPage)Application.Current.MainPage).CurrentPage.BindingContext);
            await TestDevice.Until(() => details.PresentationModel != null);
            // Before the check call, the completed move does not offer the rating.
            Assert.False(details.ShowRateYourExperienceBtn);

            // The last stop's departure, as a geofence exit opens it over the details.
            Assert.True((await navigation.NavigateAsync("DepartedDestinationPage", new NavigationParameters { { "loadId", move.loadIdentifier }, { "MoveDetail", move }, { "MoveServicesPresentationModel", new MoveServicesPresentationModel(move.services.Last()) } })).Success);
            await Assert.IsType<DepartedDestinationPageViewModel>(((NavigationPage)Application.Current.MainPage).CurrentPage.BindingContext).OnConfirm();

            // The result appears as the topmost popup, which must be a CheckCallsPopUpPage.
            var result = Assert.IsType<CheckCallsPopUpPageViewModel>(Assert.IsType<CheckCallsPopUpPage>(PopupNavigation.Instance.PopupStack.Last()).BindingContext);
            Assert.Equal(BindableBase.Translate("success"), result.TitleText);
            Assert.Equal(BindableBase.Translate("DepartedDestination_DepartedDestinationText"), result.Description_Text1);
            result.CloseCommand.Execute(null);
            // Closing the popup leads back to the details, which then show the rating button; the
            // test waits for it, since that happens later.
            await TestDevice.Until(() => details.ShowRateYourExperienceBtn);
            Assert.IsType<MoveDetailsPage>(((NavigationPage)Application.Current.MainPage).CurrentPage);
            Assert.True(details.ShowRateYourExperienceBtn);
        });
    }
}
