/*
 * Popup page code-behind whose constructor only builds the layout declared in its XAML markup.
 */
namespace Briralix.DriverMobile.Views
{
    public partial class EBolSuccessAndErrorPopUpPage : Briralix.DriverMobile.Views.CustomPages.CustomPopupPage
    {
        public EBolSuccessAndErrorPopUpPage() {
            InitializeComponent();
        }
    }
}
