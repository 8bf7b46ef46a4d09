// Stand-in for what the Android renderers do with the page tree: the pages on screen (main page,
// modal pages, the current page of each container) are made live for the platform and told
// when they appear and disappear, each time the UI loop has run what was posted to it.
using System.Collections.Generic;
using System.Linq;

namespace Xamarin.Forms.Platform.Android
{
    public static class Screen
    {
        private static List<Page> shown = new List<Page>();

        public static Application Application { get; private set; }

        /// <summary>The pages on screen, from the main page (or top modal page) to the innermost current page.</summary>
        public static IReadOnlyList<Page> Shown => shown;

        public static Page TopPage => shown.LastOrDefault();

        internal static void Show(Application application)
        {
            Application = application;
            application.DescendantAdded += (sender, e) => Enable(e.Element);
            MainLoop.Idle += Refresh;
            Refresh();
        }

        /// <summary>Sends appearing and disappearing for the pages that came on or went off screen.</summary>
        public static void Refresh()
        {
            var now = VisiblePages().ToList();
            foreach (var page in shown.Where(p => !now.Contains(p)).Reverse().ToList())
                ((IPageController)page).SendDisappearing();
            var before = shown;
            shown = now;
            foreach (var page in now.Where(p => !before.Contains(p)))
            {
                Enable(page);
                ((IPageController)page).SendAppearing();
            }
        }

        private static IEnumerable<Page> VisiblePages()
        {
            var page = Application?.MainPage;
            if (page == null)
                yield break;
            var modal = page.Navigation.ModalStack.LastOrDefault();
            if (modal != null)
                page = modal;
            while (page != null)
            {
                yield return page;
                page = (page as IPageContainer<Page>)?.CurrentPage
                    ?? (page as FlyoutPage)?.Detail;
            }
        }

        private static void Enable(Element element)
        {
            if (element is VisualElement visual)
                visual.IsPlatformEnabled = true;
            foreach (var child in element.LogicalChildren.ToList())
                Enable(child);
        }
    }
}
