/*
 * A ListView that recycles row elements and clears the selection after each tap, so a tapped row
 * does not stay selected.
 */
using Xamarin.Forms;

namespace Briralix.DriverMobile.CustomElements
{
    public class CustomDashboardListView:ListView
    {
        public CustomDashboardListView():base(ListViewCachingStrategy.RecycleElement)
        {
            ItemTapped += (sender, e) =>
            {
                // A tap with no item leaves the selection as it is.
                if (e.Item == null)
                    return;
                ((ListView)sender).SelectedItem = null;
            };
        }
    }
}
