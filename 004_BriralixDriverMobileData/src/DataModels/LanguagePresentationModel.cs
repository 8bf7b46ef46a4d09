/*
 * Builds a selectable language row from a culture name: Language turns the name into a
 * CultureInfo, and the subclass adds a radio icon and a font weight chosen by the selected flag.
 */
using Briralix.DriverMobile.Common.Helpers;
using Xamarin.Forms;
using System.Globalization;

namespace Briralix.DriverMobile.Data.DataModels
{
    public class LanguagePresentationModel: Language
    {
        public FontAttributes FontWeight { get; set; }
        public string RememberMeImageSource { get; set; } = "radio_unselected_blue";
        public bool Selected { get; set; } = true;
        public LanguagePresentationModel(string language, bool selected = false) : base(language)
        {
            Selected = selected;
            FontWeight = selected ? FontAttributes.Bold : FontAttributes.None;
            RememberMeImageSource = selected ? "radio_selected_blue" : "radio_unselected_blue";
        }
    }

    public class Language
    {
        /// <summary>
        /// Computed again on each read from the culture's native name, passed through ToTitleCase.
        /// </summary>
        public string LanguageName => cultureInfo.NativeName.ToTitleCase();
        public CultureInfo cultureInfo;

        public Language(string language)
        {
            // The CultureInfo constructor throws when the culture name is not recognized, and
            // throws ArgumentNullException when it is null.
            cultureInfo = new CultureInfo(language);
        }
    }
}
