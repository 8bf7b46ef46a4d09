using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Briralix.DriverMobile.Services.Contracts;

namespace Briralix.DriverMobile.Utilities
{
    /// <summary>
    /// Finds which of the map apps offered for directions the device has.
    /// </summary>
    public class MapUtilities
    {
        /// <summary>
        /// The link scheme and Android package of each map app, by the name shown to the driver.
        /// </summary>
        private static readonly Dictionary<string, (string Uri, string PackageName)> MapApps = new Dictionary<string, (string, string)>
        {
            { "Google Maps", ("comgooglemaps://", "com.google.android.apps.maps") },
            { "Waze", ("waze://", "com.waze") },
        };

        private readonly ICheckApplicationInstallationStatus _checkApplicationInstallationStatus;

        public MapUtilities(ICheckApplicationInstallationStatus checkApplicationInstallationStatus)
        {
            _checkApplicationInstallationStatus = checkApplicationInstallationStatus;
        }

        /// <summary>
        /// The names of the list whose app is installed, in the list's order. "Maps", the
        /// system's own map app, is there on iOS only.
        /// </summary>
        public List<string> GetListOfMapAppsInstalledInDevice(List<string> mapApps)
        {
            return mapApps.Where(IsInstalled).ToList();
        }

        private bool IsInstalled(string name)
        {
            if (name == "Maps")
                return Device.RuntimePlatform == Device.iOS;
            return MapApps.TryGetValue(name, out var app)
                   && _checkApplicationInstallationStatus != null
                   && _checkApplicationInstallationStatus.CheckIfApplicationIsInstalled(app.Uri, app.PackageName);
        }
    }
}
