/*
 * Scrolls the search results list to its first displayed recommended result.
 */
using System.Linq;
using Xamarin.Forms.Xaml;
using Briralix.DriverMobile.ViewModels;
using Briralix.DriverMobile.Views.CustomPages;

namespace Briralix.DriverMobile.Views
{
    public partial class RecommendedLoadsPage : CustomContentPage
    {
        private void ScrollToTop()
        {
            // A null binding context, null list or empty list gives a null item; the final false
            // turns off animation.
            SearchResultsListView.ScrollTo(((RecommendedLoadsPageViewModel)BindingContext)?.DisplayedRecommendedResults?.FirstOrDefault(), Xamarin.Forms.ScrollToPosition.Start, false);
        }
    }
}
