/*
 * SQLite row for one tracking history event, keyed by an auto-incremented DataIndex. It stores the
 * driver, order, city and state, status, and tracking event, with both Time and UTCTime next to a
 * TimeZone string.
 */
using System;
using SQLite;

namespace Briralix.DriverMobile.Data.DataModels
{
    public class TrackingHistoryDataBaseModel
    {
        [PrimaryKey]
        [AutoIncrement]
        public int DataIndex { get; set; }
        public string DriverName { get; set; }
        public DateTime Time { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Status { get; set; }
        public string OrderNumber { get; set; }
        public string TimeZone { get; set; }
        public string OrderTimeKey { get; set; }
        public string TrackingEvent { get; set; }
        public DateTime UTCTime { get; set; }
    }
}
