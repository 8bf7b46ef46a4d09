using System.Threading.Tasks;
using Prism.Navigation;

namespace Briralix.DriverMobile
{
    /// <summary>
    /// Navigation the view models share.
    /// </summary>
    public static class NavigationServiceExtensions
    {
        /// <summary>
        /// Leaves a page whose data failed to load for the bridge page (not registered yet, so
        /// the navigation does not happen).
        /// </summary>
        public static Task NavigateToBridgePage(this INavigationService navigationService)
        {
            return navigationService.NavigateAsync("BridgePage");
        }
    }
}
