// Stand-in for Xamarin.Essentials (device APIs): DeviceInfo, describing the phone stand-in
// (a console program standing for an Android phone) and the system it runs on.
using System;

namespace Xamarin.Essentials
{
    public static class DeviceInfo
    {
        public static string Model => "Phone stand-in";

        public static string VersionString => Environment.OSVersion.Version.ToString();

        public static Version Version => Environment.OSVersion.Version;

        public static DevicePlatform Platform => DevicePlatform.Android;

        public static DeviceIdiom Idiom => DeviceIdiom.Phone;
    }

    /// <summary>A platform: one instance each, so == compares them.</summary>
    public sealed class DevicePlatform
    {
        private readonly string _name;

        private DevicePlatform(string name) => _name = name;

        public static DevicePlatform Android { get; } = new DevicePlatform("Android");

        public static DevicePlatform iOS { get; } = new DevicePlatform("iOS");

        public override string ToString() => _name;
    }

    /// <summary>A kind of device: one instance each, so == compares them.</summary>
    public sealed class DeviceIdiom
    {
        private readonly string _name;

        private DeviceIdiom(string name) => _name = name;

        public static DeviceIdiom Phone { get; } = new DeviceIdiom("Phone");

        public static DeviceIdiom Tablet { get; } = new DeviceIdiom("Tablet");

        public override string ToString() => _name;
    }
}
