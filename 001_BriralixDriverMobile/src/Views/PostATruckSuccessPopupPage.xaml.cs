/*
 * Code-behind for a popup page whose content is defined entirely in compiled XAML.
 */
using System.CodeDom.Compiler;
using Xamarin.Forms.Xaml;
using Briralix.DriverMobile.Views.CustomPages;

namespace Briralix.DriverMobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PostATruckSuccessPopupPage : CustomPopupPage
    {
        public PostATruckSuccessPopupPage()
        {
            // Builds the controls declared in the XAML; it must run before any named element is
            // used.
            InitializeComponent();
        }
    }
}
