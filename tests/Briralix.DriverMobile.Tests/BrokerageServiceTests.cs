using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Briralix.DriverMobile.Common;
using Briralix.DriverMobile.Common.Clients;
using Briralix.DriverMobile.Services.Dto;
using Briralix.DriverMobile.Services.Dto.WebserviceModels;
using Briralix.DriverMobile.Services.Implementation;
using Briralix.DriverMobile.Services.Models;
using Microsoft.AspNetCore.Builder;
using Xunit;

namespace Briralix.DriverMobile.Tests
{
    /// <summary>
    /// The stand-in brokerage server, started once for the class on the port TestSettings chose.
    /// </summary>
    public class BrokerageServerFixture : IAsyncLifetime
    {
        WebApplication server;

        /// <summary>
        /// Starts the server on the port from TestSettings with the data.json in the test output
        /// folder; the second value returned is not needed.
        /// </summary>
        public async Task InitializeAsync()
        {
            (server, _) = await BrokerageServer.Program.StartAsync(TestSettings.ServerPort, Path.Combine(AppContext.BaseDirectory, "data.json"));
        }

        public async Task DisposeAsync()
        {
            // Stops the server once every test of the class has run.
            await server.DisposeAsync();
        }
    }

    /// <summary>
    /// The app's sign-in client and BrokerageService against the stand-in server, on the users and
    /// loads of its data file.
    /// </summary>
    public class BrokerageServiceTests : IClassFixture<BrokerageServerFixture>
    {
        [Fact]
        public async Task A_password_login_gives_a_token_and_a_wrong_password_is_refused()
        {
            var client = new BriralixOAuth2Client();

            var signedIn = await client.RequestResourceOwnerPasswordAsync("jdriver", "Driver#2026", "openid");
            var refused = await client.RequestResourceOwnerPasswordAsync("jdriver", "Driver#2025", "openid");

            Assert.False(signedIn.IsError);
            Assert.False(string.IsNullOrEmpty(signedIn.AccessToken));
            Assert.True(refused.IsError);
            // invalid_grant is the OAuth 2.0 error for wrong resource owner credentials.
            Assert.Equal("invalid_grant", refused.Error);
        }

        [Fact]
        public async Task The_load_search_answers_only_matching_loads_sorted_with_their_total()
        {
            var service = await TestSignIn.Token("jdriver", "Driver#2026");

            var reefersFromTennessee = await service.GetAvailableLoads(new Dictionary<string, object>
            {
                ["PICKUP_STATE"] = "TN",
                ["EQUIPMENT"] = new[] { "R" },
                ["SORT_EXPRESSIONS"] = new[] { new SortExpression { Column = "ratePerMile", IsDescendingSort = true } },
                ["PAGENO"] = 1,
            }, "2-2-C100");
            // Only PAGENO is sent, so this is the second page of all the carrier's loads,
            // unfiltered.
            var secondPageOfAll = await service.GetAvailableLoads(new Dictionary<string, object> { ["PAGENO"] = 2 }, "2-2-C100");

            // Two Tennessee reefer loads in all; sorted by ratePerMile descending, 4501006 comes
            // first, so its rate per mile is the higher one.
            Assert.Equal(2, reefersFromTennessee.totalItemCount);
            Assert.Equal(new[] { "4501006", "4501010" }, reefersFromTennessee.items.Select(l => l.loadIdentifier));
            Assert.All(reefersFromTennessee.items, l => Assert.Equal(("TN", "R"), (l.pickupState, l.equipmentCategoryCode)));
            // The total counts every match, not only those on the page, so it exceeds the second
            // page's item count.
            Assert.True(secondPageOfAll.totalItemCount > secondPageOfAll.items.Count);
        }

        [Fact]
        public async Task A_bid_and_an_answer_to_a_counter_offer_read_back_as_their_tender_status()
        {
            var driver = await TestSignIn.Token("jdriver", "Driver#2026");
            var owner = await TestSignIn.Token("towner", "Owner#2026");

            var bid = await driver.SubmitBid(new SubmittingBidRequest { loadId = "4501005", carrierId = "2-2-C100", amount = 700m, comments = "Can load early" });
            var bids = await driver.PopulateBidResultsAsync(new BidsRequest { carrierId = "2-2-C100", pageNumber = 1, pageSize = 20, bidStatus = new List<string> { "BIDREVIEW" } });
            // The load id is in trip code form, T- plus the load number; the tenderStatus and
            // offerStatus pair makes this an accepted counter offer rather than a new bid.
            var accepted = await owner.SubmitBid(new SubmittingBidRequest { loadId = "T-4501008", carrierId = "2-2-C200", tenderStatus = "CounterOffer", offerStatus = "Accepted" });

            Assert.True(bid.IsSuccess);
            // Status is read back by the CreatedId the submit returned, as a number compared with
            // the BidStatus member.
            Assert.Equal((int)BidStatus.BIDREVIEW, await driver.GetTenderStatus(bid.CreatedId));
            // The bid list filtered to BIDREVIEW holds the new bid with its amount.
            Assert.Contains(bids.items, b => b.tenderId == bid.CreatedId && b.offerTransactionAmount == 700);
            Assert.Equal((int)BidStatus.ACCEPTEDCO, await owner.GetTenderStatus(accepted.CreatedId));
        }

        [Fact]
        public async Task An_arrival_is_recorded_on_its_stop_and_shows_in_the_assigned_load()
        {
            var service = await TestSignIn.Token("jdriver", "Driver#2026");

            var recorded = await service.Arrivals(new ArrivalsRequest { workOrderIdentifier = "L-100001", stopNumber = 1, arrivalTime = new DateTime(2026, 12, 16, 8, 5, 0), comments = "At dock 4" });
            var unknown = await service.Arrivals(new ArrivalsRequest { workOrderIdentifier = "L-999999", stopNumber = 1, arrivalTime = DateTime.Now });
            var load = (await service.GetAssignedLoadsAndDetails("jdriver", "TRK-101", "2-2-C100", "L-100001")).Single();

            Assert.True(recorded);
            // An unknown work order gives false without throwing.
            Assert.False(unknown);
            // Kept in the stop's local time (Columbus, EST), as the app shows it with the stop's zone.
            var atStop = TimeZoneInfo.ConvertTime(new DateTime(2026, 12, 16, 8, 5, 0), TimeZoneInfo.FindSystemTimeZoneById("America/New_York")).ToString("yyyy-MM-ddTHH:mm:ss");
            // ConvertTime takes the unspecified-kind arrival time as the machine's local time, so
            // the expected text depends on the test machine's zone: on a machine set to UTC, the
            // 08:05 arrival reads 03:05 at the stop under EST (UTC-5).
            Assert.Equal(atStop, load.services[0].actualArrival);
            Assert.Equal(atStop, load.pickupActualArrival);
            // Only stop 1 was recorded, so the second stop has no arrival.
            Assert.Null(load.services[1].actualArrival);
            Assert.Equal("Dispatched", load.status);
        }
    }
}
