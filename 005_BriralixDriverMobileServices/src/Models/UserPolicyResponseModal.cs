/*
 * Holds one user's response to a policy: user, application code, version, whether accepted, and
 * the response date as text.
 */
using System;

namespace Briralix.DriverMobile.Services.Models
{
    public class UserPolicyResponseModal
    {
        public string Username { get; set; }
        public string ApplicationCode { get; set; }
        public int Version { get; set; }
        public bool Accepted { get; set; }
        public string ResponseDate { get; set; }
    }
}
