// Stand-in for Prism's PageNavigationService (Prism.Navigation): the INavigationService each page
// (and the application) gets. Pages are resolved through the container by the name they were
// registered for navigation under; each gets its view model (ViewModelLocator) unless its XAML
// already asked for one. A path is read segment by segment, each with its own query parameters
// plus the parameters given:
// - a leading '/' (absolute) makes the first page the application's main page, closing popups and
//   modal pages;
// - a page after an empty NavigationPage becomes its root ("NavigationPage/HomePage");
// - a PopupPage goes on the popup stack;
// - otherwise the page is pushed on the navigation stack of this service's page (or of the page
//   on top, for the application's service), or modally when there is none or useModalNavigation
//   is true.
// Each new page gets OnNavigatingTo before it is shown; then the page left gets OnNavigatedFrom
// and each new page OnNavigatedTo. Going back removes this service's page (popup, navigation stack
// page, or modal page) and hands the parameters to the page below's OnNavigatedTo. Failures come
// back as an unsuccessful INavigationResult carrying the exception.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Prism.Behaviors;
using Prism.Common;
using Prism.Ioc;
using Prism.Mvvm;
using Prism.Plugin.Popups;
using Xamarin.Forms;

namespace Prism.Navigation
{
    public class PageNavigationService : INavigationService
    {
        /// <summary>Pages this service is removing, so the system go-back handlers leave them to it.</summary>
        private static readonly HashSet<Page> PagesBeingRemoved = new HashSet<Page>();

        private readonly IContainerProvider _container;

        public PageNavigationService(IContainerProvider container)
        {
            _container = container;
        }

        /// <summary>The page this service belongs to; null for the application's, which works from the page on top.</summary>
        public Page Page { get; set; }

        public Task<INavigationResult> NavigateAsync(string name) => NavigateAsync(name, null, null, true);

        public Task<INavigationResult> NavigateAsync(string name, INavigationParameters parameters) => NavigateAsync(name, parameters, null, true);

        public Task<INavigationResult> NavigateAsync(Uri uri) => NavigateAsync(uri, null);

        /// <summary>An absolute URI ("app://host/MainPage") navigates absolutely, by its path and query.</summary>
        public Task<INavigationResult> NavigateAsync(Uri uri, INavigationParameters parameters) =>
            NavigateAsync(uri.IsAbsoluteUri ? uri.PathAndQuery : uri.OriginalString, parameters, null, true);

        public async Task<INavigationResult> NavigateAsync(string name, INavigationParameters parameters = null, bool? useModalNavigation = null, bool animated = true)
        {
            try
            {
                var segments = (name ?? string.Empty).Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
                if (segments.Length == 0)
                {
                    throw new ArgumentException($"No page to navigate to in '{name}'.", nameof(name));
                }
                var absolute = name.StartsWith("/", StringComparison.Ordinal) || Application.Current.MainPage == null;
                var left = PageUtilities.GetChain(Page ?? PageUtilities.GetTopRoot()).ToList();
                var shown = new List<KeyValuePair<Page, NavigationParameters>>();
                for (var i = 0; i < segments.Length; i++)
                {
                    var mark = segments[i].IndexOf('?');
                    var pageName = mark < 0 ? segments[i] : segments[i].Substring(0, mark);
                    var segmentParameters = CreateParameters(mark < 0 ? null : segments[i].Substring(mark + 1), parameters, NavigationMode.New);
                    var page = CreatePage(pageName);
                    PageUtilities.OnNavigatingTo(PageUtilities.GetChain(page), segmentParameters);
                    if (i == 0 && absolute)
                    {
                        await SetMainPageAsync(page);
                    }
                    else
                    {
                        await ShowAsync(i == 0 ? Page : shown[i - 1].Key, page, i == 0 ? useModalNavigation : null, animated);
                    }
                    shown.Add(new KeyValuePair<Page, NavigationParameters>(page, segmentParameters));
                }

                var created = new HashSet<Page>(shown.Select(s => s.Key));
                PageUtilities.OnNavigatedFrom(left.Where(p => !created.Contains(p)), shown[shown.Count - 1].Value);
                foreach (var entry in shown)
                {
                    PageUtilities.OnNavigatedTo(PageUtilities.GetChain(entry.Key, created), entry.Value);
                }
                return new NavigationResult { Success = true };
            }
            catch (Exception ex)
            {
                return new NavigationResult { Success = false, Exception = ex };
            }
        }

        public Task<INavigationResult> GoBackAsync() => GoBackAsync(null);

