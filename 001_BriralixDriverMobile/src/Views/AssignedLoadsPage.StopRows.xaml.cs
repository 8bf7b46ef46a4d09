/*
 * Builds, entirely in code, the view tree for one stop row: a root Grid holding two overlapping
 * grids, one with stop details and one with a stop-count summary, each shown or hidden by its own
 * bound flag. Both grids use the same two-column layout: a narrow left column with an indicator
 * icon above a vertical tracking line, built by the two static helpers, and a wide right column
 * with text. Every piece of data arrives through bindings by property name against the row's
 * BindingContext, so those names must match the bound item's properties.
 */
using FFImageLoading.Forms;
using FFImageLoading.Svg.Forms;
using Xamarin.Forms;
using Briralix.DriverMobile.Views.CustomPages;

namespace Briralix.DriverMobile.Views
{
    public partial class AssignedLoadsPage : NavigableContentPage
    {
        private sealed partial class StopRows
        {
            internal sealed partial class StopRowTemplate
            {
                /// <summary>
                /// Builds a new root Grid on each call, so no two rows share view instances; the
                /// object return type fits the Func&lt;object&gt; factory that a Xamarin.Forms
                /// DataTemplate takes.
                /// </summary>
                internal object LoadDataTemplate()
                {
                    var detailGrid = new Grid
                    {
                        Margin = new Thickness(10, 0, 20, 0),
                        BackgroundColor = Color.Transparent,
                        VerticalOptions = LayoutOptions.FillAndExpand
                    };
                    // Hides the whole detail part, indicator column included, when IsDetailVisible
                    // is false.
                    detailGrid.SetBinding(VisualElement.IsVisibleProperty, "IsDetailVisible");
                    // Star widths split the space 1:9: in a 360-unit row, the 10 and 20 side
                    // margins leave 330, so the indicator column gets 33 and the text column 297.
                    detailGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                    detailGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(9, GridUnitType.Star) });

                    var detailIndicatorStack = new StackLayout
                    {
                        Margin = new Thickness(0),
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        Spacing = 0,
                        VerticalOptions = LayoutOptions.FillAndExpand
                    };
                    // Row 0 and column 0 are the defaults; setting them explicitly keeps the
                    // placement clear next to the column 1 stack below.
                    Grid.SetRow(detailIndicatorStack, 0);
                    Grid.SetColumn(detailIndicatorStack, 0);
                    // The icon goes in before the line, so the line hangs below it; Spacing 0 on
                    // this stack lets the line touch the icon with no gap.
                    detailIndicatorStack.Children.Add(CreateIndicatorIcon());
                    detailIndicatorStack.Children.Add(CreateTrackingLine());
                    detailGrid.Children.Add(detailIndicatorStack);

                    var detailInfoStack = new StackLayout
                    {
                        Margin = new Thickness(0),
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        Orientation = StackOrientation.Vertical,
                        VerticalOptions = LayoutOptions.FillAndExpand
                    };
                    Grid.SetRow(detailInfoStack, 0);
                    Grid.SetColumn(detailInfoStack, 1);

                    var cityLabel = new Label
                    {
                        AutomationId = "MoveDetailsStartMovePickupCity",
                        FontAttributes = FontAttributes.Bold,
                        FontSize = 20,
                        TextColor = Color.FromRgb(0x33, 0x33, 0x33)
                    };
                    // CityStateCode fills the bold heading above the stop details.
                    cityLabel.SetBinding(Label.TextProperty, "CityStateCode");
                    detailInfoStack.Children.Add(cityLabel);

                    // The 20-unit bottom padding adds height to the row, and the FillAndExpand
                    // tracking line in column 0 stretches across it, so the line keeps running
                    // down past the text.
                    var stopStack = new StackLayout
                    {
                        Padding = new Thickness(0, 0, 0, 20),
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        Orientation = StackOrientation.Vertical
                    };

                    var stopTypeLabel = new Label
                    {
                        AutomationId = "MoveDetailsStartMovePickupCity",
                        FontAttributes = FontAttributes.Bold,
                        FontSize = 14
                    };
                    // The stop type text comes from the item's Text property, and its color from
                    // StopTypeTextColor, so each stop type can have its own color.
                    stopTypeLabel.SetBinding(Label.TextProperty, "Text");
                    stopTypeLabel.SetBinding(Label.TextColorProperty, "StopTypeTextColor");
                    stopStack.Children.Add(stopTypeLabel);

                    var timeWindowStack = new StackLayout
                    {
                        Orientation = StackOrientation.Horizontal
                    };

                    // The time window and the appointment text are spans of one FormattedString,
                    // so the appointment text follows the window inline in a single label instead
                    // of wrapping as a separate view.
                    var timeWindowSpan = new Span
                    {
                        FontAttributes = FontAttributes.Bold,
                        FontSize = 14
                    };
                    timeWindowSpan.SetBinding(Span.TextProperty, "TimeWindow");
                    timeWindowSpan.SetBinding(Span.TextColorProperty, "PickUpTextColor");

