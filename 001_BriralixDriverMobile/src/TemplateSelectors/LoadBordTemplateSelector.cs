using System.Collections;
using System.Linq;
using Xamarin.Forms;

namespace Briralix.DriverMobile.TemplateSelectors
{
    /// <summary>
    /// Picks the card of a row of the available loads list: the last row gets
    /// LoadsCardForAvailableLoadsWithPostATruck, which ends the list with the invitation to post
    /// a truck; every other row gets LoadsCardForAvailableLoads.
    /// </summary>
    public class LoadBordTemplateSelector : DataTemplateSelector
    {
        public DataTemplate LoadsCardForAvailableLoads { get; set; }

        public DataTemplate LoadsCardForAvailableLoadsWithPostATruck { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            var rows = (container as ListView)?.ItemsSource as IEnumerable;
            var isLast = rows != null && Equals(rows.Cast<object>().LastOrDefault(), item);
            return isLast ? LoadsCardForAvailableLoadsWithPostATruck : LoadsCardForAvailableLoads;
        }
    }
}
