/*
 * Records who reviewed a trip and when. reviewedDate reads DateTime.MinValue when unset.
 */
using System;

namespace Briralix.DriverMobile.Services.Models
{
    public class TripReviewRequest
    {
        public string tripId { get; set; }
        public string reviewedBy { get; set; }
        public DateTime reviewedDate { get; set; }
    }
}
