// Stand-in for Prism's PageUtilities (Prism.Common): finding the page on top (a popup, else the
// last modal page, else the main page, then down through navigation stacks and selected tabs) and
// calling the navigation-aware interfaces on pages and their view models.
using System;
using System.Collections.Generic;
using System.Linq;
using Prism.Navigation;
using Prism.Plugin.Popups;
using Xamarin.Forms;

namespace Prism.Common
{
    public static class PageUtilities
    {
        /// <summary>The last popup, else the last modal page, else the main page; null before there is one.</summary>
        public static Page GetTopRoot()
        {
            return PopupPageNavigation.TopPopup ?? GetTopNonPopupRoot();
        }

        /// <summary>The last modal page, else the main page.</summary>
        public static Page GetTopNonPopupRoot()
        {
            var main = Application.Current?.MainPage;
            if (main == null)
            {
                return null;
            }
            var modals = main.Navigation.ModalStack;
            return modals.Count > 0 ? modals[modals.Count - 1] : main;
        }

        /// <summary>The page the user sees: the top root, down to its innermost current page.</summary>
        public static Page GetCurrentPage() => GetChain(GetTopRoot()).LastOrDefault();

        /// <summary>The page, then its current page (navigation stack top, selected tab), and so on down; stops before a page of stopAt.</summary>
        public static IEnumerable<Page> GetChain(Page page, ICollection<Page> stopAt = null)
        {
            var chain = new List<Page>();
            var current = page;
            while (current != null && !chain.Contains(current))
            {
                chain.Add(current);
                var next = (current as IPageContainer<Page>)?.CurrentPage;
                if (next != null && stopAt != null && stopAt.Contains(next))
                {
                    break;
                }
                current = next;
            }
            return chain;
        }

        /// <summary>The page and every page it holds: navigation stacks and tabs.</summary>
        public static IEnumerable<Page> GetDescendants(Page page)
        {
            yield return page;
            IEnumerable<Page> children = Enumerable.Empty<Page>();
            if (page is NavigationPage navigationPage)
            {
                children = navigationPage.Navigation.NavigationStack;
            }
            else if (page is MultiPage<Page> multiPage)
            {
                children = multiPage.Children;
            }
            foreach (var child in children.ToList())
            {
                foreach (var descendant in GetDescendants(child))
                {
                    yield return descendant;
                }
            }
        }

        /// <summary>The pages and their view models that implement T, each once (a page's view model is also inherited by pages it holds).</summary>
        public static IList<T> GetTargets<T>(IEnumerable<Page> pages) where T : class
        {
            var targets = new List<T>();
            foreach (var page in pages.ToList())
            {
                foreach (var candidate in new[] { page, page.BindingContext })
                {
                    if (candidate is T target && !targets.Any(t => ReferenceEquals(t, target)))
                    {
                        targets.Add(target);
                    }
                }
            }
            return targets;
        }

        public static void InvokeViewAndViewModelAction<T>(Page page, Action<T> action) where T : class
        {
            foreach (var target in GetTargets<T>(new[] { page }))
            {
                action(target);
            }
        }

        public static void OnNavigatingTo(IEnumerable<Page> pages, NavigationParameters parameters)
        {
            foreach (var target in GetTargets<INavigatingAware>(pages))
            {
                target.OnNavigatingTo(parameters);
            }
        }

        public static void OnNavigatedFrom(IEnumerable<Page> pages, NavigationParameters parameters)
        {
            foreach (var target in GetTargets<INavigatedAware>(pages))
            {
                target.OnNavigatedFrom(parameters);
            }
        }

        public static void OnNavigatedTo(IEnumerable<Page> pages, NavigationParameters parameters)
        {
            foreach (var target in GetTargets<INavigatedAware>(pages))
            {
                target.OnNavigatedTo(parameters);
            }
        }
    }
}
