// Stand-in for Xamarin.Forms.Platform.Android's FormsAppCompatActivity: the activity that hosts
// the Xamarin.Forms application. LoadApplication makes the app current and shows its main page
// on the headless screen.
using Android.App;
using Android.OS;

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : Activity
    {
        public static int TabLayoutResource { get; set; }

        public static int ToolbarResource { get; set; }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        protected void LoadApplication(Application application)
        {
            Application.Current = application;
            Dialogs.Clear();
            Screen.Show(application);
        }
    }
}
