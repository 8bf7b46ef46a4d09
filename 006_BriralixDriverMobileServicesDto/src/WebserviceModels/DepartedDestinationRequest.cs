/*
 * Request body for a departure from a stop of a work order.
 */
namespace Briralix.DriverMobile.Services.Dto.WebserviceModels
{
    using System;

    public class DepartedDestinationRequest
    {
        public string workOrderIdentifier { get; set; }

        public int stopNumber { get; set; }

        public DateTime departureTime { get; set; }

        /// <summary>
        /// Non-nullable here, unlike the matching field on PickUpDeparturesRequest, so an unset ETA
        /// is DateTime.MinValue.
        /// </summary>
        public DateTime nextStopEtaTime { get; set; }

        public string comments { get; set; }
    }
}
