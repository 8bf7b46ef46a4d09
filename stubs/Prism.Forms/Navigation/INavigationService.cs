// Stand-in for Prism's INavigationService (Prism.Navigation): navigation by page name or URI,
// and back, with parameters. A name may be a path of segments ("NavigationPage/HomePage"), each
// with its own query ("LoadPage?loadId=7"); a leading '/' replaces the app's main page.
using System;
using System.Threading.Tasks;

namespace Prism.Navigation
{
    public interface INavigationService
    {
        Task<INavigationResult> GoBackAsync();

        Task<INavigationResult> GoBackAsync(INavigationParameters parameters);

        Task<INavigationResult> NavigateAsync(Uri uri);

        Task<INavigationResult> NavigateAsync(Uri uri, INavigationParameters parameters);

        Task<INavigationResult> NavigateAsync(string name);

        Task<INavigationResult> NavigateAsync(string name, INavigationParameters parameters);

        /// <summary>useModalNavigation true pushes modally; null or false pushes on the navigation stack when there is one.</summary>
        Task<INavigationResult> NavigateAsync(string name, INavigationParameters parameters = null, bool? useModalNavigation = null, bool animated = true);
    }
}
