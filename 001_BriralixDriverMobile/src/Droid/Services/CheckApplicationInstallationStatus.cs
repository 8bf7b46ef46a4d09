using Briralix.DriverMobile.Droid;
using Briralix.DriverMobile.Services.Contracts;
using Xamarin.Forms;

[assembly: Dependency(typeof(CheckApplicationInstallationStatus))]
namespace Briralix.DriverMobile.Droid
{
    /// <summary>
    /// Whether an app is installed, by its Android package: the phone has the apps Android ships
    /// with (Google Maps), and no other.
    /// </summary>
    public class CheckApplicationInstallationStatus : ICheckApplicationInstallationStatus
    {
        private static readonly string[] InstalledPackages = { "com.google.android.apps.maps" };

        public bool CheckIfApplicationIsInstalled(string uri, string packageName)
        {
            return System.Array.IndexOf(InstalledPackages, packageName) >= 0;
        }
    }
}
