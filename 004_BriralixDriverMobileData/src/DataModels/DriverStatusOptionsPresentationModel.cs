/*
 * Holds one driver-status option for a radio-style list, and derives its icon name and font weight
 * from the selected flag given at construction.
 */
using Xamarin.Forms;

namespace Briralix.DriverMobile.Data.DataModels
{
    public class DriverStatusOptionsPresentationModel
    {
        public string ReasonText { get; set; }
        public string RememberMeImageSource { get; set; } = "radio_selected_blue";
        public FontAttributes FontWeight { get; set; }
        public bool Selected { get; set; } = true;

        /// <summary>
        /// Property initializers run before this body, so the values set here replace those
        /// defaults.
        /// </summary>
        public DriverStatusOptionsPresentationModel(string optionDescription, bool selected = false)
        {
            ReasonText = optionDescription;
            Selected = selected;
            RememberMeImageSource = selected ? "radio_selected_blue" : "radio_unselected_blue";
            FontWeight = selected ? FontAttributes.Bold : FontAttributes.None;
        }
    }
}
