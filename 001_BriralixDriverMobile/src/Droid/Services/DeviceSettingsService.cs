using System;
using System.Threading.Tasks;
using Android.OS;
using Briralix.DriverMobile.Common.Contracts;
using Briralix.DriverMobile.Droid;
using Xamarin.Essentials;
using Xamarin.Forms;

[assembly: Dependency(typeof(DeviceSettingsService))]
namespace Briralix.DriverMobile.Droid
{
    /// <summary>
    /// The device's settings as Android reports them: location services are on, the network is
    /// what the device says, and opening a settings screen is printed.
    /// </summary>
    public class DeviceSettingsService : IDeviceSettingsService
    {
        public void OpenDeviceSettings() => Console.WriteLine("[device] open location settings");

        public void OpenAppSettings() => Console.WriteLine("[device] open app settings");

        public bool CheckLocationSettings() => true;

        public bool IsDeviceLocationEnabled() => true;

        public Task<bool> IsLocationServiceSetToAlways() => Task.FromResult(true);

        public string CheckAppVersion() => AppInfo.VersionString;

        public string CheckVersionNumber() => AppInfo.VersionString;

        public bool isNetworkReachable() => Connectivity.NetworkAccess == NetworkAccess.Internet;

        public void StopLocationServices() { }

        public void StartLocationServices() { }

        public void StartMonitoringSignificantLocationUpdates() { }

        public bool IsAndroid13() => Build.VERSION.SdkInt >= BuildVersionCodes.Tiramisu;
    }
}
