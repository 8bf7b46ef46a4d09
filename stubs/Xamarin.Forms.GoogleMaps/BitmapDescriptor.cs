// Stand-in for Xamarin.Forms.GoogleMaps' BitmapDescriptor and its factory: a pin icon, taken
// from a bundled image file or drawn from a view.
namespace Xamarin.Forms.GoogleMaps
{
    public sealed class BitmapDescriptor
    {
        internal BitmapDescriptor(string bundleName, View view)
        {
            BundleName = bundleName;
            View = view;
        }

        /// <summary>The bundled image file, or null when the icon is a view.</summary>
        public string BundleName { get; }

        /// <summary>The view drawn as the icon, or null when the icon is a bundled file.</summary>
        public View View { get; }
    }

    public static class BitmapDescriptorFactory
    {
        public static BitmapDescriptor FromBundle(string bundleName)
        {
            return new BitmapDescriptor(bundleName, null);
        }

        public static BitmapDescriptor FromView(View view)
        {
            return new BitmapDescriptor(null, view);
        }
    }
}
