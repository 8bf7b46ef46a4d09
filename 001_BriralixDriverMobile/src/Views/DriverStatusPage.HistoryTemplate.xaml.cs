/*
 * Builds in code the row template for a list of driver status entries. Each row shows a status
 * icon with an optional connector line, then location, time and status text, then a
 * show/hide-history control. Per-row values bind to the row's own item. The history control's
 * visibility, icon rotation, text and command instead bind to the BindingContext of
 * TrackingHistory, so every row reflects one page-level state. FindStyle supplies the named label
 * styles, looking first in the page's resources and then in the application's.
 */
using FFImageLoading.Svg.Forms;
using Prism.Navigation;
using Xamarin.Forms;
using Briralix.DriverMobile.Services;
using Briralix.DriverMobile.Services.Dto;
using Briralix.DriverMobile.Views.CustomPages;

namespace Briralix.DriverMobile.Views
{
    public partial class DriverStatusPage : CustomContentPage
    {
        private DataTemplate CreateDriverStatusItemTemplate()
        {
            // The factory lambda runs each time the list creates a row, so every row gets its own
            // control instances and nothing inside the lambda is shared between rows.
            return new DataTemplate(() =>
            {
                var itemLayout = new StackLayout { Orientation = StackOrientation.Vertical };

                var itemGrid = new Grid { RowSpacing = 0 };
                // Two auto-height rows: row 0 holds the status block and row 1 the history toggle.
                // RowSpacing 0 keeps them flush.
                itemGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                itemGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                itemGrid.ColumnDefinitions.Add(new ColumnDefinition());

                var statusLayout = new StackLayout
                {
                    Margin = new Thickness(0, 5, 0, 0),
                    HorizontalOptions = LayoutOptions.Start,
                    Orientation = StackOrientation.Horizontal
                };
                Grid.SetRow(statusLayout, 0);

                var iconLayout = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    VerticalOptions = LayoutOptions.Start
                };

                var statusIcon = new SvgCachedImage
                {
                    Margin = new Thickness(0),
                    HeightRequest = 25,
                    WidthRequest = 25
                };
                // The binding targets CachedImage.SourceProperty, which SvgCachedImage inherits,
                // and reads the row item's ImageSource.
                statusIcon.SetBinding(FFImageLoading.Forms.CachedImage.SourceProperty, "ImageSource");
                iconLayout.Children.Add(statusIcon);

                // A BoxView only 1 unit high, rotated 90 degrees, so it draws as a short vertical
                // line under the icon. The item's IsLineVisible decides whether it appears in a
                // given row.
                var connectorLine = new BoxView
                {
                    Margin = new Thickness(0, 20, 0, 10),
                    HeightRequest = 1,
                    Rotation = 90,
                    Color = Color.FromHex("#DDDDDD")
                };
                connectorLine.SetBinding(VisualElement.IsVisibleProperty, "IsLineVisible");
                iconLayout.Children.Add(connectorLine);

                statusLayout.Children.Add(iconLayout);

                var textLayout = new StackLayout { Orientation = StackOrientation.Vertical };

                // FindStyle is called inside the factory, so the style lookup is repeated for
                // every row created.
                var locationLabel = new Label
                {
                    Margin = new Thickness(5, 0, 0, 0),
                    AutomationId = "DriverStatusPageLastKnownLocationValueText",
                    FontSize = 16,
                    HorizontalOptions = LayoutOptions.Start,
                    Style = FindStyle("CustomBoldFontLabel"),
                    TextColor = Color.FromHex("#333333")
                };
                locationLabel.SetBinding(Label.TextProperty, "Location");
                textLayout.Children.Add(locationLabel);

                var timeLabel = new Label
                {
                    Margin = new Thickness(5, 0, 0, 0),
                    AutomationId = "DriverStatusPageLastKnownTimeLabel",
                    FontSize = 16,
                    HorizontalTextAlignment = TextAlignment.Start,
                    Style = FindStyle("CustomRegularFontLabel"),
                    TextColor = Color.FromHex("#333333")
                };
                timeLabel.SetBinding(Label.TextProperty, "Time");
                textLayout.Children.Add(timeLabel);

                var driverStatusLabel = new Label
                {
                    Margin = new Thickness(5, 0, 0, 0),
                    AutomationId = "DriverStatusText",
                    HorizontalTextAlignment = TextAlignment.Start
                };
                driverStatusLabel.SetBinding(Label.TextProperty, "DriverStatus");
                textLayout.Children.Add(driverStatusLabel);

                statusLayout.Children.Add(textLayout);
                itemGrid.Children.Add(statusLayout);

                var historyLayout = new StackLayout
                {
                    Margin = new Thickness(8, 15, 0, 0),
                    HorizontalOptions = LayoutOptions.Start,
                    Orientation = StackOrientation.Horizontal
                };
                Grid.SetRow(historyLayout, 1);
                // This visibility comes from the page-level flag, not the row item. When it is
                // false the whole toggle row is hidden, whatever the item's own
                // IsShowHistoryVisible says.
                historyLayout.SetBinding(VisualElement.IsVisibleProperty,
                    new Binding("BindingContext.IsShowHistoryVisible", source: TrackingHistory));

                var expandIcon = new SvgCachedImage
                {
                    HeightRequest = 25,
                    Source = (ImageSource)new FFImageLoading.Forms.ImageSourceConverter()
                        .ConvertFromInvariantString("resource://Briralix.DriverMobile.Resources.icon_expand_circle.svg"),
                    WidthRequest = 25
                };
                // The icon and the show/hide label both need the item's IsShowHistoryVisible as
                // well as the page-level flag on their parent to be shown.
                expandIcon.SetBinding(VisualElement.IsVisibleProperty, "IsShowHistoryVisible");
                // Rotation is bound to the shared page-level value, so every row's expand icon
                // turns together when that value changes.
                expandIcon.SetBinding(VisualElement.RotationProperty,
                    new Binding("BindingContext.ImageRotation", source: TrackingHistory));
                historyLayout.Children.Add(expandIcon);

                var showHideLayout = new StackLayout { Orientation = StackOrientation.Vertical };
                showHideLayout.SetBinding(VisualElement.IsVisibleProperty, "IsShowHistoryVisible");

                // Every tap passes the constant string "Yes" to ShowHistoryCommand, whichever row
                // was tapped.
                var showHistoryTap = new TapGestureRecognizer { CommandParameter = "Yes" };
                showHistoryTap.SetBinding(TapGestureRecognizer.CommandProperty,
                    new Binding("BindingContext.ShowHistoryCommand", source: TrackingHistory));
                // The recognizer sits on showHideLayout, so tapping the label area runs the
                // command. The expand icon is a sibling outside this layout, so tapping it does
                // nothing.
                showHideLayout.GestureRecognizers.Add(showHistoryTap);

                var showHideLabel = new Label
                {
                    Margin = new Thickness(10, 0, 0, 0),
                    AutomationId = "DriverStatusPageShowHideText",
                    FontSize = 16,
                    HorizontalOptions = LayoutOptions.Start,
                    Style = FindStyle("CustomRegularFontLabel"),
                    TextColor = Color.FromHex("#333333"),
                    TextDecorations = TextDecorations.Underline
                };
                showHideLabel.SetBinding(Label.TextProperty,
                    new Binding("BindingContext.ShowHideHistoryText", source: TrackingHistory));
                showHideLayout.Children.Add(showHideLabel);

                historyLayout.Children.Add(showHideLayout);
                itemGrid.Children.Add(historyLayout);

                itemLayout.Children.Add(itemGrid);
                return itemLayout;
            });
        }

        /// <summary>
        /// Resolves a named Style, letting an entry in the page's own resources override the
        /// application-wide one.
        /// </summary>
        private Style FindStyle(string key)
        {
            // The null check guards pages with no local ResourceDictionary. In that case lookup
            // goes straight to the application resources.
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                // The cast throws if the key exists but holds something other than a Style.
                return (Style)value;
            }

            // This fallback uses the indexer rather than TryGetValue, so a key missing here too
            // raises an exception instead of returning null.
            return (Style)Application.Current.Resources[key];
        }
    }
}
