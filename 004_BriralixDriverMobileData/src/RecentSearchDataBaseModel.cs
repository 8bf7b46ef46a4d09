/*
 * Maps one row of a SQLite table of recent searches. DataIndex is the primary key that SQLite
 * assigns on insert, and it is separate from the Index value.
 */
using System;
using SQLite;

namespace Briralix.DriverMobile.Data
{
    public class RecentSearchDataBaseModel
    {
        [PrimaryKey, AutoIncrement]
        public int DataIndex { get; set; }
        public int Index { get; set; }
        public string DriverName { get; set; }
        public string PickupCityStateFilterText { get; set; }
        public string DeliverCityStateFilterText { get; set; }
        public string EquipmentTypes { get; set; }
        public string LoadSearchQueryParameters { get; set; }
    }
}
