namespace Briralix.DriverMobile.Utilities
{
    /// <summary>
    /// Navigation parameter keys shared between pages.
    /// </summary>
    public static class PageParameters
    {
        /// <summary>Set when a page is left by its back button; the value names the tab to reopen.</summary>
        public const string TO_BACK_BUTTON = "TO_BACK_BUTTON";
    }
}
