// Stand-in for Xamarin.Essentials (Android): Platform.Init, called by the Android start with the
// activity. On a device it keeps the activity for the device APIs; here they read the phone
// stand-in's files, so there is nothing to keep. The activity and bundle are taken as object: this
// assembly does not see the Android stand-in.
namespace Xamarin.Essentials
{
    public static class Platform
    {
        public static void Init(object activity, object bundle)
        {
        }
    }
}
