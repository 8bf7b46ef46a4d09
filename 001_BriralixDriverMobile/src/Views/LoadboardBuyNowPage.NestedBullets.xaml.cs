/*
 * Builds the row template for a bulleted list of load requirements, where each row shows a small
 * outlined SVG bullet beside a label bound to the item's DisplayText. Styles and colours come from
 * the application's shared resource dictionary.
 */
using FFImageLoading.Svg.Forms;
using Xamarin.Forms;

namespace Briralix.DriverMobile.Views
{
    public partial class LoadboardBuyNowPage
    {
        private DataTemplate LoadDataTemplate()
        {
            // The factory lambda runs each time a row view is created, so every item gets its own
            // label and layouts rather than sharing one instance.
            return new DataTemplate(() =>
            {
                StackLayout mainStackLayout = default, subHeaderStackLayout = default;
                // Only the top padding changes by platform: 5 on iOS and 0 on Android. Other
                // platforms get a default Thickness, which is zero on all sides.
                var valueLabel = new Label()
                {
                    Style = (Style)Application.Current.Resources["LoadDetailsBulletSubHeaderLabel"],
                    Padding = Device.RuntimePlatform == Device.iOS
                        ? new Thickness(10, 5, 10, 10)
                        : Device.RuntimePlatform == Device.Android
                            ? new Thickness(10, 0, 10, 10)
                            : default(Thickness),
                    AutomationId = "LoadboardBuyNowLoadRequirementSubSubHeaderValue"
                };
                // The "DisplayText" path resolves against the BindingContext of the item the row
                // is created for.
                valueLabel.SetBinding(Label.TextProperty, "DisplayText");

                // The outer vertical layout is the template's root view.
                return mainStackLayout = new StackLayout()
                {
                    Orientation = StackOrientation.Vertical,
                    Margin = new Thickness(0),
                    BackgroundColor = (Color)Application.Current.Resources["color_white"],
                    AutomationId = "LoadboardBuyNowLoadRequirementSubSubHeaderLayout",
                    Children =
                    {
                        (subHeaderStackLayout = new StackLayout()
                        {
                            Orientation = StackOrientation.Horizontal,
                            Margin = new Thickness(20, 0, 0, 0),
                            Children =
                            {
                                new SvgCachedImage()
                                {
                                    // Margin (0, 10) sets 10 above and below the bullet. With
                                    // VerticalOptions.Start, the bullet stays at the top of the
                                    // row instead of centering against a taller label.
                                    Margin = new Thickness(0, 10),
                                    HeightRequest = 8,
                                    WidthRequest = 8,
                                    HorizontalOptions = LayoutOptions.Center,
                                    VerticalOptions = LayoutOptions.Start,
                                    Source = (ImageSource)new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("resource://Briralix.DriverMobile.Resources.outlined_bullet_point.svg")
                                },
                                valueLabel
                            }
                        })
                    }
                };
            });
        }
    }
}
