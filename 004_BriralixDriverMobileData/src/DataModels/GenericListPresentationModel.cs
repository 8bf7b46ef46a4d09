/*
 * Wraps a name/code pair as a selectable list row whose font is bold only when it is constructed
 * as selected, while the icon name stays fixed whether or not it is selected.
 */
using Xamarin.Forms;

namespace Briralix.DriverMobile.Data.DataModels
{
    public class GenericListPresentationModel : Item
    {
        public string RememberMeImageSource => "check_icon";
        public FontAttributes FontWeight { get; set; }
        public bool Selected { get; set; } = true;
        /// <summary>
        /// Selected and FontWeight are set only here, so changing Selected later leaves FontWeight
        /// unchanged.
        /// </summary>
        public GenericListPresentationModel(string itemName, string itemCode, bool selected = false) : base(itemName, itemCode)
        {
            Selected = selected;
            FontWeight = selected ? FontAttributes.Bold : FontAttributes.None;
        }
    }

    public class Item
    {
        public string ItemName { get; set; }
        public string ItemCode { get; set; }

        public Item(string itemName, string itemCode)
        {
            ItemName = itemName;
            ItemCode = itemCode;
        }
    }
}
