/*
 * Code-behind for a resource dictionary whose XAML is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Briralix.DriverMobile.Views.ControlTemplates.Styles
{
    [XamlCompilationAttribute(XamlCompilationOptions.Compile)]
    public partial class GuidanceView : ResourceDictionary
    {
        public GuidanceView()
        {
            // Fills this dictionary with the resources declared in the paired XAML.
            InitializeComponent();
        }
    }
}
