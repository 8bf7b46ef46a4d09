// Stand-in for Prism's Navigation attached property (Prism.Navigation.Xaml): each page's own
// navigation service, made on first request and kept on the page; its view model gets it.
using Xamarin.Forms;

namespace Prism.Navigation.Xaml
{
    public static class Navigation
    {
        public static readonly BindableProperty NavigationServiceProperty =
            BindableProperty.CreateAttached("NavigationService", typeof(INavigationService), typeof(Navigation), null);

        /// <summary>The page's navigation service, resolved from the running PrismApplicationBase's container.</summary>
        public static INavigationService GetNavigationService(Page page)
        {
            var service = (INavigationService)page.GetValue(NavigationServiceProperty);
            if (service == null)
            {
                service = PrismApplicationBase.Current?.Container.Resolve<INavigationService>();
                if (service is PageNavigationService pageService)
                {
                    pageService.Page = page;
                }
                page.SetValue(NavigationServiceProperty, service);
            }
            return service;
        }
    }
}
