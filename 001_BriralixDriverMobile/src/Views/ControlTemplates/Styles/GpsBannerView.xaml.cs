/*
 * Code-behind for a XAML resource dictionary whose markup is compiled ahead of time and loaded
 * when constructed.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Briralix.DriverMobile.Views.ControlTemplates.Styles
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GpsBannerView : ResourceDictionary
    {
        public GpsBannerView()
        {
            // Fills the dictionary from its XAML; without this call the dictionary would stay
            // empty.
            InitializeComponent();
        }
    }
}