        public async Task<INavigationResult> GoBackAsync(INavigationParameters parameters)
        {
            try
            {
                var page = Page ?? PageUtilities.GetTopRoot();
                if (page == null)
                {
                    throw new InvalidOperationException("There is no page to go back from.");
                }
                if (!PopupPageNavigation.IsPopup(page))
                {
                    page = PageUtilities.GetChain(page).Last();
                }
                var backParameters = CreateParameters(null, parameters, NavigationMode.Back);

                Page removed;
                Page below;
                if (PopupPageNavigation.IsPopup(page))
                {
                    removed = page;
                    if (!await RemoveAsync(removed, () => PopupPageNavigation.PopAsync(removed, true)))
                    {
                        throw new InvalidOperationException("The popup to go back from is not on the popup stack.");
                    }
                    below = PageUtilities.GetTopRoot();
                }
                else if (page.Parent is NavigationPage navigationPage && navigationPage.Navigation.NavigationStack.Count > 1 && navigationPage.RootPage != page)
                {
                    removed = page;
                    await RemoveAsync(removed, async () =>
                    {
                        if (navigationPage.CurrentPage == removed)
                        {
                            await navigationPage.PopAsync(true);
                        }
                        else
                        {
                            navigationPage.Navigation.RemovePage(removed);
                        }
                        return true;
                    });
                    below = navigationPage.CurrentPage;
                }
                else
                {
                    removed = FindModal(page);
                    if (removed == null)
                    {
                        throw new InvalidOperationException("There is no page to go back to.");
                    }
                    var modals = Application.Current.MainPage.Navigation.ModalStack;
                    if (modals[modals.Count - 1] != removed)
                    {
                        throw new InvalidOperationException("The modal page to go back from is not the one on top.");
                    }
                    await RemoveAsync(removed, async () =>
                    {
                        await Application.Current.MainPage.Navigation.PopModalAsync(true);
                        return true;
                    });
                    below = PageUtilities.GetTopRoot();
                }

                PageUtilities.OnNavigatedFrom(PageUtilities.GetChain(removed), backParameters);
                PageUtilities.OnNavigatedTo(PageUtilities.GetChain(below), backParameters);
                return new NavigationResult { Success = true };
            }
            catch (Exception ex)
            {
                return new NavigationResult { Success = false, Exception = ex };
            }
        }

        /// <summary>A page removed without this service (the device's back button): its view model and the one below are told, as by GoBackAsync.</summary>
        internal static void OnSystemGoBack(Page removed, Page below)
        {
            if (removed == null || PagesBeingRemoved.Contains(removed))
            {
                return;
            }
            var parameters = CreateParameters(null, null, NavigationMode.Back);
            PageUtilities.OnNavigatedFrom(PageUtilities.GetChain(removed), parameters);
            PageUtilities.OnNavigatedTo(PageUtilities.GetChain(below), parameters);
        }

        private Page CreatePage(string name)
        {
            var page = (Page)_container.Resolve(typeof(object), name);
            if (ViewModelLocator.GetAutowireViewModel(page) == null)
            {
                ViewModelLocator.SetAutowireViewModel(page, true);
            }
            foreach (var descendant in PageUtilities.GetDescendants(page).ToList())
            {
                if (descendant is NavigationPage navigationPage && !navigationPage.Behaviors.OfType<NavigationPageSystemGoBackBehavior>().Any())
                {
                    navigationPage.Behaviors.Add(new NavigationPageSystemGoBackBehavior());
                }
                if (descendant is TabbedPage tabbedPage && !tabbedPage.Behaviors.OfType<TabbedPageActiveAwareBehavior>().Any())
                {
                    tabbedPage.Behaviors.Add(new TabbedPageActiveAwareBehavior());
                }
            }
            return page;
        }

        private static async Task SetMainPageAsync(Page page)
        {
            await PopupPageNavigation.PopAllAsync();
            var main = Application.Current.MainPage;
            while (main != null && main.Navigation.ModalStack.Count > 0)
            {
                var modal = main.Navigation.ModalStack[main.Navigation.ModalStack.Count - 1];
                await RemoveAsync(modal, async () =>
                {
                    await main.Navigation.PopModalAsync(false);
                    return true;
                });
            }
            Application.Current.MainPage = page;
        }

        /// <summary>Shows page after anchor: as its root, on the popup stack, on its navigation stack, or modally.</summary>
        private static async Task ShowAsync(Page anchor, Page page, bool? useModalNavigation, bool animated)
        {
            if (PopupPageNavigation.IsPopup(page))
            {
                await PopupPageNavigation.PushAsync(page, animated);
                return;
            }
            if (anchor == null || PopupPageNavigation.IsPopup(anchor))
            {
                anchor = PageUtilities.GetChain(PageUtilities.GetTopNonPopupRoot()).Last();
            }
            if (anchor is NavigationPage empty && empty.Navigation.NavigationStack.Count == 0)
            {
                await empty.PushAsync(page, animated);
                return;
            }
            if (useModalNavigation != true)
            {
                var navigationPage = anchor as NavigationPage ?? anchor.Parent as NavigationPage;
                if (navigationPage != null)
                {
                    await navigationPage.PushAsync(page, animated);
                    return;
                }
            }
            await Application.Current.MainPage.Navigation.PushModalAsync(page, animated);
        }

        /// <summary>The page, or the page holding it, that is on the modal stack; null when it is not modal.</summary>
        private static Page FindModal(Page page)
        {
            var modals = Application.Current.MainPage.Navigation.ModalStack;
            for (Element element = page; element != null; element = element.Parent)
            {
                if (element is Page candidate && modals.Contains(candidate))
                {
                    return candidate;
                }
            }
            return null;
        }

        private static async Task<bool> RemoveAsync(Page page, Func<Task<bool>> remove)
        {
            PagesBeingRemoved.Add(page);
            try
            {
                return await remove();
            }
            finally
            {
                PagesBeingRemoved.Remove(page);
            }
        }

        /// <summary>The query's parameters, then the given ones not already there, with the navigation mode.</summary>
        private static NavigationParameters CreateParameters(string query, INavigationParameters given, NavigationMode mode)
        {
            var parameters = new NavigationParameters(query);
            if (given != null)
            {
                foreach (var entry in given)
                {
                    if (!parameters.ContainsKey(entry.Key))
                    {
                        parameters.Add(entry.Key, entry.Value);
                    }
                }
            }
            parameters.SetNavigationMode(mode);
            return parameters;
        }
    }
}
