/*
 * Records which terms-of-service version a user accepted for an application, and when.
 */
using System;

namespace Briralix.DriverMobile.Services.Models
{
    public class LastAcceptedTermsOfService
    {
        public string Username { get; set; }

        public string ApplicationCode { get; set; }

        public int Version { get; set; }

        /// <summary>
        /// Kept as a string, so no date parsing or validation happens here.
        /// </summary>
        public string AcceptanceDate { get; set; }
    }
}
