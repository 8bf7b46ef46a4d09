/*
 * Code-behind for a page derived from CustomPopupPage, whose XAML is compiled at build time and
 * loaded in its constructor.
 */
using Prism.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Briralix.DriverMobile.Common.Models;
using Briralix.DriverMobile.ViewModels;
using Briralix.DriverMobile.Views.CustomPages;

namespace Briralix.DriverMobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ActionSheetPage : CustomPopupPage
    {
        public ActionSheetPage()
        {
            // Builds the controls declared in the XAML; without this call the page shows none of
            // them.
            InitializeComponent();
        }
    }
}
