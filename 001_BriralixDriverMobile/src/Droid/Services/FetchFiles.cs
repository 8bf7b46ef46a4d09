using System.IO;
using Briralix.DriverMobile.Droid;
using Briralix.DriverMobile.Services.Contracts;
using Xamarin.Essentials;
using Xamarin.Forms;

[assembly: Dependency(typeof(FetchFiles))]
namespace Briralix.DriverMobile.Droid
{
    /// <summary>
    /// Where the app keeps its files on the device: its private data folder.
    /// </summary>
    public class FetchFiles : IFetchFiles
    {
        public string GetAssetsPath() => FileSystem.AppDataDirectory;

        public string GetSQLiteDatabasePath(string filename) => Path.Combine(FileSystem.AppDataDirectory, filename);
    }
}
