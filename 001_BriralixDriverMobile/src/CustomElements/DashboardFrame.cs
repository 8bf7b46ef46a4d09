using Xamarin.Forms;

namespace Briralix.DriverMobile.CustomElements
{
    /// <summary>
    /// Adds nothing to Frame; the separate type marks the load and offer cards of the dashboard
    /// lists.
    /// </summary>
    public class DashboardFrame : Frame
    {
    }
}
