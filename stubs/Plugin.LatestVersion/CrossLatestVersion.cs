// Stand-in for Plugin.LatestVersion: CrossLatestVersion.Current compares the installed version with
// the one the store offers. There is no store here, so the store offers the installed version
// (AppInfo.VersionString of the device stand-in): the app always runs its latest version.
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace Plugin.LatestVersion
{
    public static class CrossLatestVersion
    {
        public static LatestVersionImplementation Current { get; } = new LatestVersionImplementation();
    }

    public class LatestVersionImplementation
    {
        public string InstalledVersionNumber => AppInfo.VersionString;

        /// <summary>The store country whose listing the version is read from.</summary>
        public string CountryCode { get; set; }

        public Task<string> GetLatestVersionNumber() => Task.FromResult(AppInfo.VersionString);

        public async Task<bool> IsUsingLatestVersion() => await GetLatestVersionNumber() == InstalledVersionNumber;
    }
}
