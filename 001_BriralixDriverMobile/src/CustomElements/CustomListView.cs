using Xamarin.Forms;

namespace Briralix.DriverMobile.CustomElements
{
    /// <summary>
    /// A ListView that lets go of a row once it is tapped: the selection (and the
    /// ListViewSelectedItemBehavior command it runs) happens on the tap, and clearing it lets the
    /// same row be picked again.
    /// </summary>
    public class CustomListView : ListView
    {
        public CustomListView()
        {
            ItemTapped += (sender, e) =>
            {
                if (e.Item == null)
                    return;
                SelectedItem = null;
            };
        }
    }
}
