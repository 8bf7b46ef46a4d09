// Stand-in for SkiaSharp.Views.Forms' SKBitmapImageSource: an image source holding a SkiaSharp
// bitmap in memory (PhotoCroppingPageViewModel casts a cropped SKBitmap to one).
using SkiaSharp;
using Xamarin.Forms;

namespace SkiaSharp.Views.Forms
{
    public sealed class SKBitmapImageSource : ImageSource
    {
        public SKBitmap Bitmap { get; set; }

        public override bool IsEmpty => Bitmap == null;

        public static implicit operator SKBitmapImageSource(SKBitmap bitmap)
        {
            return new SKBitmapImageSource { Bitmap = bitmap };
        }
    }
}
