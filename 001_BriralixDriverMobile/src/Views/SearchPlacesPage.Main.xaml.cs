namespace Briralix.DriverMobile.Views
{
    /// <summary>
    /// The constructor no piece of the page holds.
    /// </summary>
    public partial class SearchPlacesPage
    {
        public SearchPlacesPage()
        {
            InitializeComponent();
        }
    }
}
