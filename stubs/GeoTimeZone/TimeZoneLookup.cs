// Stand-in for GeoTimeZone (offline time zone lookup by coordinates), which no package source here
// serves. An approximation: the zone is picked by longitude bands among a few North American and
// European IANA zones (Alaska or Hawaii by latitude at the far west); state and country borders,
// Arizona and the southern continents are not modelled, and east of 60°E it answers "UTC". Ids
// hold no space or hyphen, since the app cuts the id at the first of those.
namespace GeoTimeZone
{
    public class TimeZoneResult
    {
        public TimeZoneResult(string result)
        {
            Result = result;
        }

        /// <summary>The IANA time zone id.</summary>
        public string Result { get; }
    }

    public static class TimeZoneLookup
    {
        // Each zone holds from its longitude eastwards, up to the next one's.
        private static readonly (double From, string Zone)[] Bands =
        {
            (-130.0, "America/Los_Angeles"),
            (-114.5, "America/Denver"),
            (-101.5, "America/Chicago"),
            (-86.5, "America/New_York"),
            (-67.5, "America/Halifax"),
            (-22.5, "Europe/London"),
            (2.0, "Europe/Berlin"),
            (22.5, "Europe/Helsinki"),
            (35.0, "Europe/Moscow"),
            (60.0, "UTC"),
        };

        public static TimeZoneResult GetTimeZone(double latitude, double longitude)
        {
            if (longitude < -140)
                return new TimeZoneResult(latitude >= 50 ? "America/Anchorage" : "Pacific/Honolulu");
            if (longitude < -130)
                return new TimeZoneResult(latitude >= 54 ? "America/Anchorage" : "America/Los_Angeles");

            var zone = Bands[0].Zone;
            foreach (var band in Bands)
            {
                if (longitude >= band.From)
                    zone = band.Zone;
            }
            return new TimeZoneResult(zone);
        }
    }
}
