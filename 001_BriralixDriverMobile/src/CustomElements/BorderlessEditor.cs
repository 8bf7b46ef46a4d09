using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Briralix.DriverMobile.CustomElements
{

    /// <summary>
    /// Adds no members to Editor, so it behaves as a plain Editor unless handled elsewhere.
    /// </summary>
    public class BorderlessEditor : Editor
    {
        public BorderlessEditor() { }
    }
}
