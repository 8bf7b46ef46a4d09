/*
 * SQLite key-value row whose unique primary key is the string Id.
 */
using SQLite;

namespace Briralix.DriverMobile.Data.DataModels
{
    public class SavedSearchPushDataBaseModel
    {
        [PrimaryKey]
        public string Id { get; set; }
        public string Value { get; set; }
    }
}
