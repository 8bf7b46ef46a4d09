/*
 * Declares a Frame subclass that adds no members or behavior of its own.
 */
using Xamarin.Forms;

namespace Briralix.DriverMobile.CustomElements
{
    public class MaterialFrame : Frame
    {
        /// <summary>
        /// Only forwards to Frame's parameterless constructor.
        /// </summary>
        public MaterialFrame() : base()
        {
        }
    }
}
