using Briralix.DriverMobile.ViewModels;
using Briralix.DriverMobile.Views.CustomPages;

namespace Briralix.DriverMobile.Views
{
    /// <summary>
    /// Paperwork in North America: in the app (a photo of the POD) or with the Transflo app.
    /// </summary>
    public partial class SubmitPaperworkPageForNA : CustomContentPage
    {
        public SubmitPaperworkPageForNA()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            (BindingContext as SubmitPaperworkPageForNAViewModel)?.OnAppearing();
        }
    }
}
