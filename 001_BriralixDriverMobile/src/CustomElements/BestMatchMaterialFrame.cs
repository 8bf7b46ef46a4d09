using Xamarin.Forms;

namespace Briralix.DriverMobile.CustomElements
{
    /// <summary>
    /// Adds nothing to Frame; the separate type marks the best-match badge frame.
    /// </summary>
    public class BestMatchMaterialFrame : Frame
    {
    }
}
