/*
 * Carries a user name and a list of load identifiers for a loyalty profile update.
 */
using System.Collections.Generic;

namespace Briralix.DriverMobile.Services.Models
{
    public class LoyaltyProfileUpdateRequest
    {
        public List<string> loadIdentifierList { get; set; }
        public string userName { get; set; }
    }
}
