/*
 * A popup page whose content comes entirely from its compiled XAML markup.
 */
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Briralix.DriverMobile.Views
{    
    [XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class RateConErrorPopup : CustomPages.CustomPopupPage
    {
        public RateConErrorPopup()
        {
            // Builds the XAML-defined controls; without this call the popup has no content.
            InitializeComponent();
        }
       
    }

}
