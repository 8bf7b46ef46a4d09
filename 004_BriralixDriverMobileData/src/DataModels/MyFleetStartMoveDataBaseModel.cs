/*
 * SQLite table row that pairs a driver name with an order number, keyed by an auto-incremented
 * DataIndex.
 */
using SQLite;

namespace Briralix.DriverMobile.Data.DataModels
{
    public class MyFleetStartMoveDataBaseModel
    {
        [PrimaryKey]
        [AutoIncrement]
        public int DataIndex { get; set; }
        public string DriverName { get; set; }
        public string OrderNumber { get; set; }
    }
}
