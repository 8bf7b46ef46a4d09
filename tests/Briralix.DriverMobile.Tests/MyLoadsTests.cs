/*
 * Runs My Loads and its check calls end to end as the shared driver, against the brokerage server
 * from the class fixture. Some tests call view models and TaskRunner directly and then compare
 * what the server, the local database and the My Loads cards each hold. Others launch the Android
 * app on the UI loop and inspect the real page, its list cells and its dialogs. The constructor
 * puts the device online, sets the user, plate and carrier code in static configuration, and
 * registers NoAutoStartMove for ITaskManagerAutoStartMove before every test. Because the fixture
 * is shared, a change made by one test, such as a dispatched load, is visible to the others.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Briralix.DriverMobile.Common;
using Briralix.DriverMobile.Common.Clients;
using Briralix.DriverMobile.Common.Helpers;
using Briralix.DriverMobile.Services.BackgroundServices;
using Briralix.DriverMobile.Services.Contracts;
using Briralix.DriverMobile.Services.Dto;
using Briralix.DriverMobile.Services.Dto.Loads;
using Briralix.DriverMobile.Services.Dto.WebserviceModels;
using Briralix.DriverMobile.Services.Implementation;
using Briralix.DriverMobile.Services.Models;
using Briralix.DriverMobile.ViewModels;
using Briralix.DriverMobile.Views;
using Briralix.DriverMobile.Droid;
using Xamarin.Forms.Platform.Android;
using Xamarin.Forms;
using Xunit;

namespace Briralix.DriverMobile.Tests
{
    /// <summary>
    /// My Loads and its check calls, as the signed-in driver jdriver, against the stand-in server.
    /// </summary>
    public class MyLoadsTests : IClassFixture<BrokerageServerFixture>
    {
        public MyLoadsTests()
        {
            TestDevice.Start();
            TestDevice.Online = true;
            AppConfiguration.User = LocalDatabaseTests.Driver;
            AppConfiguration.LicensePlateNumber = "TRK-101";
            // Server queries below pass this same carrier code to GetAssignedLoadsAndDetails, so
            // the two must match.
            AppConfiguration.CarrierCode = "2-2-C100";
            // Registering replaces any earlier implementation for later DependencyService lookups.
            DependencyService.Register<ITaskManagerAutoStartMove, NoAutoStartMove>();
        }

        [Fact]
        public async Task A_check_call_recorded_through_TaskRunner_reaches_the_server_and_the_local_database()
        {
            // The returned service carries the driver's token and is used to read the server
            // directly.
            var service = await TestSignIn.AsDriver();
            // ReturnData is untyped and holds the fetched moves as a List<MoveDetail>.
            var fetched = await TaskRunner.ProcessTask(new GetAssignedMovesTask(), false);
            Assert.Contains((List<MoveDetail>)fetched.ReturnData, m => m.loadIdentifier == "L-100001");
            // The database writes the fetched moves without being awaited; wait for the row.
            MoveDetail move = null;
            // Stops as soon as the row is found, or after 50 tries 20 ms apart.
            for (int attempt = 0; attempt < 50 && move == null; attempt++)
            {
                move = (await DatabaseInstance.MoveDetailsDatabase.GetAssignedMovesAsync("L-100001")).FirstOrDefault();
                if (move == null) await Task.Delay(20);
            }
            Assert.NotNull(move);

            // Built without a kind, so TimeZoneInfo.ConvertTime below treats it as device-local
            // time.
            var arrival = new DateTime(2026, 12, 13, 8, 5, 0);
            // The local fields and ArrivalsRequest carry the same time and comments. The request
            // is what goes to the server, and the other fields are what the local record uses.
            var result = await TaskRunner.ProcessTask(new ArrivedAtOriginTask
            {
                LoadIdentifier = "L-100001",
                Move = move,
                stopNumber = 1,
                arrivedAtOriginlTime = arrival,
                arrivedAtOriginComments = "at the dock",
                ArrivalsRequest = new ArrivalsRequest { workOrderIdentifier = "L-100001", stopNumber = 1, arrivalTime = arrival, comments = "at the dock" },
            }, false);

            Assert.True(result.TaskExecutionStatus);
            // Only the carrier code and load identifier narrow the query; the first two filters
            // are left empty.
            var onServer = (await service.GetAssignedLoadsAndDetails("", "", "2-2-C100", "L-100001")).Single();
            Assert.Equal("Dispatched", onServer.status);
            // The server keeps it in the stop's local time (Columbus, EST), and so does the device once sent.
            Assert.StartsWith(TimeZoneInfo.ConvertTime(arrival, TimeZoneInfo.FindSystemTimeZoneById("America/New_York")).ToString("yyyy-MM-ddTHH:mm"), onServer.services[0].actualArrival);
            var stored = (await DatabaseInstance.MoveDetailsDatabase.GetAssignedMovesAsync("L-100001")).Single();
            // The local row must hold the server's string exactly, not the device-local time that
            // was entered.
            Assert.Equal(onServer.services[0].actualArrival, stored.services[0].actualArrival);
            Assert.Equal("Dispatched", stored.status);
            // My Loads' card shows it with the stop's zone, as it shows the stop's window.
            var myLoads = new AssignedLoadsPageViewModel(null, null, service);
            await myLoads.RefreshAsync();
            var card = myLoads.ActiveMoves.Single(m => m.loadIdentifier == "L-100001");
            // The card text is the translated label, ": ", the formatted arrival and the zone
            // abbreviation, in that order.
            Assert.Equal(BindableBase.Translate("arrive9067") + ": " + CommonUtilities.DateTimeFormatter(onServer.services[0].actualArrival) + " EST", card.ArrivedCheckCallDetails);

            // A departure from a grouped pickup is sent for each stop of its group with the bill of lading typed.
            move.consolidatedServices = new List<ConsolidatedService> { new ConsolidatedService { loadStopId = 810001, mappingId = 5 } };
            // One hour after the arrival, so the departure can never precede it.
            var departure = arrival.AddHours(1);
            Assert.True((await TaskRunner.ProcessTask(new DepartedAtOriginTask
            {
                LoadIdentifier = "L-100001",
                Move = move,
                stopNumber = 1,
                departedOriginlTime = departure,
                PickUpDeparturesRequest = new PickUpDeparturesRequest { workOrderIdentifier = "L-100001", stopNumber = 1, departureTime = departure, billOfLadingNumber = "BOL-7781" },
            }, false)).TaskExecutionStatus);
            // The bill of lading read back from the server shows the departure request body
            // reached it.
            Assert.Equal("BOL-7781", (await service.GetAssignedLoadsAndDetails("", "", "2-2-C100", "L-100001")).Single().billOfLadingNumber);
        }

        [Fact]
        public async Task My_loads_lists_the_drivers_loads_by_status()
        {
            var service = await TestSignIn.AsDriver();
            var viewModel = new AssignedLoadsPageViewModel(null, null, service);

            await viewModel.RefreshAsync();

            // Both lists are searched, so the assertion holds whichever status the shared server
            // currently gives this load.
            Assert.Contains(viewModel.AssignedMoves.Concat(viewModel.ActiveMoves), m => m.loadIdentifier == "L-100001");
            var active = Assert.Single(viewModel.ActiveMoves, m => m.loadIdentifier == "L-100002");
            Assert.True(active.CheckCallsButtonVisibility);
            Assert.StartsWith("Nashville, ", active.PickupLocationText);
            Assert.StartsWith("Atlanta, ", active.DeliveryLocationText);
            // The active card exposes its pickup and delivery stops as two entries.
            Assert.Equal(2, active.Stops.Count);
            Assert.Empty(viewModel.CompletedMoves);
        }

        [Fact]
        public async Task A_load_the_carrier_booked_with_no_driver_is_listed_for_its_dispatcher_to_add_one()
        {
            // Signs in with dispatcher credentials. This service is registered as the singleton
            // IBrokerageService, so code that resolves the service uses the same token.
            var service = await TestSignIn.Token("mdispatch", "Dispatch#2026");
            DependencyService.RegisterSingleton<IBrokerageService>(service);
            // Overrides the constructor's driver for this test only; the next constructor sets it
            // back.
            AppConfiguration.User = new Common.Models.BriralixUser("maria.delgado@ridgeline.com", "Dispatcher", "u-1002");
            // The load is bought for the carrier first, so it exists with no driver assigned.
            Assert.NotNull(await service.SubmitBuyLoad(new BuyLoadNowRequest { workOrderIdentifier = "4501003", CarrierId = "2-2-C100" }));
            var viewModel = new AssignedLoadsPageViewModel(null, null, service);

            await viewModel.RefreshAsync();

            // Matched by display number, the work order number used in the purchase.
            var card = Assert.Single(viewModel.AssignedMoves, m => m.displayNumber == "4501003");
            Assert.True(card.IsDispatchDetailsNotAdded);
            Assert.Equal(MyLoadsCategoryTab.MyFleets, card.SelectedLoadCategoryTab);
        }

        [Fact]
        public async Task Starting_a_move_from_its_card_shows_the_pickup_address()
        {
            var service = await TestSignIn.AsDriver();
            // Records each navigation's page name and parameters instead of showing pages.
            var navigation = new RecordingNavigation();
            var viewModel = new AssignedLoadsPageViewModel(navigation, null, service);
            await viewModel.RefreshAsync();
            var card = viewModel.AssignedMoves.Single(m => m.loadIdentifier == "L-100001");

            // The command takes the card as its parameter. Navigation can happen after Execute
            // returns, so the test waits for it below.
            card.CheckCallsButtonClicked.Execute(card);
            await TestDevice.Until(() => navigation.Names.Contains("StartMovePage"));

            var startMove = navigation.Pages.Single(p => p.Name == "StartMovePage").Parameters;
            // The start move page receives the first pickup's address as one comma-joined string.
            Assert.Equal("1450 Alum Creek Dr, Columbus, OH, 43215", startMove.GetValue<string>("FeaturedAddress"));
        }

        [Fact]
        public void The_My_Loads_page_shows_each_load_as_a_card_in_its_status_list() => TestDevice.OnUiLoop(async () =>
        {
            // Launches the Android activity and pumps the main loop until the launching page
            // shows, for at most 20 seconds.
            new MainActivity().Launch();
            MainLoop.RunUntil(() => Screen.TopPage is LaunchingPage, TimeSpan.FromSeconds(20));
            await TestSignIn.AsDriver();
            var app = (App)Application.Current;

            // The absolute URI resets the navigation stack to a NavigationPage rooted at My Loads.
            Assert.True((await app.NavigationService.NavigateAsync("/NavigationPage/AssignedLoadsPage")).Success);
            var page = Assert.IsType<AssignedLoadsPage>(((NavigationPage)app.MainPage).CurrentPage);
            var viewModel = Assert.IsType<AssignedLoadsPageViewModel>(page.BindingContext);
            // Arriving on the page starts the refresh.
            for (int i = 0; i < 100 && (viewModel.IsRefreshing || viewModel.ActiveMoves.Count == 0); i++)
                await Task.Delay(50);
            // Switching to the Active tab makes its list visible, so its cells can be searched.
            viewModel.SelectedLoadStatusTab = Services.Dto.Loads.MyLoadsStatusTab.Active;

            var list = page.FindByName<ListView>("ActiveMovesListView");
            Assert.True(list.IsVisible);
            // TemplatedItems creates a cell for each item; the cell is picked by its bound load
            // identifier.
            var card = (ViewCell)((ITemplatedItemsView<Cell>)list).TemplatedItems.Cast<Cell>().Single(c => ((AssignedLoadsPageViewModel.AssignedLoadPresentationModel)c.BindingContext).loadIdentifier == "L-100002");
            var texts = Texts(card.View).ToList();
            // The card shows the display number, without the load identifier's prefix.
            Assert.Contains("100002", texts);
            Assert.Contains(texts, t => t.StartsWith("Nashville, "));
            Assert.Contains(texts, t => t.StartsWith("Atlanta, "));

            // A card tapped offline says so and opens nothing; tapped again online, it opens the load's details.
            var tapped = card.BindingContext;
            // Offline, tapping the card raises an alert that is answered with its cancel button,
            // and no page opens.
            TestDevice.Online = false;
            ((AssignedLoadsPageViewModel.AssignedLoadPresentationModel)tapped).GoToMoveDetails.Execute(tapped);
            await TestDevice.Until(() => Dialogs.Current is Xamarin.Forms.Internals.AlertArguments);
            Assert.True(Dialogs.Answer(((Xamarin.Forms.Internals.AlertArguments)Dialogs.Current).Cancel));
            TestDevice.Online = true;
            ((AssignedLoadsPageViewModel.AssignedLoadPresentationModel)tapped).GoToMoveDetails.Execute(tapped);
            await TestDevice.Until(() => ((NavigationPage)app.MainPage).CurrentPage is MoveDetailsPage);
            Assert.IsType<MoveDetailsPage>(((NavigationPage)app.MainPage).CurrentPage);
        });

        /// <summary>
        /// Walks the element tree depth-first through LogicalChildren, yielding a parent's text
        /// before its children's texts.
        /// </summary>
        static IEnumerable<string> Texts(Element element)
        {
            // A label's FormattedText is used only when its Text is null; labels with neither
            // yield nothing.
            if (element is Label label && (label.Text ?? label.FormattedText?.ToString()) is string text)
                yield return text;
            if (element is Button button && button.Text != null)
                yield return button.Text;
            foreach (var child in element.LogicalChildren)
                foreach (var t in Texts(child))
                    yield return t;
        }
        [Fact]
        public async Task An_arrival_in_the_future_shows_the_red_message_and_records_nothing()
        {
            var service = await TestSignIn.AsDriver();
            // Seeds the move only in the local database through the shared save-and-poll helper.
            var move = await LocalDatabaseTests.SaveAndReadBack(LocalDatabaseTests.NewMove("L-300"));
            // Tomorrow at 9:00 is in the future whenever the test runs, so validation must reject
            // it.
            var viewModel = new ArrivedAtOriginPageViewModel(null, null, service)
            {
                LoadIdentifier = "L-300",
                Move = move,
                ArrivedOriginDate = DateTime.Today.AddDays(1),
                ArrivedOriginTime = new TimeSpan(9, 0, 0),
            };

            await viewModel.OnConfirm();

            Assert.True(viewModel.IsFutureTimeErrorVisible);
            Assert.Equal(ArrivedAtOriginPageViewModel.FUTURE_TIME_MESSAGE_KEY, viewModel.CheckcallsMessageText);
            var stored = (await DatabaseInstance.MoveDetailsDatabase.GetAssignedMovesAsync("L-300")).Single();
            // Rejected input records nothing: no arrival time on the stop and no pending flag.
            Assert.Null(stored.services[0].actualArrival);
            Assert.False(stored.arrivedAtOriginPending);

            // Yesterday at 9:00 is always in the past, so TimeValidation passes and clears the
            // error flag.
            viewModel.ArrivedOriginDate = DateTime.Today.AddDays(-1);
            Assert.True(viewModel.TimeValidation());
            Assert.False(viewModel.IsFutureTimeErrorVisible);
        }
    }
}
