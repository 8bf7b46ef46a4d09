using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Briralix.DriverMobile.CustomElements
{

    /// <summary>
    /// A plain Editor (its border is left to the platform), with the cursor position the pages set.
    /// </summary>
    public class BorderlessEditor : Editor
    {
        public BorderlessEditor() { }

        /// <summary>Where the cursor stands in the text, as Entry has it.</summary>
        public int CursorPosition { get; set; }
    }
}
