using Prism.Navigation;

namespace Briralix.DriverMobile.ViewModels
{
    /// <summary>
    /// The language pop-up: the same languages and choice as the language page, closing with the
    /// pick.
    /// </summary>
    public class LanguagePopupPageViewModel : LanguageSelectionPageViewModel
    {
        public LanguagePopupPageViewModel(INavigationService navigationService) : base(navigationService)
        {
        }
    }
}
