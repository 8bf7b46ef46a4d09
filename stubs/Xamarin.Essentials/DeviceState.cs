// Stand-in for Xamarin.Essentials (device APIs): what the device reports about its position,
// network and camera, read from device.json in FileSystem.AppDataDirectory, which the phone
// stand-in writes with `location <lat> <lon>`, `network on|off` and its picture command:
//   { "latitude": 41.8781, "longitude": -87.6298, "online": true, "picture": "/path/to/photo.jpg" }
// A field the file does not hold (or no file at all) takes its default: the position from
// $BRIRALIX_LOCATION ("lat,lon"), else no position; online is true; no picture.
using System;
using System.Globalization;
using System.IO;
using Newtonsoft.Json.Linq;

namespace Xamarin.Essentials
{
    internal static class DeviceState
    {
        public static string FilePath => Path.Combine(FileSystem.AppDataDirectory, "device.json");

        public static bool IsOnline()
        {
            var online = ReadFile()?["online"];
            return online == null || online.Type == JTokenType.Null || (bool)online;
        }

        /// <summary>The device's position, or null when it has none; the timestamp is when it was set.</summary>
        public static Location ReadLocation()
        {
            var path = FilePath;
            var state = ReadFile();
            var latitude = state?["latitude"];
            var longitude = state?["longitude"];
            if (latitude != null && longitude != null && latitude.Type != JTokenType.Null && longitude.Type != JTokenType.Null)
            {
                return new Location
                {
                    Latitude = (double)latitude,
                    Longitude = (double)longitude,
                    Timestamp = new DateTimeOffset(File.GetLastWriteTimeUtc(path))
                };
            }

            var setting = Environment.GetEnvironmentVariable("BRIRALIX_LOCATION");
            var parts = setting?.Split(',');
            if (parts?.Length == 2
                && double.TryParse(parts[0].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out var lat)
                && double.TryParse(parts[1].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out var lon))
            {
                return new Location { Latitude = lat, Longitude = lon, Timestamp = DateTimeOffset.UtcNow };
            }
            return null;
        }

        /// <summary>
        /// The picture the camera hands back: the full path of the "picture" file (a relative path is
        /// taken in the data folder), or null when none is set or the file is not there.
        /// </summary>
        public static string ReadPicture()
        {
            var picture = ReadFile()?["picture"];
            if (picture == null || picture.Type != JTokenType.String || string.IsNullOrEmpty((string)picture))
                return null;
            var path = Path.Combine(FileSystem.AppDataDirectory, (string)picture);
            return File.Exists(path) ? path : null;
        }

        private static JObject ReadFile()
        {
            var path = FilePath;
            if (!File.Exists(path))
                return null;
            try
            {
                return JObject.Parse(File.ReadAllText(path));
            }
            catch (Exception ex) when (ex is IOException || ex is Newtonsoft.Json.JsonException)
            {
                // Caught while the phone rewrites it: read as if absent this time.
                return null;
            }
        }
    }
}
