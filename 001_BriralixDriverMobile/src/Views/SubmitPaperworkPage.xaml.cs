using Briralix.DriverMobile.ViewModels;
using Briralix.DriverMobile.Views.CustomPages;

namespace Briralix.DriverMobile.Views
{
    /// <summary>
    /// Paperwork by e-mail: photos taken with the camera, sent to the carrier rep.
    /// </summary>
    public partial class SubmitPaperworkPage : CustomContentPage
    {
        public SubmitPaperworkPage()
        {
            InitializeComponent();
        }

        /// <summary>Its view model leaves the page once the e-mail step is done (iOS).</summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            (BindingContext as SubmitPaperworkPageViewModel)?.OnAppearing();
        }
    }
}
