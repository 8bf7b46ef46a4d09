// Stand-in for Mono.Android's Android.App.Activity: the lifecycle calls the phone stand-in makes
// as Android would at launch, and the permission calls, answered as a device that grants them.
using System.Linq;
using Android.Content;
using Android.Content.PM;
using Android.OS;

namespace Android.App
{
    public class Activity
    {
        public Intent Intent { get; set; } = new Intent();

        protected virtual void OnCreate(Bundle savedInstanceState) { }

        protected virtual void OnResume() { }

        protected virtual void OnNewIntent(Intent intent) { }

        /// <summary>The phone's permissions are granted.</summary>
        public Permission CheckSelfPermission(string permission) => Permission.Granted;

        public void RequestPermissions(string[] permissions, int requestCode)
        {
            OnRequestPermissionsResult(requestCode, permissions, permissions.Select(p => CheckSelfPermission(p)).ToArray());
        }

        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults) { }

        /// <summary>What Android does when the app is launched.</summary>
        public void Launch(Bundle savedInstanceState = null)
        {
            OnCreate(savedInstanceState);
            OnResume();
        }

        /// <summary>What Android does when the running app is handed a new intent.</summary>
        public void DeliverNewIntent(Intent intent) => OnNewIntent(intent);
    }
}
