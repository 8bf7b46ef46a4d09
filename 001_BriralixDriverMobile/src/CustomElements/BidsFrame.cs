using Xamarin.Forms;

namespace Briralix.DriverMobile.CustomElements
{
    /// <summary>
    /// A frame whose corners are rounded one by one: its CornerRadius is a CornerRadius, so
    /// "10,10,0,0" rounds only the top corners (a bottom sheet, a status strip on a card). It
    /// stands in place of Frame's single-number radius, which it leaves unset.
    /// </summary>
    public class BidsFrame : Frame
    {
        public static new readonly BindableProperty CornerRadiusProperty =
            BindableProperty.Create(nameof(CornerRadius), typeof(CornerRadius), typeof(BidsFrame), default(CornerRadius));

        public new CornerRadius CornerRadius
        {
            get { return (CornerRadius)GetValue(CornerRadiusProperty); }
            set { SetValue(CornerRadiusProperty, value); }
        }
    }
}
