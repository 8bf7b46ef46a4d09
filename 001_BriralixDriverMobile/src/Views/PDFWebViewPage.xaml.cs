using Briralix.DriverMobile.Views.CustomPages;

namespace Briralix.DriverMobile.Views
{
    /// <summary>
    /// A load's rate confirmation PDF, with share and download.
    /// </summary>
    public partial class PDFWebViewPage : CustomContentPage
    {
        public PDFWebViewPage()
        {
            InitializeComponent();
        }
    }
}
