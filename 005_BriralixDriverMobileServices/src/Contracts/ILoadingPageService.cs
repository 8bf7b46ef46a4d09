/*
 * Declares a loading overlay that is set up, optionally with the caller's ContentPage, and then
 * shown and hidden.
 */
using Xamarin.Forms;

namespace Briralix.DriverMobile.Services.Contracts
{
    public interface ILoadingPageService
    {
        void InitLoadingPage(ContentPage loadingIndicatorPage = null);

        void ShowLoadingPage();

        void HideLoadingPage();
    }
}
