/*
 * Builds in code the two data templates for load-requirement rows on the move details page: a
 * padded white header holding a bound label, and a sub-header whose label sits beside an SVG
 * bullet. Both templates bind the label text to DisplayText on the item they render. Colors and
 * styles are fetched by key through a lookup that checks the page's resources before the
 * application's. The sub-header label's padding depends on the runtime platform.
 */
using FFImageLoading.Svg.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Briralix.DriverMobile.Views.CustomPages;

namespace Briralix.DriverMobile.Views
{
    public partial class MoveDetailsPage : CustomContentPage
    {
        /// <summary>
        /// The page's own dictionary is checked first, so a page entry overrides an application
        /// entry with the same key. Returns null when neither dictionary has the key.
        /// </summary>
        private object GetTemplateResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var pageValue))
            {
                return pageValue;
            }

            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out var appValue))
            {
                return appValue;
            }

            // Color is a value type, so the template's (Color) cast throws when the key is
            // missing. A (Style) cast just yields a null style.
            return null;
        }

        private DataTemplate CreateLoadRequirementHeaderTemplate()
        {
            // This factory runs each time the template is inflated, so every row gets its own
            // layout and label instances.
            return new DataTemplate(() =>
            {
                var headerLayout = new StackLayout
                {
                    Padding = new Thickness(0d, 10d),
                    AutomationId = "MoveDetailsLoadRequirementHeaderLayout",
                    BackgroundColor = (Color)GetTemplateResource("color_white"),
                    Orientation = StackOrientation.Vertical
                };

                var headerLabel = new Label
                {
                    AutomationId = "MoveDetailsLoadRequirementHeaderValue",
                    Style = (Style)GetTemplateResource("LoadDetailsBulletHeaderLabel")
                };
                // The binding resolves against the row's BindingContext, which is the item the
                // template is applied to.
                headerLabel.SetBinding(Label.TextProperty, "DisplayText");

                headerLayout.Children.Add(headerLabel);
                return headerLayout;
            });
        }

        private DataTemplate CreateLoadRequirementSubHeaderTemplate()
        {
            return new DataTemplate(() =>
            {
                var subHeaderLayout = new StackLayout
                {
                    Padding = new Thickness(0d),
                    AutomationId = "MoveDetailsLoadRequirementSubHeaderLayout",
                    BackgroundColor = (Color)GetTemplateResource("color_white"),
                    Orientation = StackOrientation.Vertical
                };

                var bulletRow = new StackLayout
                {
                    Margin = new Thickness(0d),
                    Orientation = StackOrientation.Horizontal
                };

                var bulletImage = new SvgCachedImage
                {
                    Margin = new Thickness(0d, 10d),
                    HeightRequest = 8d,
                    WidthRequest = 8d,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Start,
                    Source = (ImageSource)new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("resource://Briralix.DriverMobile.Resources.icon_bullet.svg")
                };
                bulletRow.Children.Add(bulletImage);

                var subHeaderLabel = new Label
                {
                    AutomationId = "MoveDetailsLoadRequirementSubHeaderValue",
                    Style = (Style)GetTemplateResource("LoadDetailsBulletSubHeaderLabel")
                };
                subHeaderLabel.SetBinding(Label.TextProperty, "DisplayText");

                // Top padding is 5 on iOS and 0 on Android. Any other platform gets
                // default(Thickness), which is zero on every side.
                switch (Device.RuntimePlatform)
                {
                    case Device.iOS:
                        subHeaderLabel.Padding = new Thickness(10d, 5d, 10d, 10d);
                        break;
                    case Device.Android:
                        subHeaderLabel.Padding = new Thickness(10d, 0d, 10d, 10d);
                        break;
                    default:
                        subHeaderLabel.Padding = default(Thickness);
                        break;
                }

                // The label is added after the image so the bullet sits to its left in the
                // horizontal row.
                bulletRow.Children.Add(subHeaderLabel);
                subHeaderLayout.Children.Add(bulletRow);
                return subHeaderLayout;
            });
        }
    }
}
