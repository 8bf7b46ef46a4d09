/*
 * Drives the app's bid, buy now and round-trip booking on the UI loop against the brokerage server
 * fixture, which xUnit starts once and shares among all tests of this class. Each test books its
 * own loads (4501009, 4501010, 4501012, 4501001 with 4501014, 4501011), so one test's bookings
 * leave the others' loads alone, and 4501002, which none books, stays on the board. Tests either
 * open a page with the parameters a load card passes (OpenFromLoadCard) or launch on the load
 * board and run a card's command, then read the outcome back through the app's IBrokerageService.
 * A second carrier books loads meanwhile to bring up the already-booked answers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Briralix.DriverMobile.Common;
using Briralix.DriverMobile.Common.Clients;
using Briralix.DriverMobile.Droid;
using Briralix.DriverMobile.Services;
using Briralix.DriverMobile.Services.Contracts;
using Briralix.DriverMobile.Services.Dto;
using Briralix.DriverMobile.Services.Implementation;
using Briralix.DriverMobile.Services.Models;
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
    /// Bids and buy now on load board loads, as the carrier 2-2-C100 (jdriver), through the pages the
    /// load cards open, against the stand-in server.
    /// </summary>
    public class BookingTests : IClassFixture<BrokerageServerFixture>
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so this runs before every test: the device is
        /// started, put online and given the stored user and carrier that the pages read.
        /// </summary>
        public BookingTests()
        {
            TestDevice.Start();
            TestDevice.Online = true;
            AppConfiguration.User = LocalDatabaseTests.Driver;
            (AppConfiguration.CarrierCode, AppConfiguration.CarrierName) = ("2-2-C100", "Ridgeline Freight LLC");
        }

        /// <summary>The app started and signed in as jdriver, on the page a load card opens for the load (its parameters).</summary>
        static async Task<TViewModel> OpenFromLoadCard<TViewModel>(string page, string action, string loadId, string displayNumber, decimal price)
        {
            // Pumps the loop until the launch page is on top, for at most 20 seconds, before
            // signing in.
            new MainActivity().Launch();
            MainLoop.RunUntil(() => Screen.TopPage is LaunchingPage, TimeSpan.FromSeconds(20));
            // Signed in as the app signs in: the app's own BrokerageService sends the stored token.
            var app = (App)Application.Current;
            var service = DependencyService.Get<IBrokerageService>();
            Assert.Equal(LoginProvider.Success, (await new LoginProvider(service, DependencyService.Get<ICredentialsService>()).Login("jdriver", "Driver#2026", null)).Status);
            (AppConfiguration.CarrierCode, AppConfiguration.CarrierName) = ("2-2-C100", "Ridgeline Freight LLC");
            // The keys a load card passes to the bid or buy page: loadId and DisplayNumber pick
            // the load, BidBuyAction the action; dmp is added as a nullable decimal and tefPrice
            // as a plain one, both the given price.
            var parameters = new NavigationParameters
            {
                { "pickup", "Columbus, OH" }, { "delivery", "Harrisburg, PA" }, { "loadId", loadId }, { "DisplayNumber", displayNumber },
                { "dmp", (decimal?)price }, { "equipments", "Van" }, { "BidBuyAction", action }, { "Eligibility", true },
                { "briralixContactEmail", "dana.whitfield@brokerage.example" }, { "briralixContactName", "Dana Whitfield" },
                { "BRIRALIX_REP_CONTACTNUMBER", "8005550190" }, { "IsValidationRequired", false }, { "tefPrice", price },
            };
            // A URI starting with a slash resets the whole navigation stack in Prism, so the
            // target page below lands on a known stack whatever the launch left.
            Assert.True((await app.NavigationService.NavigateAsync("/NavigationPage/AssignedLoadsPage")).Success);
            // Pushes the target page on that same root and hands it the load card's parameters.
            Assert.True((await app.NavigationService.NavigateAsync("/NavigationPage/AssignedLoadsPage/" + page, parameters)).Success);
            // Assert.IsType both checks and casts: a page bound to another view model fails the
            // test here.
            return Assert.IsType<TViewModel>(((NavigationPage)app.MainPage).CurrentPage.BindingContext);
        }

        [Fact]
        public void A_bid_placed_on_a_load_reaches_the_server_under_review() => TestDevice.OnUiLoop(async () =>
        {
            var bid = await OpenFromLoadCard<LoadBoardPlaceBidPageViewModel>("LoadBoardPlaceBidPage", "Bid", "4501009", "4501009", 974.1m);
            Assert.Equal("4501009", bid.DisplayNumber);

            // An empty amount is caught on the phone: the error shows and Response stays null, so
            // no answer came back from the server.
            bid.BidAmount = "";
            await bid.SubmitBid();
            Assert.True(bid.IsAmountErrorVisible);
            Assert.Null(bid.Response);

            // A valid amount with a comment; the checks below find the bid on the server by the
            // CreatedId in the Response.
            bid.BidAmount = "1200";
            bid.Comments = "Can load early";
            await bid.SubmitBid();

            Assert.False(bid.IsAmountErrorVisible);
            Assert.IsType<PlaceBidSuccessModal>(PopupNavigation.Instance.PopupStack.Last());
            var service = DependencyService.Get<IBrokerageService>();
            Assert.Equal((int)BidStatus.BIDREVIEW, await service.GetTenderStatus(bid.Response.CreatedId));
            var mine = (await service.PopulateBidResultsAsync(new BidsRequest { carrierId = "2-2-C100", pageNumber = 1, pageSize = 20 })).items;
            // Exactly one of the carrier's first 20 bids has the new tender id; it holds the
            // amount as a double and the trip code, which is the load number with a T- prefix.
            var placed = Assert.Single(mine, b => b.tenderId == bid.Response.CreatedId);
            Assert.Equal(1200.0, placed.offerTransactionAmount);
            Assert.Equal("T-4501009", placed.tripCode);
            // PopupNavigation.Instance is one shared instance, so the pop-ups are cleared to leave
            // an empty stack for later tests.
            await PopupNavigation.Instance.PopAllAsync();
        });

        [Fact]
        public void Buy_now_on_a_load_booked_meanwhile_shows_the_already_booked_pop_up_and_books_nothing() => TestDevice.OnUiLoop(async () =>
        {
            var buy = await OpenFromLoadCard<LoadboardBuyNowPageViewModel>("LoadboardBuyNowPage", "Buy", "4501010", "4501010", 1046.4m);
            // Another carrier books the load while the page is open.
            var other = await TestSignIn.Token("towner", "Owner#2026");
            // A non-null answer from SubmitBuyLoad is taken as the second carrier's booking having
            // gone through.
            Assert.NotNull(await other.SubmitBuyLoad(new BuyLoadNowRequest { workOrderIdentifier = "4501010", CarrierId = "2-2-C200" }));

            await buy.BuyNow();

            // The failed buy leaves Response null and answers with the pop-up page, not an alert,
            // carrying the already-booked text.
            Assert.Null(buy.Response);
            var popup = Assert.IsType<LoadBoardPopUpsPage>(PopupNavigation.Instance.PopupStack.Last());
            Assert.StartsWith("Unfortunately this load is already booked", ((LoadBoardPopUpsPageViewModel)popup.BindingContext).Description_Text1);
            var service = DependencyService.Get<IBrokerageService>();
            // The server's assigned loads for 4501010 hold no entry for this carrier, so the
            // failed buy booked nothing.
            Assert.DoesNotContain(await service.GetAssignedLoadsAndDetails("", "", "2-2-C100", "4501010"), m => m.PartnerIdentifier == "2-2-C100");
            await PopupNavigation.Instance.PopAllAsync();
        });

        [Fact]
        public void A_board_card_opens_the_bid_page_and_tells_of_a_load_booked_meanwhile() => TestDevice.OnUiLoop(async () =>
        {
            // Launched and signed in on the load board; the wait covers cards that appear only
            // after PerformDefaultSearch returns.
            var app = await TestSignIn.LaunchedAsDriver("LoadSearchResultsPage");
            var board = Assert.IsType<LoadSearchResultsPageViewModel>(((NavigationPage)app.MainPage).CurrentPage.BindingContext);
            await board.PerformDefaultSearch();
            await TestDevice.Until(() => board.DisplayedSearchResults.Any(c => c.DisplayNumber == "4501012"));

            // The bid command on a card navigates to the bid page for that load, shown by the
            // DisplayNumber on its view model.
            board.DisplayedSearchResults.First(c => c.DisplayNumber == "4501005").LoadboardBiddingCommand.Execute(null);
            await TestDevice.Until(() => ((NavigationPage)app.MainPage).CurrentPage is LoadBoardPlaceBidPage);
            Assert.Equal("4501005", Assert.IsType<LoadBoardPlaceBidPageViewModel>(((NavigationPage)app.MainPage).CurrentPage.BindingContext).DisplayNumber);
            // Back on the board before the second carrier books 4501012.
            Assert.True((await app.NavigationService.GoBackAsync()).Success);

            var other = await TestSignIn.Token("towner", "Owner#2026");
            Assert.NotNull(await other.SubmitBuyLoad(new BuyLoadNowRequest { workOrderIdentifier = "4501012", CarrierId = "2-2-C200" }));
            // From the board card, the already-booked answer is a Xamarin.Forms alert, where the
            // buy page itself answers with the pop-up page.
            board.DisplayedSearchResults.First(c => c.DisplayNumber == "4501012").LoadBoardBuyCommand.Execute(null);
            await TestDevice.Until(() => Dialogs.Current is Xamarin.Forms.Internals.AlertArguments);
            Assert.StartsWith("Unfortunately this load is already booked", Assert.IsType<Xamarin.Forms.Internals.AlertArguments>(Dialogs.Current).Message);
            Assert.True(Dialogs.Answer("OK"));
        });

        /// <summary>
        /// A plain async test, off the UI loop and with no launched app: the view model navigates
        /// through a RecordingNavigation, whose Pages list keeps each navigation with its
        /// parameters.
        /// </summary>
        [Fact]
        public async Task The_driver_assigned_for_a_round_trip_comes_back_with_the_phone_and_an_empty_date()
        {
            var navigation = new RecordingNavigation();
            var assign = new AssignMoveToDriverPageViewModel(navigation, null, await TestSignIn.AsDriver());
            // Arrives as from the round-trip summary, with the driver picked on the driver list.
            assign.OnNavigatedTo(new NavigationParameters { { "RoundTripSummaryPage", "RoundTripSummaryPage" }, { "SelectedDriver", new DriverResult { driverId = 102, firstName = "Lin", lastName = "Wu", mobilePhoneNumber = "6145550122" } } });

            await assign.AssignMove();

            // AssignMove navigates exactly once; the dispatch model it sends back under "Dispatch
            // Buy Now" carries the driver's mobile number and an empty date of today, compared by
            // date only.
            var dispatch = navigation.Pages.Single().Parameters.GetValue<Briralix.DriverMobile.Models.DispatchDetailModel>("Dispatch Buy Now");
            Assert.Equal("6145550122", dispatch.PhoneNumber);
            Assert.Equal(DateTime.Today, dispatch.EmptyDate.Date);
        }

        [Fact]
        public void A_round_trip_books_both_loads_only_with_a_dispatched_driver() => TestDevice.OnUiLoop(async () =>
        {
            var app = await TestSignIn.LaunchedAsDriver("LoadSearchResultsPage");
            var service = DependencyService.Get<IBrokerageService>();
            var board = Assert.IsType<LoadSearchResultsPageViewModel>(((NavigationPage)app.MainPage).CurrentPage.BindingContext);
            await board.PerformDefaultSearch();
            await TestDevice.Until(() => board.DisplayedSearchResults.Any(c => c.DisplayNumber == "4501014"));
            // Chicago - Dallas out, Dallas - Chicago back: the server prices the pair on its inbound load.
            var loads = new List<Briralix.DriverMobile.PresentationModels.LoadSearchResultPresentationModel>
            {
                board.DisplayedSearchResults.First(c => c.DisplayNumber == "4501001"),
                board.DisplayedSearchResults.First(c => c.DisplayNumber == "4501014"),
            };
            // A relative name pushes the summary on top of the board, with the two cards as the
            // round trip, outbound first.
            Assert.True((await app.NavigationService.NavigateAsync("RoundTripSummaryPage", new NavigationParameters { { "RoundTripSummaryPage", loads } })).Success);
            var summary = Assert.IsType<RoundTripSummaryPageViewModel>(((NavigationPage)app.MainPage).CurrentPage.BindingContext);
            // The pair's price arrives from the server after navigation, so the test waits for
            // 4080 instead of reading it at once.
            await TestDevice.Until(() => summary.LoadMaxPayAmount == 4080m);

            summary.BookRoundTripCommand.Execute();
            // Read straight after Execute with no wait: nothing else runs on the UI loop
            // meanwhile, so the missing-dispatch error must be set before the command's first
            // await.
            Assert.True(summary.IsErrorForDispatchDetailsVisible);

            // The dispatch pages come back with the driver picked.
            summary.OnNavigatedTo(new NavigationParameters { { "Dispatch Buy Now", new Briralix.DriverMobile.Models.DispatchDetailModel { IsEditDispatch = true, Name = "Jake Dorsey", SelectedDriverid = 101, EmptyDate = DateTime.Today, EmptyTime = DateTime.Today.AddHours(15.5) } } });
            // The empty time the request sends is on the 24-hour clock.
            Assert.EndsWith(" - 15:30", summary.TruckEmptyTime);
            // Booked again now that the dispatch details carry a driver id, name, empty date and
            // empty time; success shows as the pop-up page.
            summary.BookRoundTripCommand.Execute();
            await TestDevice.Until(() => PopupNavigation.Instance.PopupStack.LastOrDefault() is LoadBoardPopUpsPage);

            // The error is gone, and each of the two loads is now assigned to this carrier exactly
            // once, under the picked driver's name.
            Assert.False(summary.IsErrorForDispatchDetailsVisible);
            foreach (var id in new[] { "4501001", "4501014" })
            {
                var booked = Assert.Single(await service.GetAssignedLoadsAndDetails("", "", "2-2-C100", id));
                Assert.Equal("Jake Dorsey", booked.driverName);
            }

            // Closing the pop-up leaves the summary for the board, on all loads searched anew.
            ((LoadBoardPopUpsPageViewModel)PopupNavigation.Instance.PopupStack.Last().BindingContext).CloseCommand.Execute();
            // Closing the pop-up returns to the board and searches again; the wait ends once the
            // booked outbound load has left the results.
            await TestDevice.Until(() => !board.DisplayedSearchResults.Any(c => c.DisplayNumber == "4501001"));
            // The same view model instance as before, so the existing board page was returned to
            // rather than a new one built.
            Assert.Same(board, ((NavigationPage)app.MainPage).CurrentPage.BindingContext);
            Assert.DoesNotContain(board.DisplayedSearchResults, c => c.DisplayNumber == "4501014" || c.DisplayNumber == "4501001");
            // A load no test books is still listed, so the results were refreshed, not emptied.
            Assert.Contains(board.DisplayedSearchResults, c => c.DisplayNumber == "4501002");
        });

        [Fact]
        public void A_load_bought_from_the_board_is_gone_from_it_on_return() => TestDevice.OnUiLoop(async () =>
        {
            var app = await TestSignIn.LaunchedAsDriver("LoadSearchResultsPage");
            var board = Assert.IsType<LoadSearchResultsPageViewModel>(((NavigationPage)app.MainPage).CurrentPage.BindingContext);
            await board.PerformDefaultSearch();
            await TestDevice.Until(() => board.DisplayedSearchResults.Any(c => c.DisplayNumber == "4501011"));

            // The buy command on card 4501011 opens the buy page, whose BuyNow books the load for
            // this carrier.
            board.DisplayedSearchResults.First(c => c.DisplayNumber == "4501011").LoadBoardBuyCommand.Execute(null);
            await TestDevice.Until(() => ((NavigationPage)app.MainPage).CurrentPage is LoadboardBuyNowPage);
            await Assert.IsType<LoadboardBuyNowPageViewModel>(((NavigationPage)app.MainPage).CurrentPage.BindingContext).BuyNow();
            // After BuyNow the board's results lose the bought load while 4501002 stays, so only
            // the booked load left the list.
            await TestDevice.Until(() => !board.DisplayedSearchResults.Any(c => c.DisplayNumber == "4501011"));
            Assert.DoesNotContain(board.DisplayedSearchResults, c => c.DisplayNumber == "4501011");
            Assert.Contains(board.DisplayedSearchResults, c => c.DisplayNumber == "4501002");
            // Clears the pop-up BuyNow left, for the same shared stack as in the first test.
            await PopupNavigation.Instance.PopAllAsync();
        });
    }
}
