/*
 * SQLite key-value row whose string Id is the primary key, so Ids are unique.
 */
using SQLite;

namespace Briralix.DriverMobile.Data.DataModels
{
    public class PostedTruckPushDataBaseModel
    {
        [PrimaryKey]
        public string Id { get; set; }
        public string Value { get; set; }
    }
}
