namespace Briralix.DriverMobile.Utilities
{
    /// <summary>
    /// Names of the pages the code navigates to by constant.
    /// </summary>
    public static class PageNames
    {
        public const string CounterOfferAcceptRejectConfirmationPage = "CounterOfferAcceptRejectConfirmationPage";
    }
}
