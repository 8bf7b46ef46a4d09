/*
 * Scrolls the search results list, without animation, so its first displayed result sits at the
 * top.
 */
using System.Linq;
using Xamarin.Forms;
using Briralix.DriverMobile.ViewModels;
using Briralix.DriverMobile.Views.CustomPages;

namespace Briralix.DriverMobile.Views
{
    public partial class LoadSearchResultsPage : CustomContentPage
    {
        private void ScrollToFirstResult() 
        {
            // With no view model, no result list or an empty list, null is passed as the target
            // item.
            SearchResultsListView.ScrollTo(((LoadSearchResultsPageViewModel)BindingContext)?.DisplayedSearchResults?.FirstOrDefault(), ScrollToPosition.Start, false);
        }
    }
}
