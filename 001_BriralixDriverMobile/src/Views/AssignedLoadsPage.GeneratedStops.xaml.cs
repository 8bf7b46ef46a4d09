/*
 * Builds, on each call, the view for one stop row: a vertical root StackLayout holding a detail
 * grid above a stop-count grid. Each grid has two columns, with an icon and a thin vertical track
 * line on the left and text on the right. All content comes from bindings by property name,
 * resolved against whatever binding context the returned view later receives. Each grid's
 * visibility follows its own bound flag, so a row can show a stop's details, a stop-count summary,
 * both or neither. Nothing is shared between calls: every control, binding and column definition
 * is created fresh, configured, and then added to its parent.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FFImageLoading.Forms;
using FFImageLoading.Svg.Forms;
using Briralix.DriverMobile.Views.CustomPages;

namespace Briralix.DriverMobile.Views
{
    public partial class AssignedLoadsPage : NavigableContentPage
    {
        private sealed partial class GeneratedStopRows
        {
            internal sealed partial class GeneratedStopRowTemplate
            {
                /// <summary>
                /// Creates and wires the whole row tree, then returns its root as object. Leaf
                /// controls are built first and containers last, so each child is fully configured
                /// before it is added. Calling it twice yields two independent trees whose bindings
                /// are separate objects, so one row's binding context never affects another.
                /// </summary>
                internal object LoadDataTemplate()
                {
                    // This binding is created here but applied only later, to the detail grid's
                    // IsVisible. A false IsDetailVisible therefore hides the icon, the track line
                    // and every detail label at once.
                    BindingExtension detailVisibleExtension;
                    (detailVisibleExtension = new BindingExtension()).Path = "IsDetailVisible";
                    // ProvideValue turns the markup extension into a plain Binding that SetBinding
                    // can take; no service provider is passed, so only the Path set above shapes
                    // it.
                    BindingBase detailVisibleBinding = ((IMarkupExtension<BindingBase>)detailVisibleExtension).ProvideValue(null);
                    // Star widths split the detail grid's free width 1:9. With a 340-unit row, the
                    // 10 and 20 margins leave 310; the 10 column spacing leaves 300, so the
                    // indicator column gets 30 and the content column 270.
                    ColumnDefinition indicatorColumn = new ColumnDefinition();
                    indicatorColumn.SetValue(ColumnDefinition.WidthProperty, new GridLengthTypeConverter().ConvertFromInvariantString("1*"));
                    ColumnDefinition contentColumn = new ColumnDefinition();
                    contentColumn.SetValue(ColumnDefinition.WidthProperty, new GridLengthTypeConverter().ConvertFromInvariantString("9*"));
                    // The icon source comes from the bound IndicatorIcon value, so the view model
                    // decides which SVG a stop shows.
                    BindingExtension indicatorIconExtension;
                    (indicatorIconExtension = new BindingExtension()).Path = "IndicatorIcon";
                    BindingBase indicatorIconBinding = ((IMarkupExtension<BindingBase>)indicatorIconExtension).ProvideValue(null);
                    // A fixed 24 by 24 request keeps the icon the same size in every row, whatever
                    // the SVG's own dimensions.
                    SvgCachedImage indicatorIcon;
                    ((BindableObject)(indicatorIcon = new SvgCachedImage())).SetValue(VisualElement.HeightRequestProperty, 24.0);
                    ((BindableObject)indicatorIcon).SetValue(View.HorizontalOptionsProperty, LayoutOptions.CenterAndExpand);
                    ((BindableObject)indicatorIcon).SetBinding(CachedImage.SourceProperty, indicatorIconBinding);
                    ((BindableObject)indicatorIcon).SetValue(View.VerticalOptionsProperty, LayoutOptions.Center);
                    ((BindableObject)indicatorIcon).SetValue(VisualElement.WidthRequestProperty, 24.0);
                    // TrackingBoxViewVisible controls only the line under the icon, independently
                    // of the icon itself.
                    BindingExtension trackingLineExtension;
                    (trackingLineExtension = new BindingExtension()).Path = "TrackingBoxViewVisible";
                    BindingBase trackingLineBinding = ((IMarkupExtension<BindingBase>)trackingLineExtension).ProvideValue(null);
                    // A 3-unit-wide gray BoxView that is centered horizontally and stretched
                    // vertically, drawing a thin rule down the indicator column.
                    BoxView trackingLine;
                    ((BindableObject)(trackingLine = new BoxView())).SetValue(VisualElement.BackgroundColorProperty, new Color(0.8666666746139526, 0.8666666746139526, 0.8666666746139526, 1.0));
                    ((BindableObject)trackingLine).SetValue(View.HorizontalOptionsProperty, LayoutOptions.Center);
                    ((BindableObject)trackingLine).SetBinding(VisualElement.IsVisibleProperty, trackingLineBinding);
                    ((BindableObject)trackingLine).SetValue(View.VerticalOptionsProperty, LayoutOptions.FillAndExpand);
                    ((BindableObject)trackingLine).SetValue(VisualElement.WidthRequestProperty, 3.0);
                    // Grid.Row 0 and Grid.Column 0 are attached values read by the detail grid
                    // once this layout is added to it. Spacing 0 lets the track line start
                    // directly under the icon with no gap.
                    StackLayout indicatorLayout;
                    ((BindableObject)(indicatorLayout = new StackLayout())).SetValue(Grid.RowProperty, 0);
                    ((BindableObject)indicatorLayout).SetValue(Grid.ColumnProperty, 0);
                    ((BindableObject)indicatorLayout).SetValue(View.MarginProperty, new Thickness(0.0, 0.0, 0.0, 0.0));
                    ((BindableObject)indicatorLayout).SetValue(View.HorizontalOptionsProperty, LayoutOptions.FillAndExpand);
                    ((BindableObject)indicatorLayout).SetValue(StackLayout.SpacingProperty, 0.0);
                    ((BindableObject)indicatorLayout).SetValue(View.VerticalOptionsProperty, LayoutOptions.FillAndExpand);
                    // The order matters: the icon is added first so it sits on top and the track
                    // line fills the height below it.
                    indicatorLayout.Children.Add(indicatorIcon);
                    indicatorLayout.Children.Add(trackingLine);
                    // CityStateCode is the row's heading text, bold at size 20, larger than every
                    // other label in the row.
                    BindingExtension cityStateExtension;
                    (cityStateExtension = new BindingExtension()).Path = "CityStateCode";
                    BindingBase cityStateBinding = ((IMarkupExtension<BindingBase>)cityStateExtension).ProvideValue(null);
                    // The text color is fixed rather than bound, unlike the stop type label below.
                    Label cityStateLabel;
                    ((BindableObject)(cityStateLabel = new Label())).SetValue(Element.AutomationIdProperty, "MoveDetailsStartMovePickupCity");
                    ((BindableObject)cityStateLabel).SetValue(Label.FontAttributesProperty, new FontAttributesConverter().ConvertFromInvariantString("Bold"));
                    ((BindableObject)cityStateLabel).SetValue(Label.FontSizeProperty, new FontSizeConverter().ConvertFromInvariantString("20"));
                    ((BindableObject)cityStateLabel).SetBinding(Label.TextProperty, cityStateBinding);
                    ((BindableObject)cityStateLabel).SetValue(Label.TextColorProperty, new Color(0.20000000298023224, 0.20000000298023224, 0.20000000298023224, 1.0));
                    // This is the right-hand column (Grid.Column 1). It stacks the heading and the
                    // stop-info block vertically with 4 units between them.
                    StackLayout detailLayout;
                    ((BindableObject)(detailLayout = new StackLayout())).SetValue(Grid.RowProperty, 0);
                    ((BindableObject)detailLayout).SetValue(Grid.ColumnProperty, 1);
                    ((BindableObject)detailLayout).SetValue(View.MarginProperty, new Thickness(0.0, 0.0, 0.0, 0.0));
                    ((BindableObject)detailLayout).SetValue(View.HorizontalOptionsProperty, LayoutOptions.FillAndExpand);
                    ((BindableObject)detailLayout).SetValue(StackLayout.OrientationProperty, StackOrientation.Vertical);
                    ((BindableObject)detailLayout).SetValue(StackLayout.SpacingProperty, 4.0);
                    ((BindableObject)detailLayout).SetValue(View.VerticalOptionsProperty, LayoutOptions.FillAndExpand);
                    // The heading is added first, so it sits above the stop-info block that is
                    // added at the end of the detail part.
                    detailLayout.Children.Add(cityStateLabel);
                    // The Path "Text" reads a property named Text on the binding context; here it
                    // holds the stop type line.
                    BindingExtension stopTypeTextExtension;
                    (stopTypeTextExtension = new BindingExtension()).Path = "Text";
                    BindingBase stopTypeTextBinding = ((IMarkupExtension<BindingBase>)stopTypeTextExtension).ProvideValue(null);
                    // Both the text and its color are bound, so the view model can color each stop
                    // type differently; the property must provide a value that Label.TextColor
                    // accepts.
                    BindingExtension stopTypeColorExtension;
                    (stopTypeColorExtension = new BindingExtension()).Path = "StopTypeTextColor";
                    BindingBase stopTypeColorBinding = ((IMarkupExtension<BindingBase>)stopTypeColorExtension).ProvideValue(null);
                    Label stopTypeLabel;
                    ((BindableObject)(stopTypeLabel = new Label())).SetValue(Element.AutomationIdProperty, "MoveDetailsStartMovePickupCity");
                    ((BindableObject)stopTypeLabel).SetValue(Label.FontAttributesProperty, new FontAttributesConverter().ConvertFromInvariantString("Bold"));
                    ((BindableObject)stopTypeLabel).SetValue(Label.FontSizeProperty, new FontSizeConverter().ConvertFromInvariantString("14"));
                    ((BindableObject)stopTypeLabel).SetBinding(Label.TextProperty, stopTypeTextBinding);
                    ((BindableObject)stopTypeLabel).SetBinding(Label.TextColorProperty, stopTypeColorBinding);
                    // This inner vertical stack groups the stop type, the time window line and a
                    // bottom spacer under the heading.
                    StackLayout stopInfoLayout;
                    ((BindableObject)(stopInfoLayout = new StackLayout())).SetValue(Xamarin.Forms.Layout.PaddingProperty, new Thickness(0.0, 0.0, 0.0, 0.0));
                    ((BindableObject)stopInfoLayout).SetValue(View.HorizontalOptionsProperty, LayoutOptions.FillAndExpand);
                    ((BindableObject)stopInfoLayout).SetValue(StackLayout.OrientationProperty, StackOrientation.Vertical);
                    ((BindableObject)stopInfoLayout).SetValue(StackLayout.SpacingProperty, 4.0);
                    stopInfoLayout.Children.Add(stopTypeLabel);
                    // The time window and appointment text share one label through spans, so they
                    // flow together on one line and wrap as one text.
                    BindingExtension timeWindowExtension;
                    (timeWindowExtension = new BindingExtension()).Path = "TimeWindow";
                    BindingBase timeWindowBinding = ((IMarkupExtension<BindingBase>)timeWindowExtension).ProvideValue(null);
                    BindingExtension appointmentExtension;
                    (appointmentExtension = new BindingExtension()).Path = "AppointmentText";
                    BindingBase appointmentBinding = ((IMarkupExtension<BindingBase>)appointmentExtension).ProvideValue(null);
                    // The appointment span is fixed in red and bold, so it stands out next to the
                    // black time window text.
                    Span appointmentSpan;
                    ((BindableObject)(appointmentSpan = new Span())).SetValue(Element.AutomationIdProperty, "MoveDetailsSelectedLoadAppointmentText");
                    ((BindableObject)appointmentSpan).SetValue(Span.FontAttributesProperty, new FontAttributesConverter().ConvertFromInvariantString("Bold"));
                    ((BindableObject)appointmentSpan).SetValue(Span.FontSizeProperty, new FontSizeConverter().ConvertFromInvariantString("14"));
                    ((BindableObject)appointmentSpan).SetBinding(Span.TextProperty, appointmentBinding);
                    ((BindableObject)appointmentSpan).SetValue(Span.TextColorProperty, new Color(0.800000011920929, 0.0, 0.0, 1.0));
                    // The time window span uses fixed black; only its text is bound.
                    Span timeWindowSpan;
                    ((BindableObject)(timeWindowSpan = new Span())).SetValue(Element.AutomationIdProperty, "MoveDetailsSelectedLoaTimeWindow");
                    ((BindableObject)timeWindowSpan).SetValue(Span.FontAttributesProperty, new FontAttributesConverter().ConvertFromInvariantString("Bold"));
                    ((BindableObject)timeWindowSpan).SetValue(Span.FontSizeProperty, new FontSizeConverter().ConvertFromInvariantString("14"));
                    ((BindableObject)timeWindowSpan).SetBinding(Span.TextProperty, timeWindowBinding);
                    ((BindableObject)timeWindowSpan).SetValue(Span.TextColorProperty, Color.Black);
                    // Spans render in the order they are added, so the text reads as the time
                    // window followed immediately by the appointment text. Any separating space
                    // has to come from the bound strings, because none is added here.
                    FormattedString timeWindowText;
                    (timeWindowText = new FormattedString()).Spans.Add(timeWindowSpan);
                    timeWindowText.Spans.Add(appointmentSpan);
                    // Only FormattedText is set on this label; it takes its font and color from
                    // the spans, not from Label properties.
                    Label timeWindowLabel;
                    ((BindableObject)(timeWindowLabel = new Label())).SetValue(Element.AutomationIdProperty, "MoveDetailsSelectedLoadPickupTimeWindow");
                    ((BindableObject)timeWindowLabel).SetValue(Label.FormattedTextProperty, timeWindowText);
                    stopInfoLayout.Children.Add(timeWindowLabel);
                    // A transparent 20-unit-high BoxView adds a fixed gap under the time window.
                    // This gap is always present while the detail grid is visible.
                    BoxView spacer;
                    ((BindableObject)(spacer = new BoxView())).SetValue(VisualElement.HeightRequestProperty, 20.0);
                    ((BindableObject)spacer).SetValue(View.HorizontalOptionsProperty, LayoutOptions.FillAndExpand);
                    ((BindableObject)spacer).SetValue(BoxView.ColorProperty, Color.Transparent);
                    stopInfoLayout.Children.Add(spacer);
                    // The stop-info block is added after the heading, which completes the
                    // right-hand column.
                    detailLayout.Children.Add(stopInfoLayout);
                    // The margin leaves 10 units on the left and 20 on the right, and the column
                    // spacing puts 10 units between the indicator and the content columns.
                    // Visibility is bound to IsDetailVisible through the binding created at the
                    // start.
                    Grid detailGrid;
                    ((BindableObject)(detailGrid = new Grid())).SetValue(View.MarginProperty, new Thickness(10.0, 0.0, 20.0, 0.0));
                    ((BindableObject)detailGrid).SetValue(VisualElement.BackgroundColorProperty, Color.Transparent);
                    ((BindableObject)detailGrid).SetValue(Grid.ColumnSpacingProperty, 10.0);
                    ((BindableObject)detailGrid).SetValue(View.HorizontalOptionsProperty, LayoutOptions.FillAndExpand);
                    ((BindableObject)detailGrid).SetBinding(VisualElement.IsVisibleProperty, detailVisibleBinding);
                    ((BindableObject)detailGrid).SetValue(View.VerticalOptionsProperty, LayoutOptions.FillAndExpand);
                    ((DefinitionCollection<ColumnDefinition>)detailGrid.ColumnDefinitions).Add(indicatorColumn);
                    ((DefinitionCollection<ColumnDefinition>)detailGrid.ColumnDefinitions).Add(contentColumn);
                    // The children carry no position arguments here; their Grid.Row and
                    // Grid.Column values were set earlier as attached properties.
                    detailGrid.Children.Add(indicatorLayout);
                    detailGrid.Children.Add(detailLayout);
                    // The second grid repeats the detail grid's two-column pattern for a summary
                    // line. Its visibility follows IsStopCountVisible, independently of
                    // IsDetailVisible.
                    BindingExtension stopCountVisibleExtension;
                    (stopCountVisibleExtension = new BindingExtension()).Path = "IsStopCountVisible";
                    BindingBase stopCountVisibleBinding = ((IMarkupExtension<BindingBase>)stopCountVisibleExtension).ProvideValue(null);
                    ColumnDefinition stopCountIndicatorColumn = new ColumnDefinition();
                    stopCountIndicatorColumn.SetValue(ColumnDefinition.WidthProperty, new GridLengthTypeConverter().ConvertFromInvariantString("1*"));
                    ColumnDefinition stopCountContentColumn = new ColumnDefinition();
                    stopCountContentColumn.SetValue(ColumnDefinition.WidthProperty, new GridLengthTypeConverter().ConvertFromInvariantString("9*"));
                    // The same IndicatorIcon and TrackingBoxViewVisible paths are bound again with
                    // new binding objects. Both grids therefore show the same icon and the same
                    // line state for a given binding context.
                    BindingExtension stopCountIconExtension;
                    (stopCountIconExtension = new BindingExtension()).Path = "IndicatorIcon";
                    BindingBase stopCountIconBinding = ((IMarkupExtension<BindingBase>)stopCountIconExtension).ProvideValue(null);
                    SvgCachedImage stopCountIcon;
                    ((BindableObject)(stopCountIcon = new SvgCachedImage())).SetValue(VisualElement.HeightRequestProperty, 24.0);
                    ((BindableObject)stopCountIcon).SetValue(View.HorizontalOptionsProperty, LayoutOptions.CenterAndExpand);
                    ((BindableObject)stopCountIcon).SetBinding(CachedImage.SourceProperty, stopCountIconBinding);
                    ((BindableObject)stopCountIcon).SetValue(View.VerticalOptionsProperty, LayoutOptions.Center);
                    ((BindableObject)stopCountIcon).SetValue(VisualElement.WidthRequestProperty, 24.0);
                    BindingExtension stopCountTrackingExtension;
                    (stopCountTrackingExtension = new BindingExtension()).Path = "TrackingBoxViewVisible";
                    BindingBase stopCountTrackingBinding = ((IMarkupExtension<BindingBase>)stopCountTrackingExtension).ProvideValue(null);
                    BoxView stopCountTrackingLine;
                    ((BindableObject)(stopCountTrackingLine = new BoxView())).SetValue(VisualElement.BackgroundColorProperty, new Color(0.8666666746139526, 0.8666666746139526, 0.8666666746139526, 1.0));
                    ((BindableObject)stopCountTrackingLine).SetValue(View.HorizontalOptionsProperty, LayoutOptions.Center);
                    ((BindableObject)stopCountTrackingLine).SetBinding(VisualElement.IsVisibleProperty, stopCountTrackingBinding);
                    ((BindableObject)stopCountTrackingLine).SetValue(View.VerticalOptionsProperty, LayoutOptions.FillAndExpand);
                    ((BindableObject)stopCountTrackingLine).SetValue(VisualElement.WidthRequestProperty, 3.0);
                    // Its settings mirror the detail indicator layout: column 0 and zero spacing,
                    // so the line starts directly under the icon.
                    StackLayout stopCountIndicatorLayout;
                    ((BindableObject)(stopCountIndicatorLayout = new StackLayout())).SetValue(Grid.RowProperty, 0);
                    ((BindableObject)stopCountIndicatorLayout).SetValue(Grid.ColumnProperty, 0);
                    ((BindableObject)stopCountIndicatorLayout).SetValue(View.MarginProperty, new Thickness(0.0, 0.0, 0.0, 0.0));
                    ((BindableObject)stopCountIndicatorLayout).SetValue(View.HorizontalOptionsProperty, LayoutOptions.FillAndExpand);
                    ((BindableObject)stopCountIndicatorLayout).SetValue(StackLayout.SpacingProperty, 0.0);
                    ((BindableObject)stopCountIndicatorLayout).SetValue(View.VerticalOptionsProperty, LayoutOptions.FillAndExpand);
                    stopCountIndicatorLayout.Children.Add(stopCountIcon);
                    stopCountIndicatorLayout.Children.Add(stopCountTrackingLine);
                    BindingExtension stopsCountTextExtension;
                    (stopsCountTextExtension = new BindingExtension()).Path = "StopsCountText";
                    BindingBase stopsCountTextBinding = ((IMarkupExtension<BindingBase>)stopsCountTextExtension).ProvideValue(null);
                    // The count label goes straight into column 1 with no wrapping stack. The row
                    // height is then set by one line of size-14 text or by the 24-unit icon,
                    // whichever is taller.
                    Label stopsCountLabel;
                    ((BindableObject)(stopsCountLabel = new Label())).SetValue(Grid.RowProperty, 0);
                    ((BindableObject)stopsCountLabel).SetValue(Grid.ColumnProperty, 1);
                    ((BindableObject)stopsCountLabel).SetValue(View.MarginProperty, new Thickness(0.0, 0.0, 0.0, 0.0));
                    ((BindableObject)stopsCountLabel).SetValue(Element.AutomationIdProperty, "MoveDetailsStartMovePickupCity");
                    ((BindableObject)stopsCountLabel).SetValue(Label.FontAttributesProperty, new FontAttributesConverter().ConvertFromInvariantString("Bold"));
                    ((BindableObject)stopsCountLabel).SetValue(Label.FontSizeProperty, new FontSizeConverter().ConvertFromInvariantString("14"));
                    ((BindableObject)stopsCountLabel).SetBinding(Label.TextProperty, stopsCountTextBinding);
                    ((BindableObject)stopsCountLabel).SetValue(Label.TextColorProperty, new Color(0.20000000298023224, 0.20000000298023224, 0.20000000298023224, 1.0));
                    // Unlike the detail grid, no ColumnSpacing or HorizontalOptions is set, so the
                    // Grid defaults apply. The 1:9 split therefore works on a slightly different
                    // free width than in the detail grid.
                    Grid stopCountGrid;
                    ((BindableObject)(stopCountGrid = new Grid())).SetValue(View.MarginProperty, new Thickness(10.0, 0.0, 20.0, 0.0));
                    ((BindableObject)stopCountGrid).SetValue(VisualElement.BackgroundColorProperty, Color.Transparent);
                    ((BindableObject)stopCountGrid).SetBinding(VisualElement.IsVisibleProperty, stopCountVisibleBinding);
                    ((BindableObject)stopCountGrid).SetValue(View.VerticalOptionsProperty, LayoutOptions.FillAndExpand);
                    ((DefinitionCollection<ColumnDefinition>)stopCountGrid.ColumnDefinitions).Add(stopCountIndicatorColumn);
                    ((DefinitionCollection<ColumnDefinition>)stopCountGrid.ColumnDefinitions).Add(stopCountContentColumn);
                    stopCountGrid.Children.Add(stopCountIndicatorLayout);
                    stopCountGrid.Children.Add(stopsCountLabel);
                    // The root uses StackLayout's default vertical orientation, so the detail grid
                    // is stacked above the stop-count grid. A hidden grid takes no space, and the
                    // other one moves up in its place.
                    StackLayout rootLayout = new StackLayout();
                    rootLayout.Children.Add(detailGrid);
                    rootLayout.Children.Add(stopCountGrid);
                    // Attaching a new name scope gives this row tree its own scope for element
                    // names, separate from the page and from other rows built by this method.
                    Xamarin.Forms.Internals.NameScope nameScope = new Xamarin.Forms.Internals.NameScope();
                    Xamarin.Forms.Internals.NameScope.SetNameScope(rootLayout, nameScope);
                    // The root is returned as object, and the caller uses it as the row's view.
                    return rootLayout;
                }
            }
        }
    }
}
