using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Briralix.DriverMobile.Views
{
    /// <summary>
    /// The invitation to drive for the brokerage that a guest opens from a load's details
    /// (LoadDetailsPage pushes it as a modal page); closing it returns to the details.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DriveForUsPage : ContentPage
    {
        public DriveForUsPage()
        {
            InitializeComponent();
        }

        private async void OnCloseClicked(object sender, EventArgs e)
        {
            await Navigation.PopModalAsync();
        }
    }
}
