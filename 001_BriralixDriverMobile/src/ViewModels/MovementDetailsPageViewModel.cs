using Prism.Navigation;

namespace Briralix.DriverMobile.ViewModels
{
    /// <summary>
    /// The movement details page's map. No page navigates to it yet, so it is given nothing to
    /// show.
    /// </summary>
    public class MovementDetailsPageViewModel : BindableBase
    {
        public MovementDetailsPageViewModel(INavigationService navigationService) : base(navigationService)
        {
        }
    }
}
