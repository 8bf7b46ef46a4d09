/*
 * Reports an event at a named stop of a trip and order: the time, comments, completion state and
 * creator.
 */
using System;
using System.Collections.Generic;

namespace Briralix.DriverMobile.Services.Models
{
    public class TransportEventRequest
    {
        public string TripCode { get; set; }

        public string OrderCode { get; set; }

        /// <summary>
        /// Non-nullable, so it reads DateTime.MinValue if not set.
        /// </summary>
        public DateTime EventDateTime { get; set; }

        public string Comments { get; set; }

        public string StopName { get; set; }

        public bool IsStopCompleted { get; set; }

        public string CreatedBy { get; set; }

        /// <summary>
        /// Nullable. Nothing here requires ConsolidatedTripOrderCodes to be filled when this is
        /// true.
        /// </summary>
        public bool? IsConsolidatedStop { get; set; }

        public List<ConsolidatedTripOrderCode> ConsolidatedTripOrderCodes { get; set; }

    }
}
