namespace Briralix.DriverMobile.ViewModels
{
    /// <summary>
    /// The guest's home: the load board and the places search, one tab each.
    /// </summary>
    public class ContinueAsGuestTabbedPageViewModel : BindableBase
    {
        public string LoadsText => Translate("Loads_Text");
        public string PlacesText => Translate("Places_Text");
    }
}
