/*
 * Request body for a departure from a pickup stop, with bill of lading, comments and the stop's
 * measured values.
 */
namespace Briralix.DriverMobile.Services.Dto.WebserviceModels
{
    using System;

    public class PickUpDeparturesRequest
    {
        public string workOrderIdentifier { get; set; }

        public int stopNumber { get; set; }

        public DateTime departureTime { get; set; }

        public DateTime? nextStopEtaTime { get; set; }

        public string billOfLadingNumber { get; set; }

        public string comments { get; set; }

        /// <summary>
        /// Temperature, quantity and weight are nullable, so values the driver left empty stay
        /// null.
        /// </summary>
        public decimal? temperature { get; set; }

        public int? quantity { get; set; }

        public int? weight { get; set; }
    }
}
