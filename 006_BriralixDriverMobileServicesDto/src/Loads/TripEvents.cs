namespace Briralix.DriverMobile.Services.Dto.Loads
{
    using System;

    /// <summary>
    /// A tracking event; position and time may be null.
    /// </summary>
    public class TripEvents
    {
        public string description { get; set; }

        public decimal? latitude { get; set; }

        public decimal? longitude { get; set; }

        public string location { get; set; }

        public DateTime? occurredAt { get; set; }

        public string type { get; set; }
    }
}
