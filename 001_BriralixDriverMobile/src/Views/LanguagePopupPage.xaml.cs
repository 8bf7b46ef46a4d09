/*
 * Popup page whose constructor only builds its XAML-defined layout; the assembly attribute below
 * makes XAML in this whole assembly compile at build time.
 */
using Prism.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Briralix.DriverMobile.Common;
using Briralix.DriverMobile.Services;
using Briralix.DriverMobile.Views.CustomPages;
[assembly: XamlCompilation(XamlCompilationOptions.Compile)]
namespace Briralix.DriverMobile.Views
{
    public partial class LanguagePopupPage : CustomPopupPage
    {
        public LanguagePopupPage()
        {
            // Builds the visual tree from XAML, so named elements exist only after this call.
            InitializeComponent();
        }
    }
}
