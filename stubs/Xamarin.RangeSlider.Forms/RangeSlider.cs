// Stand-in for Xamarin.RangeSlider.Forms: RangeSlider. The app only declares this namespace in
// AssignMoveToDriverPage.xaml (xmlns:forms) and places no slider, so no slider property is used.
using Xamarin.Forms;

namespace Xamarin.RangeSlider.Forms
{
    public class RangeSlider : View
    {
    }
}
