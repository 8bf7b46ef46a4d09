namespace Briralix.DriverMobile.Views
{
    public partial class RecommendedLoadsPage
    {
        /// <summary>
        /// A new list of recommended loads ("itemRefreshed") is shown from its first load.
        /// </summary>
        private void OnItemRefreshed()
        {
            ScrollToTop();
        }
    }
}
