/*
 * Describes one stop of a load: its number and type, place names and address lines, nullable
 * coordinates, scheduled arrival window, actual arrival and departure times, and the stop's time
 * zone code.
 */
using System;

namespace Briralix.DriverMobile.Services.Dto
{
    public class LoadStop
    {

        public string cityName { get; set; }
        public string countryName { get; set; }

        public double? latitude { get; set; }

        public double? longitude { get; set; }

        public int number { get; set; }

        public DateTime? scheduledArrivalEarly { get; set; }

        public DateTime? scheduledArrivalLate { get; set; }

        /// <summary>
        /// actualArrival and actualDeparture stay null until values are supplied.
        /// </summary>
        public DateTime? actualArrival { get; set; }

        public DateTime? actualDeparture { get; set; }

        public string stateCode { get; set; }

        public string zipCode { get; set; }
        public string locationName { get; set; }
        public string locationAddress1 { get; set; }
        public string locationAddress2 { get; set; }
        public string timeZoneCode { get; set; }

        public string type { get; set; }
    }
}
