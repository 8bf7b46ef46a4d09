using Xamarin.Forms;

namespace Briralix.DriverMobile.CustomElements
{
    /// <summary>
    /// A grid drawn as a bordered box around an input (a text and a chevron, an entry): the
    /// border's colour, width and corner radius are bindable, so a view model can recolour the
    /// box, e.g. on a validation error.
    /// </summary>
    public class ConnectedCornerView : Grid
    {
        public static readonly BindableProperty BorderColorProperty =
            BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(ConnectedCornerView), Color.Default);

        public static readonly BindableProperty BorderWidthProperty =
            BindableProperty.Create(nameof(BorderWidth), typeof(double), typeof(ConnectedCornerView), 0d);

        public static readonly BindableProperty RoundedCornerRadiusProperty =
            BindableProperty.Create(nameof(RoundedCornerRadius), typeof(double), typeof(ConnectedCornerView), 0d);

        public Color BorderColor
        {
            get { return (Color)GetValue(BorderColorProperty); }
            set { SetValue(BorderColorProperty, value); }
        }

        public double BorderWidth
        {
            get { return (double)GetValue(BorderWidthProperty); }
            set { SetValue(BorderWidthProperty, value); }
        }

        public double RoundedCornerRadius
        {
            get { return (double)GetValue(RoundedCornerRadiusProperty); }
            set { SetValue(RoundedCornerRadiusProperty, value); }
        }
    }
}
