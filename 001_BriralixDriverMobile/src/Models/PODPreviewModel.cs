/*
 * Holds a preview entry that pairs an order ID with a SkiaSharp bitmap and a Xamarin.Forms image
 * source for display.
 */
using SkiaSharp;
using Xamarin.Forms;

namespace Briralix.DriverMobile.Models
{
    public class PODPreviewModel
    {
        public string OrderID { get; set; }
        public SKBitmap BitmapImageSource { get; set; }
        public ImageSource imageSource { get; set; } 

        public PODPreviewModel(string _orderID, SKBitmap _bitmapImageSource, ImageSource _imageSource, string path =null)
        {
            OrderID = _orderID;
            BitmapImageSource = _bitmapImageSource;
            imageSource = _imageSource;
            // A non-null path takes precedence over the passed source and is implicitly converted
            // from string to ImageSource.
            imageSource = path == null ? _imageSource : path;
        }
    }
}
