namespace Briralix.DriverMobile.ViewModels
{
    /// <summary>
    /// The load board's search results.
    /// </summary>
    public partial class LoadSearchResultsPageViewModel : BindableBase
    {
        /// <summary>
        /// Set when the load board opens anew (sign-in, sign-up, guest), so it starts from its default search.
        /// </summary>
        public static bool IsFirst { get; set; }
    }
}
