using Briralix.DriverMobile.Views.CustomPages;

namespace Briralix.DriverMobile.Views
{
    public partial class AddDispatchPage : CustomContentPage
    {
        /// <summary>The drivers' rows take the page's row template once its view model is set.</summary>
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            if (DriversList.ItemTemplate == null)
            {
                DriversList.ItemTemplate = CreateListItemTemplate();
            }
        }
    }
}
