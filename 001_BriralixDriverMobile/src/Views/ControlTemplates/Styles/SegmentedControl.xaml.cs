/*
 * Code-behind for a resource dictionary whose entries are declared in its XAML markup.
 */
using Xamarin.Forms.Xaml;

namespace Briralix.DriverMobile.Views.ControlTemplates.Styles {
    public partial class SegmentedControl : Xamarin.Forms.ResourceDictionary {
        public SegmentedControl() {
            // Loads the XAML-declared entries; without this call the dictionary stays empty.
            InitializeComponent();
        }
    }
}
