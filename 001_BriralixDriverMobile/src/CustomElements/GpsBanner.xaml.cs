/*
 * Code-behind for a reusable content view whose layout comes from XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Briralix.DriverMobile.CustomElements
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GpsBanner : ContentView
    {
        public GpsBanner()
        {
            // Builds the view's children from its XAML before anything else uses them.
            InitializeComponent();
        }
    }
}
