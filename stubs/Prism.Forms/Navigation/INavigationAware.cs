// Stand-in for Prism's navigation-aware contracts (Prism.Navigation), implemented by pages or
// their view models: OnNavigatingTo before a new page is shown, OnNavigatedFrom on the page left,
// then OnNavigatedTo on the page shown (also the page below, when going back).
namespace Prism.Navigation
{
    public interface INavigatedAware
    {
        void OnNavigatedFrom(NavigationParameters parameters);

        void OnNavigatedTo(NavigationParameters parameters);
    }

    public interface INavigatingAware
    {
        void OnNavigatingTo(NavigationParameters parameters);
    }

    public interface INavigationAware : INavigatedAware, INavigatingAware
    {
    }
}
