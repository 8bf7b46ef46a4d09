using Xamarin.Forms;

namespace Briralix.DriverMobile.CustomElements
{
    /// <summary>
    /// Adds nothing to Frame; the separate type marks the shadowed info bubble shown over a map
    /// pin.
    /// </summary>
    public class ShadowFrame : Frame
    {
    }
}
