/*
 * Subclasses Button with no added members, so shared code treats it as a Button.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Briralix.DriverMobile.CustomElements
{
    public class BorderlessButton : Button
    {
        public BorderlessButton() { }
    }
}
