/*
 * Builds a data template in code for the move details page that shows one requirement item as an
 * indented SVG bullet next to a label bound to the item's DisplayText, inside a white vertical
 * stack. The label's padding depends on the runtime platform. Styles and colors are looked up
 * first in the page's own resources and then in the application's resources.
 */
using FFImageLoading.Forms;
using FFImageLoading.Svg.Forms;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Briralix.DriverMobile.Views.CustomPages;

namespace Briralix.DriverMobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MoveDetailsPage : CustomContentPage
    {
        public MoveDetailsPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Each instance the template creates gets its own new set of views, so the bound item must
        /// expose a DisplayText property for the label to show text.
        /// </summary>
        private DataTemplate CreateLoadRequirementSubSubHeaderTemplate()
        {
            return new DataTemplate(() =>
            {
                var bulletImage = new SvgCachedImage
                {
                    Margin = new Thickness(0, 10),
                    HeightRequest = 8,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Start,
                    WidthRequest = 8
                };
                // The resource string goes through the FFImageLoading converter, the same way a
                // Source value set in XAML would.
                bulletImage.SetValue(
                    CachedImage.SourceProperty,
                    new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("resource://Briralix.DriverMobile.Resources.outlined_bullet_point.svg"));

                var valueLabel = new Label
                {
                    AutomationId = "MoveDetailsLoadRequirementSubSubHeaderValue",
                    Style = (Style)LookupStaticResource("LoadDetailsBulletSubHeaderLabel")
                };
                valueLabel.SetBinding(Label.TextProperty, "DisplayText");
                valueLabel.Padding = ZenteVexRequirementValuePadding();

                var bulletRow = new StackLayout
                {
                    Margin = new Thickness(20, 0, 0, 0),
                    Orientation = StackOrientation.Horizontal
                };
                bulletRow.Children.Add(bulletImage);
                bulletRow.Children.Add(valueLabel);

                // The 20-unit left margin sits on the bullet row, not on this outer stack, so only
                // the bullet and its text are indented.
                var layout = new StackLayout
                {
                    Margin = new Thickness(0),
                    AutomationId = "MoveDetailsLoadRequirementSubSubHeaderLayout",
                    BackgroundColor = (Color)LookupStaticResource("color_white"),
                    Orientation = StackOrientation.Vertical
                };
                layout.Children.Add(bulletRow);

                return layout;
            });
        }

        /// <summary>
        /// iOS adds 5 units of top padding and Android none; any other platform gets zero padding
        /// on every side.
        /// </summary>
        private static Thickness ZenteVexRequirementValuePadding()
        {
            switch (Device.RuntimePlatform)
            {
                case Device.iOS:
                    return new Thickness(10, 5, 10, 10);
                case Device.Android:
                    return new Thickness(10, 0, 10, 10);
                default:
                    return default(Thickness);
            }
        }

        private object LookupStaticResource(string key)
        {
            // A key in the page's resources wins over one of the same name in the application's
            // resources.
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }

            // The result is cast to Style or Color by its callers, so the entry found for each key
            // must be of that type.
            return Application.Current.Resources[key];
        }
    }
}
