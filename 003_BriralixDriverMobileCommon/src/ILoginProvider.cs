/*
 * Login contract that takes credentials and a Prism navigation service; the tab index defaults to
 * zero and reLogin to false.
 */
using System.Threading.Tasks;
using Prism.Navigation;

namespace Briralix.DriverMobile.Common
{
    public interface ILoginProvider
    {
        Task<LoginResponse> Login(string userName, string password, INavigationService navigationService, int languageSelectedTabIndex = 0, bool reLogin = false);
    }
}
