/*
 * Builds a list-item template for the move details page: each item shows a bound document text
 * beside a fixed orange pending badge, with a divider line underneath. Styles and colours come
 * through FindStaticResource, which checks the page's own resources before the application's.
 */
using Briralix.DriverMobile.Views.CustomPages;
using Briralix.DriverMobile.CustomElements;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Briralix.DriverMobile.Data;
using Briralix.DriverMobile.Services;
using SkiaSharp;
using Prism.Services;
using CarouselView.FormsPlugin.Abstractions;
using Briralix.DriverMobile.Views.ControlTemplates;
using static Briralix.DriverMobile.Views.CustomPages.CustomContentPage;

namespace Briralix.DriverMobile.Views
{
    public partial class MoveDetailsPage : CustomContentPage
    {
        private object FindStaticResource(string key)
        {
            // A key defined on the page overrides an application-level entry with the same key.
            // The callers cast the result, so the stored value must be a Style or Color as
            // expected.
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }

            // Reached when the page has no resources or lacks the key.
            return Application.Current.Resources[key];
        }

        private DataTemplate CreatePodItemTemplate()
        {
            // The factory runs each time a list creates an item view, so every item gets its own
            // labels, frame and separator. Their bindings resolve against that item's
            // BindingContext.
            return new DataTemplate(() =>
            {
                var documentLabel = new Label
                {
                    AutomationId = "MoveDetailsPodDisplayLabel",
                    FontSize = 14,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    Style = (Style)FindStaticResource("CustomRegularFontLabel"),
                    TextColor = Color.FromHex("#333333"),
                    VerticalOptions = LayoutOptions.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
                // StartAndExpand lets this label take the spare width, which pushes the badge to
                // the row's right edge.
                documentLabel.SetBinding(Label.TextProperty, "DocumentDisplayText");

                var pendingLabel = new Label
                {
                    AutomationId = "MoveDetailsPodPendingLabel",
                    HorizontalTextAlignment = TextAlignment.Center,
                    Style = (Style)FindStaticResource("PodPending"),
                    Text = AppResources.pENDING8945,
                    VerticalTextAlignment = TextAlignment.Center,
                    WidthRequest = 80
                };

                var pendingFrame = new Frame
                {
                    Padding = new Thickness(5),
                    BackgroundColor = (Color)FindStaticResource("ColorOrange"),
                    CornerRadius = 5,
                    HasShadow = false,
                    HorizontalOptions = LayoutOptions.End,
                    MinimumWidthRequest = 80,
                    VerticalOptions = LayoutOptions.Center,
                    Content = pendingLabel
                };

                var rowLayout = new StackLayout
                {
                    Margin = new Thickness(0, 5),
                    BackgroundColor = (Color)FindStaticResource("color_white"),
                    Orientation = StackOrientation.Horizontal
                };
                rowLayout.Children.Add(documentLabel);
                rowLayout.Children.Add(pendingFrame);

                var separator = new BoxView
                {
                    AutomationId = "MoveDetailsPodPendingSeperator",
                    HeightRequest = 1,
                    Color = Color.FromHex("#DDDDDD")
                };
                // Each item's own ShowSeperatorLine decides whether its divider is visible.
                separator.SetBinding(VisualElement.IsVisibleProperty, "ShowSeperatorLine");

                // The 10-unit left margin indents the row and its separator together.
                var container = new StackLayout
                {
                    Margin = new Thickness(10, 0, 0, 0)
                };
                container.Children.Add(rowLayout);
                container.Children.Add(separator);

                return container;
            });
        }
    }
}
