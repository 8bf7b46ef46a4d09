// Stand-in for Xamarin.Essentials (device APIs): FileSystem, the app's private data folder and its
// cache folder. The data folder is $BRIRALIX_DATA_DIR, else ~/.local/share/Briralix.DriverMobile;
// the cache folder is its "cache" subfolder. Both are created on first use.
using System;
using System.IO;

namespace Xamarin.Essentials
{
    public static class FileSystem
    {
        public static string AppDataDirectory
        {
            get
            {
                var dir = Environment.GetEnvironmentVariable("BRIRALIX_DATA_DIR");
                if (string.IsNullOrEmpty(dir))
                {
                    var home = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
                    dir = Path.Combine(home, ".local", "share", "Briralix.DriverMobile");
                }
                Directory.CreateDirectory(dir);
                return dir;
            }
        }

        public static string CacheDirectory
        {
            get
            {
                var dir = Path.Combine(AppDataDirectory, "cache");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }
    }
}
