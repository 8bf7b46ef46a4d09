/*
 * Code-behind for a XAML page built on CustomContentPage; its constructor only loads the layout
 * defined in markup.
 */
namespace Briralix.DriverMobile.Views
{
    using System.CodeDom.Compiler;
    using Prism.Navigation;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    using Briralix.DriverMobile.Services.Dto;
    using Briralix.DriverMobile.Views.CustomPages;

    public partial class NotificationSettingsPage : CustomContentPage
    {
        public NotificationSettingsPage()
        {
            // Builds the page's visual tree from its XAML, so named elements exist only after this
            // call.
            InitializeComponent();
        }
    }
}
