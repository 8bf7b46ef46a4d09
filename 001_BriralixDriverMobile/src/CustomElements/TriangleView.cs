using Xamarin.Forms;

namespace Briralix.DriverMobile.CustomElements
{
    /// <summary>
    /// The small triangle under a map card that points at its pin.
    /// </summary>
    public class TriangleView : BoxView
    {
    }
}
