/*
 * Maps a city row for sqlite-net, with an auto-incremented integer key and three strings:
 * suggested name, city name and state code.
 */
using Briralix.DriverMobile.Common.Models;
using SQLite;
using SQLiteNetExtensionsAsync.Extensions;
using Briralix.DriverMobile.Common;

namespace Briralix.DriverMobile.Data
{
    public class CityRecord
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public string CitySuggested { get; set; }
        public string CityName { get; set; }
        public string StateCode { get; set; }
    }
}
