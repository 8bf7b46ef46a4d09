/*
 * Code-behind for the fuel station filter popup page; its constructor only loads the XAML layout.
 */
using Prism.Services.Dialogs;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Briralix.DriverMobile.ViewModels;

namespace Briralix.DriverMobile.Views
{
    public partial class FuelStationsFilterPage : PopupPage
    {
        public FuelStationsFilterPage()
        {
            InitializeComponent();
        }
    }
}
