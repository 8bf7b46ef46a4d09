using Briralix.DriverMobile.Views.CustomPages;

namespace Briralix.DriverMobile.Views
{
    /// <summary>
    /// The cropped pages of one order's paperwork, to add another page, upload them or send them
    /// for an eSignature.
    /// </summary>
    public partial class PODPreviewPage : CustomContentPage
    {
        public PODPreviewPage()
        {
            InitializeComponent();
        }
    }
}
