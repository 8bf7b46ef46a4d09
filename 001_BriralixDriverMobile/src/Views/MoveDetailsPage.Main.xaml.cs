using Briralix.DriverMobile.Views.CustomPages;

namespace Briralix.DriverMobile.Views
{
    /// <summary>
    /// The fields the page's row templates read: the page whose resources they look up, and the
    /// elements above a finance row.
    /// </summary>
    public partial class MoveDetailsPage : CustomContentPage
    {
        private sealed partial class ReferenceTypeTemplate
        {
            internal MoveDetailsPage root;
        }

        private sealed partial class SelectedLoadFinanceItemTemplate
        {
            internal object[] parentValues;
        }
    }
}
