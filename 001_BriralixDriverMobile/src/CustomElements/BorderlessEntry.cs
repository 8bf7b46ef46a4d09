/*
 * Subclasses Entry without adding members; shared code sees a plain Entry.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Briralix.DriverMobile.CustomElements
{
    public class BorderlessEntry : Entry
    {
        public BorderlessEntry() { }
    }
}
