/*
 * Page code-behind that picks phone or tablet images and layout sizes once at construction, keeps
 * the hardware back button from leaving the page, and asks its view model to recolor the plate
 * entry border when that entry gains focus.
 */
using Xamarin.Forms;
using Briralix.DriverMobile.ViewModels;
using Briralix.DriverMobile.Views.CustomPages;

namespace Briralix.DriverMobile.Views
{
    public partial class LoadSearchByPlateNumberPage : CustomContentPage
    {
        public LoadSearchByPlateNumberPage()
        {
            InitializeComponent();

            // Must run after InitializeComponent, because the named XAML elements are only
            // assigned there.
            UpdateDeviceSpecificProperties();
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the back press as handled, so the page stays open.
            return true;
        }

        private void UpdateDeviceSpecificProperties()
        {
            // Any idiom other than Phone, such as tablet or desktop, takes the else branch.
            if (Device.Idiom == TargetIdiom.Phone)
            {
                background_TruckPlateEntryPage.Source = "login_bg_eu";
                logoLayout.Margin = new Thickness(20, 30, 20, 30);
            }
            else
            {
                background_TruckPlateEntryPage.Source = "background_TruckPlateEntryPage_tablet";
                logoLayout.Margin = new Thickness(10, 125, 10, 30);

                loginLayout.Padding = new Thickness(0, 25, 0, 10);
                loginLayout.Spacing = 20;
                loginLayout.WidthRequest = 390;
                loginLayout.VerticalOptions = LayoutOptions.End;
                loginLayout.Orientation = StackOrientation.Vertical;
                loginLayout.HorizontalOptions = LayoutOptions.CenterAndExpand;
            }
        }

        /// <summary>
        /// Passes the color as a hex string and expects the page's BindingContext to already be a
        /// LoadSearchByPlateNumberPageViewModel.
        /// </summary>
        private void TruckPlateEntry_Focused(object sender, FocusEventArgs e)
        {
            (BindingContext as LoadSearchByPlateNumberPageViewModel).ChangeBorderColorForLicensePlateEntry("#0091ea");
        }
    }
}
