// Stand-in for Xamarin.Essentials (device APIs): AppInfo, the installed app as the phone stand-in
// knows it.
namespace Xamarin.Essentials
{
    public static class AppInfo
    {
        public static string PackageName => "Briralix.DriverMobile";

        public static string VersionString => "1.0";
    }
}
