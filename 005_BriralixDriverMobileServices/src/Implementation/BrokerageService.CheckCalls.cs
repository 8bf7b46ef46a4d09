/*
 * Sends the driver's tracking reports: position pings, pickup departures, arrivals, destination
 * departures, third-party codes, their consolidated forms, transport events and trip reviews. Each
 * method POSTs its request as JSON and gives true on a 2xx with an empty body, the server's bool
 * when one is sent, and false on any failure, so a false does not say whether the call reached the
 * server.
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
    /// Tracking: positions, arrivals and departures, transport events and trip reviews.
    /// </summary>
    public partial class BrokerageService
    {
        public Task<bool> GeoPing(GeoPosition position)
        {
            // A failed ping gives false with no retry, and the position is not kept here for a
            // later send.
            return PostAsync<bool>(Api("/api/geopings"), position);
        }

        public Task<bool> PickupDeparture(PickUpDeparturesRequest request)
        {
            return PostAsync<bool>(Api("/api/checkcalls/pickupdepartures"), request);
        }

        public Task<bool> Arrivals(ArrivalsRequest request)
        {
            return PostAsync<bool>(Api("/api/checkcalls/arrivals"), request);
        }

        public Task<bool> DepartedDestination(DepartedDestinationRequest request)
        {
            return PostAsync<bool>(Api("/api/checkcalls/destinationdepartures"), request);
        }

        public Task<bool> ThirdPartyCode(ThirdPartyCodeRequest request)
        {
            return PostAsync<bool>(Api("/api/checkcalls/thirdpartycodes"), request);
        }

        /// <summary>
        /// The three consolidated calls match arrivals, destination departures and pickup
        /// departures, each with its own request type, under /api/checkcalls/consolidated.
        /// </summary>
        public Task<bool> ConsolidatedArrivals(ConsolidatedCheckCallArrival request)
        {
            return PostAsync<bool>(Api("/api/checkcalls/consolidated/arrivals"), request);
        }

        public Task<bool> ConsolidatedDepartures(ConsolidatedCheckCallDept request)
        {
            return PostAsync<bool>(Api("/api/checkcalls/consolidated/destinationdepartures"), request);
        }

        public Task<bool> PickupConsolidatedDepartures(ConsolidatedCheckCallPickUp request)
        {
            return PostAsync<bool>(Api("/api/checkcalls/consolidated/pickupdepartures"), request);
        }

        public Task<bool> SendTransportEvent(TransportEventRequest transportEventRequest)
        {
            // Transport events and trip reviews sit outside /api/checkcalls but follow the same
            // true or false rule.
            return PostAsync<bool>(Api("/api/transportevents"), transportEventRequest);
        }

        public Task<bool> TripReview(TripReviewRequest tripReviewRequest)
        {
            return PostAsync<bool>(Api("/api/tripreviews"), tripReviewRequest);
        }
    }
}
