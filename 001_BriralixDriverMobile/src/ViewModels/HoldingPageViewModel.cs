using Prism.Navigation;

namespace Briralix.DriverMobile.ViewModels
{
    /// <summary>
    /// The holding page's map. No page navigates to it yet, so it is given nothing to show.
    /// </summary>
    public class HoldingPageViewModel : BindableBase
    {
        public HoldingPageViewModel(INavigationService navigationService) : base(navigationService)
        {
        }
    }
}
