/*
 * Code-behind for the reloads list page. Each time it appears it broadcasts a
 * user-location-changed message with itself as sender, with no condition.
 */
using Briralix.DriverMobile.Common;
using Briralix.DriverMobile.ViewModels;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Briralix.DriverMobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ReloadsListPage : ContentPage
    {
        public ReloadsListPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            MessagingCenter.Instance.Send<object>(this, AppConstant.UserChangedLocationMsg);
        }

    }
}
