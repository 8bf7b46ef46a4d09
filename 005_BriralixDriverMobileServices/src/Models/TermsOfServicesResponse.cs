/*
 * Holds one versioned terms-of-service text for an application, as HTML.
 */
using System;

namespace Briralix.DriverMobile.Services.Models
{
    public class TermsOfServicesResponse
    {
        public int TermsOfServiceId { get; set; }
        public string ApplicationCode { get; set; }
        public int Version { get; set; }

        public string TextHtml { get; set; }
    }
}
