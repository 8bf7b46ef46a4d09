/*
 * Builds the page from its markup, then adds the view from NavigationMenuItem.GetView() to
 * Main_Layout.
 */
using Xamarin.Essentials;
using Briralix.DriverMobile.Common;
using Briralix.DriverMobile.Services;
using Briralix.DriverMobile.ViewModels;
using Briralix.DriverMobile.Views.CustomPages;

namespace Briralix.DriverMobile.Views
{
    public partial class PostATruckPage : CustomContentPage
    {
        public PostATruckPage()
        {
            InitializeComponent();
            // Runs after InitializeComponent, which creates Main_Layout; the menu view is added
            // after any children declared in markup.
            Main_Layout.Children.Add(NavigationMenuItem.GetView());
        }
    }
}