                    // Unlike the time window span, this span has a fixed red color and only its
                    // text is bound.
                    var appointmentSpan = new Span
                    {
                        FontAttributes = FontAttributes.Bold,
                        FontSize = 14,
                        TextColor = Color.FromRgb(0xCC, 0x00, 0x00)
                    };
                    appointmentSpan.SetBinding(Span.TextProperty, "AppointmentText");

                    var timeWindowText = new FormattedString();
                    timeWindowText.Spans.Add(timeWindowSpan);
                    timeWindowText.Spans.Add(appointmentSpan);

                    var timeWindowLabel = new Label
                    {
                        AutomationId = "MoveDetailsSelectedLoadPickupTimeWindow",
                        FontAttributes = FontAttributes.Bold,
                        FontSize = 14,
                        VerticalOptions = LayoutOptions.Center,
                        VerticalTextAlignment = TextAlignment.Center,
                        FormattedText = timeWindowText
                    };
                    timeWindowStack.Children.Add(timeWindowLabel);

                    // The 20x20 icon sits to the right of the time window label in the horizontal
                    // stack; its image source is bound to IsFirstStop.
                    var firstStopIcon = new SvgCachedImage
                    {
                        Margin = new Thickness(0),
                        HeightRequest = 20,
                        HorizontalOptions = LayoutOptions.End,
                        VerticalOptions = LayoutOptions.Start,
                        WidthRequest = 20
                    };
                    firstStopIcon.SetBinding(CachedImage.SourceProperty, "IsFirstStop");
                    timeWindowStack.Children.Add(firstStopIcon);

                    stopStack.Children.Add(timeWindowStack);
                    detailInfoStack.Children.Add(stopStack);
                    detailGrid.Children.Add(detailInfoStack);

                    // Same margins and the same 1:9 columns as the detail grid, so the indicator
                    // column and text line up whichever grid a row shows.
                    var stopCountGrid = new Grid
                    {
                        Margin = new Thickness(10, 0, 20, 0),
                        BackgroundColor = Color.Transparent,
                        VerticalOptions = LayoutOptions.FillAndExpand
                    };
                    // Hidden unless IsStopCountVisible is true; together with IsDetailVisible this
                    // flag decides which of the two overlapping grids is seen.
                    stopCountGrid.SetBinding(VisualElement.IsVisibleProperty, "IsStopCountVisible");
                    stopCountGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                    stopCountGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(9, GridUnitType.Star) });

                    var stopCountIndicatorStack = new StackLayout
                    {
                        Margin = new Thickness(0),
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        Spacing = 0,
                        VerticalOptions = LayoutOptions.FillAndExpand
                    };
                    Grid.SetRow(stopCountIndicatorStack, 0);
                    Grid.SetColumn(stopCountIndicatorStack, 0);
                    stopCountIndicatorStack.Children.Add(CreateIndicatorIcon());
                    stopCountIndicatorStack.Children.Add(CreateTrackingLine());
                    stopCountGrid.Children.Add(stopCountIndicatorStack);

                    // Placed straight into column 1 with no wrapping stack, since this grid shows
                    // only the single StopsCountText line.
                    var stopCountLabel = new Label
                    {
                        Margin = new Thickness(0),
                        AutomationId = "MoveDetailsStartMovePickupCity",
                        FontAttributes = FontAttributes.Bold,
                        FontSize = 14,
                        TextColor = Color.FromRgb(0x33, 0x33, 0x33)
                    };
                    Grid.SetRow(stopCountLabel, 0);
                    Grid.SetColumn(stopCountLabel, 1);
                    stopCountLabel.SetBinding(Label.TextProperty, "StopsCountText");
                    stopCountGrid.Children.Add(stopCountLabel);

                    // The root has no row or column definitions, so both grids land in the same
                    // single cell and draw on top of each other; if both flags are true, both show
                    // at once.
                    var root = new Grid();
                    root.Children.Add(detailGrid);
                    root.Children.Add(stopCountGrid);
                    return root;
                }

                /// <summary>
                /// Returns a fresh 24x24 image on each call, because a view can have only one
                /// parent and each indicator column needs its own; the source comes from
                /// IndicatorIcon.
                /// </summary>
                private static SvgCachedImage CreateIndicatorIcon()
                {
                    var icon = new SvgCachedImage
                    {
                        HeightRequest = 24,
                        HorizontalOptions = LayoutOptions.CenterAndExpand,
                        VerticalOptions = LayoutOptions.Center,
                        WidthRequest = 24
                    };
                    icon.SetBinding(CachedImage.SourceProperty, "IndicatorIcon");
                    return icon;
                }

                /// <summary>
                /// Returns a fresh 3-unit-wide grey bar that stretches to fill the height left in
                /// its stack; TrackingBoxViewVisible lets a row hide this connector while keeping
                /// its icon.
                /// </summary>
                private static BoxView CreateTrackingLine()
                {
                    var line = new BoxView
                    {
                        BackgroundColor = Color.FromRgb(0xDD, 0xDD, 0xDD),
                        HorizontalOptions = LayoutOptions.Center,
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        WidthRequest = 3
                    };
                    line.SetBinding(VisualElement.IsVisibleProperty, "TrackingBoxViewVisible");
                    return line;
                }
            }
        }
    }
}
