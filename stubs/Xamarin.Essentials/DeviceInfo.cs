// Stand-in for Xamarin.Essentials (device APIs): DeviceInfo, describing the phone stand-in
// (a console program) and the system it runs on.
using System;

namespace Xamarin.Essentials
{
    public static class DeviceInfo
    {
        public static string Model => "Phone stand-in";

        public static string VersionString => Environment.OSVersion.Version.ToString();
    }
}
