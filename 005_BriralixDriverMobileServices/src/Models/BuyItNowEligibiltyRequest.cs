using System.Collections.Generic;

namespace Briralix.DriverMobile.Services.Models
{
    /// <summary>
    /// Represents the Buy it Now Eligibilty request model.
    /// </summary>
    public class BuyItNowEligibiltyRequest
    {
        /// <summary>
        /// List of Orders.
        /// </summary>
        public List<string> OrderList { get; set; }

        /// <summary>
        /// Unique Identifier for Carrier.
        /// </summary>
        public string CarrierId { set; get; }
    }
}
