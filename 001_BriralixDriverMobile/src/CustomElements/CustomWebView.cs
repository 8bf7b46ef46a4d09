using Xamarin.Forms;

namespace Briralix.DriverMobile.CustomElements
{
    /// <summary>
    /// Adds nothing to WebView: it holds its Source (an HTML text or an address) and raises
    /// Navigating as a WebView does; the separate type marks the app's in-page documents.
    /// </summary>
    public class CustomWebView : WebView
    {
    }
}
