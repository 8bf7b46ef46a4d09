// Stand-in for FFImageLoading.Forms (FFImageLoading.Forms.Platform, Android): CachedImageRenderer's
// start-up calls made by the Android start. On a device they register the native image renderer;
// the stand-in platform has no native views, so CachedImage stays a plain Xamarin.Forms Image and
// there is nothing to register.
namespace FFImageLoading.Forms.Platform
{
    public static class CachedImageRenderer
    {
        public static void Init(bool? enableFastRenderer)
        {
        }

        public static void InitImageViewHandler()
        {
        }
    }
}
