/*
 * Summarizes one load in a search list: identifier, origin and destination strings, distance,
 * rate, deadhead miles, a stop count and four schedule times. Unlike AvailableLoadDetailItem, it
 * holds only the number of stops, not the stops themselves.
 */
using System;
using Newtonsoft.Json;

namespace Briralix.DriverMobile.Services.Dto
{
    public class AvailableLoadSearchItem
    {
        public string LoadIdentifier { get; set; }

        public string Origin { get; set; }

        public string Destination { get; set; }

        public int Distance { get; set; }

        public string MoveType { get; set; }

        public double RatePerMile { get; set; }

        public double DeadheadMiles { get; set; }

        public int NumberOfStops { get; set; }

        public DateTime ScheduledPickupEarly { get; set; }

        public DateTime ScheduledPickupLate { get; set; }

        public DateTime ScheduledDeliveryEarlyUtc { get; set; }

        public DateTime ScheduledDeliveryLate { get; set; }

    }
}
