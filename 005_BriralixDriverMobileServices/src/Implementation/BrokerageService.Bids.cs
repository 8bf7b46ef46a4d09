/*
 * Wraps the bidding endpoints: placing a bid, a counter offer or a buy-now, searching bid results,
 * reading one bid and polling a tender's status. The submissions and the search POST their request
 * as JSON; a failed call gives null, or 0 for the status.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Briralix.DriverMobile.Services.Dto;
using Briralix.DriverMobile.Services.Dto.Loads;
using Briralix.DriverMobile.Services.Dto.WebserviceModels;
using Briralix.DriverMobile.Services.Models;

namespace Briralix.DriverMobile.Services.Implementation
{
    /// <summary>
    /// Bids, counter offers, buy-now and tender status.
    /// </summary>
    public partial class BrokerageService
    {
        public Task<TenderResponse> SubmitBid(SubmittingBidRequest request)
        {
            return PostAsync<TenderResponse>(Api("/api/bids"), request);
        }

        public Task<TenderResponse> SubmitCounterOfferBid(LoadboardBiddingRequest request)
        {
            return PostAsync<TenderResponse>(Api("/api/bids/counteroffers"), request);
        }

        public Task<TenderResponse> SubmitBuyLoad(BuyLoadNowRequest request)
        {
            return PostAsync<TenderResponse>(Api("/api/loads/buynow"), request);
        }

        public Task<BidResultsData> PopulateBidResultsAsync(BidsRequest bidsRequest)
        {
            // The search filters travel in the POST body, not in the query string.
            return PostAsync<BidResultsData>(Api("/api/bids/search"), bidsRequest);
        }

        public Task<BidDetailsModel> GetBidDetails(string tripCode, string orderid, string carrierCode)
        {
            // orderid is sent as orderId, and any null argument drops its pair from the query.
            return GetAsync<BidDetailsModel>(Api("/api/bids/detail", ("tripCode", tripCode), ("orderId", orderid), ("carrierCode", carrierCode)));
        }

        public Task<int> GetTenderStatus(int createdId)
        {
            // 0 comes back both for a failed call and for a status the server sends as 0.
            return GetAsync<int>(Api("/api/tenders/status", ("createdId", createdId)));
        }
    }
}
