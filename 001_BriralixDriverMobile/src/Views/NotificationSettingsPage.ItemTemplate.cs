using Xamarin.Forms;

namespace Briralix.DriverMobile.Views
{
    public partial class NotificationSettingsPage
    {
        /// <summary>
        /// The posted-truck list that InitializeComponent builds in code; the rows' switches bind
        /// their commands through it.
        /// </summary>
        private CollectionView PostATruckCollection;

        /// <summary>
        /// The item template's loader: each row of the posted-truck list is the page's
        /// CreateNotificationItemView.
        /// </summary>
        private sealed class PostedTruckRowTemplate
        {
            internal object[] parentValues;
            internal NotificationSettingsPage root;

            internal object LoadDataTemplate()
            {
                return root.CreateNotificationItemView();
            }
        }
    }
}
