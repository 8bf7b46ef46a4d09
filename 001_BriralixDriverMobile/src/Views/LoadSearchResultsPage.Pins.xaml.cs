using System.Linq;
using Briralix.DriverMobile.ViewModels;
using Briralix.DriverMobile.Views.CustomPages;

namespace Briralix.DriverMobile.Views
{
    public partial class LoadSearchResultsPage : CustomContentPage
    {
        /// <summary>
        /// Redraws the pins from the loads the list shows now ("itemRefreshed").
        /// </summary>
        private void changePin()
        {
            var vm = (LoadSearchResultsPageViewModel)this.BindingContext;
            if (vm != null)
            {
                this.AddMapPins(vm.DisplayedSearchResults.ToList());
            }
        }
    }
}
