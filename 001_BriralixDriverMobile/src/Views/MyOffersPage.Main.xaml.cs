using Xamarin.Forms;
using Briralix.DriverMobile.CustomElements;

namespace Briralix.DriverMobile.Views
{
    /// <summary>
    /// What MyOffersPage's pieces use and no piece holds: the named elements InitializeComponent
    /// sets and the loader of the offer cards (OfferCardTemplate.LoadDataTemplate).
    /// </summary>
    public partial class MyOffersPage
    {
        Grid TopNavigationBar;
        CustomListView SearchResultsListView;

        class OfferItemTemplateLoader
        {
            internal MyOffersPage root;

            internal object LoadDataTemplate() => new OfferCardTemplate().LoadDataTemplate();
        }
    }
}
