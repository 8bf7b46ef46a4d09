// Stand-in for Xamarin.Essentials (device APIs): Connectivity, from the "online" flag of
// device.json (see DeviceState), which the phone stand-in sets with `network on|off`.
namespace Xamarin.Essentials
{
    public enum NetworkAccess
    {
        None,
        Internet
    }

    public static class Connectivity
    {
        public static NetworkAccess NetworkAccess => DeviceState.IsOnline() ? NetworkAccess.Internet : NetworkAccess.None;
    }
}
