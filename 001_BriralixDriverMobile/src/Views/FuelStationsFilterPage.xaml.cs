/*
 * Code-behind for a page that holds no logic beyond loading its XAML markup.
 */
using Xamarin.Forms;
using Briralix.DriverMobile.Views.CustomPages;

namespace Briralix.DriverMobile.Views
{
    public partial class FuelStationsFilterPage : CustomContentPage
    {
        #region Constructors

        public FuelStationsFilterPage()
        {
            // Builds the XAML-declared controls, which cannot be used before this runs.
            InitializeComponent();
        }

        #endregion
    }
}
