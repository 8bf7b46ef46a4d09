// Stand-in for Prism's system go-back behaviour (Prism.Behaviors): when a NavigationPage pops a
// page by itself (the device's back button), the popped page gets OnNavigatedFrom and the page
// below OnNavigatedTo, as with GoBackAsync. The navigation service adds it to the navigation pages
// it creates.
using Prism.Navigation;
using Xamarin.Forms;

namespace Prism.Behaviors
{
    public class NavigationPageSystemGoBackBehavior : Behavior<NavigationPage>
    {
        protected override void OnAttachedTo(NavigationPage page)
        {
            base.OnAttachedTo(page);
            page.Popped += OnPopped;
        }

        protected override void OnDetachingFrom(NavigationPage page)
        {
            page.Popped -= OnPopped;
            base.OnDetachingFrom(page);
        }

        private static void OnPopped(object sender, NavigationEventArgs e) =>
            PageNavigationService.OnSystemGoBack(e.Page, ((NavigationPage)sender).CurrentPage);
    }
}
