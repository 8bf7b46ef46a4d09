/*
 * Holds one versioned privacy policy for an application, with its text as HTML.
 */
using System;

namespace Briralix.DriverMobile.Services.Models
{
    public class PrivacyPolicyModal
    {
        public int PrivacyPolicyId { get; set; }
        public string ApplicationCode { get; set; }
        public int Version { get; set; }

        public string TextHtml { get; set; }
    }
}
