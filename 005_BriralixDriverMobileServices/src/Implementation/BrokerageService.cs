using System.Collections.Generic;
using Briralix.DriverMobile.Services.Dto;

namespace Briralix.DriverMobile.Services.Implementation
{
    /// <summary>
    /// The server's API. Its paged answers come back in the nested types below.
    /// </summary>
    public partial class BrokerageService
    {
        /// <summary>
        /// One page of a load search and the total number of matching loads.
        /// </summary>
        public class LoadsSearchData
        {
            public List<LoadSearchResult> items { get; set; }
            public int totalItemCount { get; set; }
            /// <summary>
            /// False when the carrier searching is not active.
            /// </summary>
            public bool IsActive { get; set; }
        }

        /// <summary>
        /// One page of the carrier's bids.
        /// </summary>
        public class BidResultsData
        {
            public List<BidResult> items { get; set; }
            public int totalItemCount { get; set; }
        }

        /// <summary>
        /// One page of the carrier's drivers.
        /// </summary>
        public class DriverResultData
        {
            public List<DriverResult> items { get; set; }
            public int totalItemCount { get; set; }
        }

        /// <summary>
        /// The user's saved searches.
        /// </summary>
        public class SaveSearchData
        {
            public List<SavedSearchList> items { get; set; }
            public int totalItemCount { get; set; }
        }
    }
}
