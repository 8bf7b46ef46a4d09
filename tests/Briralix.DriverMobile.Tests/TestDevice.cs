using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Briralix.DriverMobile.Common.Contracts;
using Briralix.DriverMobile.Services.Contracts;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Briralix.DriverMobile.Tests
{
    /// <summary>
    /// What the platform hands the lower parts through DependencyService: a headless
    /// Xamarin.Forms, a data folder of the test's own for the databases, and a network switch.
    /// </summary>
    public static class TestDevice
    {
        public static readonly string DataFolder = Path.Combine(Path.GetTempPath(), "briralix-tests-" + Guid.NewGuid().ToString("N"));
        public static bool Online { get; set; } = true;
        static bool started;

        public static void Start()
        {
            if (started) return;
            started = true;
            Directory.CreateDirectory(DataFolder);
            Environment.SetEnvironmentVariable("BRIRALIX_DATA_DIR", DataFolder);
            Device.PlatformServices = new HeadlessPlatform();
            DependencyService.Register<IFetchFiles, FetchFiles>();
            DependencyService.Register<IDeviceSettingsService, DeviceSettings>();
            DependencyService.Register<ISystemResourcesProvider, SystemResources>();
        }

        /// <summary>The platform's styles an Application asks for when it is made: none.</summary>
        class SystemResources : ISystemResourcesProvider
        {
            public IResourceDictionary GetSystemResources() => new ResourceDictionary();
        }

        class FetchFiles : IFetchFiles
        {
            public string GetAssetsPath() => DataFolder;
            public string GetSQLiteDatabasePath(string filename) => Path.Combine(DataFolder, filename);
        }

        class DeviceSettings : IDeviceSettingsService
        {
            public bool isNetworkReachable() => Online;
            public bool CheckLocationSettings() => true;
            public bool IsDeviceLocationEnabled() => true;
            public Task<bool> IsLocationServiceSetToAlways() => Task.FromResult(true);
            public string CheckAppVersion() => "1.0";
            public string CheckVersionNumber() => "1";
            public bool IsAndroid13() => false;
            public void OpenDeviceSettings() { }
            public void StopLocationServices() { }
            public void StartLocationServices() { }
            public void StartMonitoringSignificantLocationUpdates() { }
            public void OpenAppSettings() { }
        }

        class HeadlessPlatform : IPlatformServices
        {
            public bool IsInvokeRequired => false;
            public OSAppTheme RequestedTheme => OSAppTheme.Light;
            public string RuntimePlatform => Device.Android;
            public void BeginInvokeOnMainThread(Action action) => action();
            public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
            public void StartTimer(TimeSpan interval, Func<bool> callback) => throw new NotSupportedException();
            public Ticker CreateTicker() => throw new NotSupportedException();
            public string GetHash(string input) => input;
            public string GetMD5Hash(string input) => input;
            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => 14;
            public Color GetNamedColor(string name) => Color.Default;
            public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => throw new NotSupportedException();
            public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();
            public void OpenUriAction(Uri uri) { }
            public void QuitApplication() { }
            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest();
        }
    }
}
