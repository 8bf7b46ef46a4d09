using Briralix.DriverMobile.Views.CustomPages;

namespace Briralix.DriverMobile.Views
{
    /// <summary>
    /// The facilities' wait times of a city (FloatingMenuButton's facilities entry opens it).
    /// </summary>
    public partial class FacilitiesListPage : CustomContentPage
    {
        public FacilitiesListPage()
        {
            InitializeComponent();
        }
    }
}
