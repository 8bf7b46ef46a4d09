// Stand-in for Prism's active-aware tab behaviour (Prism.Behaviors): on a TabbedPage, the selected
// tab's pages (down its navigation stack) and their view models get IsActive true, the other tabs'
// false, at once and whenever the selection changes. The navigation service adds it to the tabbed
// pages it creates.
using System;
using Prism.Common;
using Xamarin.Forms;

namespace Prism.Behaviors
{
    public class TabbedPageActiveAwareBehavior : Behavior<TabbedPage>
    {
        protected override void OnAttachedTo(TabbedPage page)
        {
            base.OnAttachedTo(page);
            page.CurrentPageChanged += OnCurrentPageChanged;
            Update(page);
        }

        protected override void OnDetachingFrom(TabbedPage page)
        {
            page.CurrentPageChanged -= OnCurrentPageChanged;
            base.OnDetachingFrom(page);
        }

        private static void OnCurrentPageChanged(object sender, EventArgs e) => Update((TabbedPage)sender);

        private static void Update(TabbedPage page)
        {
            foreach (var child in page.Children)
            {
                var active = child == page.CurrentPage;
                foreach (var target in PageUtilities.GetTargets<IActiveAware>(PageUtilities.GetChain(child)))
                {
                    // A tab without a view model of its own inherits the tabbed page's; that one is left alone.
                    if (!ReferenceEquals(target, page) && !ReferenceEquals(target, page.BindingContext) && target.IsActive != active)
                    {
                        target.IsActive = active;
                    }
                }
            }
        }
    }
}
