// Stand-in for Xamarin.Forms.Platform.Android's Forms class: Init installs the headless phone's
// platform services into the real Xamarin.Forms, so pages, bindings, timers, navigation and
// alerts run without a screen.
using Android.App;
using Android.OS;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;

namespace Xamarin.Forms
{
    public static class Forms
    {
        public static bool IsInitialized { get; private set; }

        public static string[] Flags { get; private set; } = new string[0];

        public static void SetFlags(params string[] flags) => Flags = flags;

        public static void Init(Activity activity, Bundle bundle)
        {
            if (IsInitialized)
                return;
            IsInitialized = true;
            Device.PlatformServices = new HeadlessPlatformServices();
            Device.Info = new HeadlessDeviceInfo();
            DependencyService.Register<ISystemResourcesProvider, SystemResourcesProvider>();
            Dialogs.Listen();
        }

        private sealed class HeadlessDeviceInfo : DeviceInfo
        {
            public override Size PixelScreenSize => new Size(1080, 2340);

            public override Size ScaledScreenSize => new Size(360, 780);

            public override double ScalingFactor => 3;
        }

        /// <summary>The system styles a page can look up; the headless phone has none of its own.</summary>
        private sealed class SystemResourcesProvider : ISystemResourcesProvider
        {
            public IResourceDictionary GetSystemResources() => new ResourceDictionary();
        }
    }
}
