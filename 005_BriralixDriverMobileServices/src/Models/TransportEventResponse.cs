/*
 * Returns a success flag, a list of error messages and a string data payload.
 */
using System.Collections.Generic;

namespace Briralix.DriverMobile.Services.Models
{
    public class TransportEventResponse
    {
        public bool SuccessResponse { get; set; }

        public List<string> Errors { get; set; }

        public string Data { get; set; }
    }
}
