using System;

namespace Briralix.DriverMobile.Services.Models
{
    /// <summary>
    /// FacilitiesWaitTime holds all the fields related to the drivermobile wait time UI
    /// </summary>
    public partial class FacilitiesWaitTime
    {
        /// <summary>
        /// This gets the date in NullAble Format
        /// </summary>
        public DateTime? date { get; set; }

        /// <summary>
        /// This gets the City for the Facilty Wait hours
        /// </summary>
        public string city { get; set; }

        /// <summary>
        /// This gets the State for the Facilty Wait hours
        /// </summary>
        public string state { get; set; }

        /// <summary>
        /// This get the Total WaitHours of the Facility
        /// </summary>
        public string waitTimes { get; set; }

        /// <summary>
        /// This gets the Wait Time VS Average of the Facility
        /// </summary>
        public string waitTimesvsAverage { get; set; }

        /// <summary>
        /// This gets the System Time on when the wait time is fetched
        /// </summary>
        public DateTime timeStamp { get; set; }
    }
}
