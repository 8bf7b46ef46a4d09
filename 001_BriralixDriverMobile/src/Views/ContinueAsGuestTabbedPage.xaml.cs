/*
 * Sets up a guest tabbed page with search and places tabs, drops the search tab when it starts
 * hidden, and records the current tab's title in a shared static.
 */
using System;
using Prism.Mvvm;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Briralix.DriverMobile.Services.Contracts;
using Briralix.DriverMobile.Views.CustomPages;
namespace Briralix.DriverMobile.Views
{
    public partial class ContinueAsGuestTabbedPage : CustomTabbedPage
    {
        /// <summary>
        /// Static, so every instance shares it and it keeps the last selected title after the page
        /// is gone.
        /// </summary>
        public static string CurrentTab { get; set; }

        public ContinueAsGuestTabbedPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);

            loadsPage.IconImageSource = "search";
            placesPage.IconImageSource = "places_search";
            loadsPage.AutomationId = "SearchMovesTab";
            placesPage.AutomationId = "SearchPlacesTab";

            // Checked after InitializeComponent, so the visibility set in the XAML markup decides
            // whether the tab stays.
            if (loadsPage.IsVisible == false)
            {
                Children.Remove(loadsPage);
            }
        }

        protected override void OnCurrentPageChanged()
        {
            try
            {
                base.OnCurrentPageChanged();
                CurrentTab = CurrentPage.Title;
            }
            catch (Exception ex)
            {
                // Any exception, such as a null CurrentPage, is logged with its stack trace
                // instead of propagating, and CurrentTab keeps its old value.
                DependencyService.Get<IBrokerageService>().SendLogs($"DXPO: ContinueAsGuestTabbedPage: OnCurrentPageChanged : {ex.Message}: {ex.StackTrace}");
            }
        }
    }
}
