using System;
using Briralix.DriverMobile.Droid;
using Briralix.DriverMobile.Services.Contracts;
using Xamarin.Forms;

[assembly: Dependency(typeof(LoadingPageService))]
namespace Briralix.DriverMobile.Droid
{
    /// <summary>
    /// The busy indicator shown over the page while the app waits on the server.
    /// </summary>
    public class LoadingPageService : ILoadingPageService
    {
        public static bool IsShowing { get; private set; }

        public void InitLoadingPage(ContentPage loadingIndicatorPage = null) { }

        public void ShowLoadingPage() => IsShowing = true;

        public void HideLoadingPage() => IsShowing = false;
    }
}
