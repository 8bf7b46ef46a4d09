/*
 * Builds the item template for a nested, indented bullet row in the load requirements confirmation
 * list. Each item becomes a white vertical stack holding a horizontal row: an outlined SVG bullet
 * from an embedded resource, then a label bound to the item's DisplayText. Colors and styles come
 * from a lookup that checks the page's resources before the application's.
 */
using System.Collections.Generic;
using Xamarin.Forms;

namespace Briralix.DriverMobile.Views
{
    public partial class LoadRequirmentsConfirmationPage
    {
        DataTemplate CreateLoadDetailsBulletSubHeaderTemplate()
        {
            // The factory runs once per displayed item, so every row gets its own view instances.
            return new DataTemplate(() =>
            {
                var dataTemplateContent = new StackLayout();

                // "color_white" must resolve; unboxing a null lookup result to Color throws.
                dataTemplateContent.BackgroundColor = (Color)GetStaticResource("color_white");
                dataTemplateContent.Margin = new Thickness(0);
                dataTemplateContent.Orientation = StackOrientation.Vertical;

                dataTemplateContent.AutomationId = "LoadConfirmationLoadRequirementSubSubHeaderLayout";

                // The 20-unit left margin indents this sub-bullet under its parent entry.
                var layout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Margin = new Thickness(20, 0, 0, 0)
                };

                // Start alignment plus a 10-unit vertical margin keeps the bullet level with the
                // label's first line when the text wraps.
                var bullet = new FFImageLoading.Svg.Forms.SvgCachedImage
                {
                    Margin = new Thickness(0, 10),
                    WidthRequest = 8,
                    HeightRequest = 8,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Start,
                    Source = (ImageSource)new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("resource://Briralix.DriverMobile.Resources.outlined_bullet_point.svg")
                };

                layout.Children.Add(bullet);
                // Top padding is 5 on iOS and 0 on Android; other platforms get the default.
                Label subHeaderValueLabel = new Label
                {
                    FontSize = 14,
                    Style = (Style)GetStaticResource("LoadDetailsBulletSubHeaderLabel"),
                    Padding = new OnPlatform<Thickness>
                    {
                        Platforms =
                        {
                            new On { Platform = new List<string> { Device.iOS }, Value = new Thickness(10, 5, 10, 10) },
                            new On { Platform = new List<string> { Device.Android }, Value = new Thickness(10, 0, 10, 10) }
                        }
                    },
                };
                // The path resolves against each item's BindingContext.
                subHeaderValueLabel.SetBinding(Label.TextProperty, "DisplayText");
                subHeaderValueLabel.AutomationId = "LoadConfirmationLoadRequirementSubSubHeaderValue";

                layout.Children.Add(subHeaderValueLabel);

                dataTemplateContent.Children.Add(layout);

                return dataTemplateContent;
            });
        }

        object GetStaticResource(string key)
        {
            // Page-level entries win over application-level entries with the same key.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;

            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;

            // A missing key gives null, which casts to a null Style without error.
            return null;
        }
    }
}
