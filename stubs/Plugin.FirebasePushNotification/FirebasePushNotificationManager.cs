// Stand-in for Plugin.FirebasePushNotification (Android): FirebasePushNotificationManager.ProcessIntent,
// called by the Android start with each intent the activity receives. On a device it hands the
// notification an intent carries to the plugin's "notification opened" handlers; the app attaches
// no such handler and the stand-in phone has no push service, so there is nothing to hand on.
// The activity and intent are taken as object: this assembly does not see the Android stand-in.
namespace Plugin.FirebasePushNotification
{
    public static class FirebasePushNotificationManager
    {
        public static void ProcessIntent(object activity, object intent)
        {
        }
    }
}
