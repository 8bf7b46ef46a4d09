using Xamarin.Forms;

namespace Briralix.DriverMobile.Views.ControlTemplates
{
    /// <summary>
    /// A frame drawn in the inverse colours of the page: dark, holding a light icon.
    /// </summary>
    public class InvertedFrame : Frame
    {
        public InvertedFrame()
        {
            BackgroundColor = Color.FromHex("#333333");
            Padding = new Thickness(0);
        }
    }
}
