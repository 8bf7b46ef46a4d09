/*
 * Subclasses ViewCell with no added members; it acts as a plain ViewCell.
 */
using Xamarin.Forms;

namespace Briralix.DriverMobile.CustomElements
{
    public class ConfigurableViewCell : ViewCell
    {
        public ConfigurableViewCell() { }
    }
}
