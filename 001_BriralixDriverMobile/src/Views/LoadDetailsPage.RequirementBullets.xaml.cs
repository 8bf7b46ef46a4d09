/*
 * Builds the view for one load-requirement bullet row: a white vertical container holding a
 * horizontal row with an 8×8 SVG bullet beside a label bound to DisplayText. Styles and colours
 * come from GetStaticResource, which checks the page's own resources before the application's.
 */
using Briralix.DriverMobile.Views.CustomPages;
using FFImageLoading.Svg.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms;
using Prism.Navigation;

namespace Briralix.DriverMobile.Views
{
    public partial class LoadDetailsPage : CustomContentPage
    {
        private object LoadDataTemplate()
        {
            var valueLabel = new Label
            {
                AutomationId = "LoadDetailsLoadRequirementSubSubHeaderValue",
                Style = GetStaticResource<Style>("LoadDetailsBulletSubHeaderLabel"),
                Padding = Device.RuntimePlatform == Device.iOS ? new Thickness(10, 5, 10, 10) : Device.RuntimePlatform == Device.Android ? new Thickness(10, 0, 10, 10) : default(Thickness),
            };
            // The path is relative, so the text comes from DisplayText on whatever BindingContext
            // the row receives.
            valueLabel.SetBinding(Label.TextProperty, new Binding("DisplayText"));

            return new StackLayout()
            {
                Margin = 0,
                AutomationId = "LoadDetailsLoadRequirementSubSubHeaderLayout",
                BackgroundColor = GetStaticResource<Color>("color_white"),
                Orientation = StackOrientation.Vertical,
                Children =
                {
                    new StackLayout()
                    {
                        Margin = new Thickness(20, 0, 0, 0),
                        Orientation = StackOrientation.Horizontal,
                        Children =
                        {
                            new SvgCachedImage
                            {
                                // Thickness(0, 10) puts 10 units above and below the bullet, and
                                // VerticalOptions.Start pins it to the top of the row.
                                Margin = new Thickness(0, 10),
                                HeightRequest = 8,
                                HorizontalOptions = LayoutOptions.Center,
                                Source = (ImageSource)new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("resource://Briralix.DriverMobile.Resources.outlined_bullet_point.svg"),
                                VerticalOptions = LayoutOptions.Start,
                                WidthRequest = 8,
                            },
                            valueLabel,
                        },
                    },
                },
            };
        }

        private T GetStaticResource<T>(string key)
        {
            // A key defined on the page wins over an application-level key with the same name.
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                // The cast throws InvalidCastException if the stored value is not a T, for example
                // when a Style key is requested as Color.
                return (T)value;
            }

            return (T)Application.Current.Resources[key];
        }
    }
}
