/*
 * Parameterless constructor for the load search results page, building its XAML-defined controls.
 */
using Xamarin.Forms.Xaml;
using Briralix.DriverMobile.Views.CustomPages;

namespace Briralix.DriverMobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoadSearchResultsPage : CustomContentPage
    {
        public LoadSearchResultsPage()
        {
            // Builds the controls from this page's XAML, which is compiled at build time.
            InitializeComponent();
        }
    }
}
