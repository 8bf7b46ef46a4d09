namespace Briralix.DriverMobile.ViewModels
{
    /// <summary>
    /// Pages opened by their name (nameof) rather than by a string.
    /// </summary>
    public enum PageName
    {
        SubmitPaperworkAlertPage
    }
}
