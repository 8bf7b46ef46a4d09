/*
 * Frame subclass that adds no members or behavior beyond the base Frame.
 */
using Xamarin.Forms;

namespace Briralix.DriverMobile.CustomElements
{
    public class FilterFrame : Frame
    {
        public FilterFrame()
        {

        }
    }
}
