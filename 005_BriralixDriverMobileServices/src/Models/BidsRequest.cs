using System.Collections.Generic;

namespace Briralix.DriverMobile.Services.Models
{
    /// <summary>
    /// Paged bid listing; pageNumber in the example starts at one.
    /// </summary>
    public class BidsRequest
    {
        //Example to serialize search request
        //{
        //	"carrierId": "<carrier id>",
        //	"pageNumber": 1,
        //	"pageSize": 20,
        //  "bidStatus":["Proposed","Scheduled"]
        //}
        public string carrierId { set; get; }

        public int pageNumber { set; get; }

        public int pageSize { set; get; }

        /// <summary>
        /// Bid statuses to include; the example uses more than one.
        /// </summary>
        public List<string> bidStatus { get; set; }
    }
}
