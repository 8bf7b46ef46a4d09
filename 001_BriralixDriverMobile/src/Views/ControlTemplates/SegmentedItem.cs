using Xamarin.Forms;

namespace Briralix.DriverMobile.Views.ControlTemplates
{
    /// <summary>
    /// One segment of a SegmentedControl. Its look is the control template of the implicit
    /// style in Styles/SegmentedControl.xaml, which shows Text and CurrentIcon in the Current*
    /// colours and font; the SegmentedControl sets those from its own normal or selected values.
    /// </summary>
    public class SegmentedItem : ContentView
    {
        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(SegmentedItem));

        public static readonly BindableProperty IsSelectedProperty =
            BindableProperty.Create(nameof(IsSelected), typeof(bool), typeof(SegmentedItem), false);

        public static readonly BindableProperty CurrentIconProperty =
            BindableProperty.Create(nameof(CurrentIcon), typeof(ImageSource), typeof(SegmentedItem));

        public static readonly BindableProperty CurrentBackgroundColorProperty =
            BindableProperty.Create(nameof(CurrentBackgroundColor), typeof(Color), typeof(SegmentedItem), Color.Default);

        public static readonly BindableProperty CurrentTextColorProperty =
            BindableProperty.Create(nameof(CurrentTextColor), typeof(Color), typeof(SegmentedItem), Color.Default);

        public static readonly BindableProperty CurrentFontSizeProperty =
            BindableProperty.Create(nameof(CurrentFontSize), typeof(double), typeof(SegmentedItem), 14d);

        public static readonly BindableProperty CurrentFontFamilyProperty =
            BindableProperty.Create(nameof(CurrentFontFamily), typeof(string), typeof(SegmentedItem));

        public static readonly BindableProperty CurrentFontAttributesProperty =
            BindableProperty.Create(nameof(CurrentFontAttributes), typeof(FontAttributes), typeof(SegmentedItem), FontAttributes.None);

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public bool IsSelected
        {
            get { return (bool)GetValue(IsSelectedProperty); }
            set { SetValue(IsSelectedProperty, value); }
        }

        public ImageSource CurrentIcon
        {
            get { return (ImageSource)GetValue(CurrentIconProperty); }
            set { SetValue(CurrentIconProperty, value); }
        }

        public Color CurrentBackgroundColor
        {
            get { return (Color)GetValue(CurrentBackgroundColorProperty); }
            set { SetValue(CurrentBackgroundColorProperty, value); }
        }

        public Color CurrentTextColor
        {
            get { return (Color)GetValue(CurrentTextColorProperty); }
            set { SetValue(CurrentTextColorProperty, value); }
        }

        public double CurrentFontSize
        {
            get { return (double)GetValue(CurrentFontSizeProperty); }
            set { SetValue(CurrentFontSizeProperty, value); }
        }

        public string CurrentFontFamily
        {
            get { return (string)GetValue(CurrentFontFamilyProperty); }
            set { SetValue(CurrentFontFamilyProperty, value); }
        }

        public FontAttributes CurrentFontAttributes
        {
            get { return (FontAttributes)GetValue(CurrentFontAttributesProperty); }
            set { SetValue(CurrentFontAttributesProperty, value); }
        }
    }
}
