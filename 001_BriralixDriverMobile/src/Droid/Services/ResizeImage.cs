using System;
using Briralix.DriverMobile.Droid;
using Briralix.DriverMobile.Services.Contracts;
using SkiaSharp;
using Xamarin.Forms;

[assembly: Dependency(typeof(ResizeImage))]
namespace Briralix.DriverMobile.Droid
{
    /// <summary>
    /// Shrinks a photo so its longer side is at most MaxSide pixels, as a JPEG; a smaller photo or
    /// data that is no image comes back as it is.
    /// </summary>
    public class ResizeImage : IResizeImage
    {
        public const int MaxSide = 1024;

        byte[] IResizeImage.ResizeImage(byte[] imageData)
        {
            using (var original = SKBitmap.Decode(imageData))
            {
                if (original == null || Math.Max(original.Width, original.Height) <= MaxSide)
                {
                    return imageData;
                }
                var scale = (float)MaxSide / Math.Max(original.Width, original.Height);
                var info = new SKImageInfo(Math.Max(1, (int)(original.Width * scale)), Math.Max(1, (int)(original.Height * scale)));
                using (var resized = original.Resize(info, SKFilterQuality.Medium))
                using (var image = SKImage.FromBitmap(resized))
                {
                    return image.Encode(SKEncodedImageFormat.Jpeg, 90).ToArray();
                }
            }
        }
    }
}
