/*
 * Request body for an arrival at one stop of a work order, with time and comments.
 */
namespace Briralix.DriverMobile.Services.Dto.WebserviceModels
{
    using System;

    public class ArrivalsRequest
    {
        public string workOrderIdentifier { get; set; }

        public int stopNumber { get; set; }

        public DateTime arrivalTime { get; set; }

        public string comments { get; set; }
    }
}
