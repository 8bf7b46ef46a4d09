/*
 * Extends Equipment with display state for a selectable row: a selection flag, plus the radio
 * image name and font weight that match it.
 */
using Xamarin.Forms;

namespace Briralix.DriverMobile.Common.Models
{
    public class EquipmentPresentationModel : Equipment
    {
        public FontAttributes FontWeight
        {
            get; set;
        }

        public string RememberMeImageSource { get; set; } = "radio_selected_blue";

        public bool Selected { get; set; } = true;

        public EquipmentPresentationModel(
            string equipmentCode,
            string equipmentDescription,
            bool selected = false
        ) : base(equipmentCode, equipmentDescription)
        {
            Selected = selected;
            // Image and weight are derived only here, so changing Selected later leaves them
            // showing the old state.
            RememberMeImageSource = selected ? "radio_selected_blue" : "radio_unselected_blue";
            FontWeight = selected ? FontAttributes.Bold : FontAttributes.None; 
        }
    }
}
