/*
 * Guidance popup page that hides the navigation bar and keeps the hardware back button from
 * closing it.
 */
using Prism.Mvvm;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Briralix.DriverMobile.Views
{
    public partial class LoadSearchGuidancePage : CustomPages.CustomPopupPage
    {
        public LoadSearchGuidancePage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
        }

        /// <summary>
        /// Returning true reports the back press as handled, so the page stays open.
        /// </summary>
        protected override bool OnBackButtonPressed() => true;
    }
}
