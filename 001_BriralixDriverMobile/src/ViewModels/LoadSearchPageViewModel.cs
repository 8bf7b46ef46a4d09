namespace Briralix.DriverMobile.ViewModels
{
    /// <summary>
    /// The load search form.
    /// </summary>
    public class LoadSearchPageViewModel
    {
        /// <summary>
        /// Whether the results were opened from the search form rather than the home tabs.
        /// </summary>
        public static bool comingFromLoadSearchPage { get; set; }
    }
}
