/*
 * Builds the driver status page in code: a title bar with a close tap, a ten-row grid of status
 * choices, break intervals, reason selectors and description editors, a bound tracking history
 * list, and an update button. Nearly all visible state and every action come from bindings to
 * property and command paths on the view model that Prism's locator attaches. Helper factories
 * build the repeated pieces. They hand the reason labels and description editors back through out
 * parameters into fields, which the tap handlers later animate and focus. Those fields are set
 * only inside InitializeComponent, so the handlers depend on construction having finished.
 */
using System;
using System.Collections.Generic;
using FFImageLoading.Svg.Forms;
using Prism.Mvvm;
using Prism.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Briralix.DriverMobile.CustomElements;
using Briralix.DriverMobile.Views.ControlTemplates;

namespace Briralix.DriverMobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DriverStatusPage : CustomPages.CustomContentPage
    {
        /// <summary>
        /// Assigned through the out parameters of CreateReasonSelector and CreateDescriptionFrame,
        /// and null until InitializeComponent has run.
        /// </summary>
        private Label Reasons;
        private BorderlessEditor OnBreakDescription;
        private Label DelayReasons;
        private BorderlessEditor DelayDescription;
        /// <summary>
        /// Rows come from BindableLayout over the bound TrackingHistory path, with one templated
        /// view per item.
        /// </summary>
        private StackLayout TrackingHistory;

        /// <summary>Whether the driver has written a break or delay description.</summary>
        private bool ContainsAnyContent => !string.IsNullOrEmpty(OnBreakDescription.Text) || !string.IsNullOrEmpty(DelayDescription.Text);

        public DriverStatusPage()
        {
            InitializeComponent();

            // Keeps content inside the iOS safe area; InitializeComponent also gives iOS a 40-unit
            // top padding.
            Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(On<Xamarin.Forms.PlatformConfiguration.iOS>(), true);
        }

        /// <summary>
        /// Builds the whole visual tree and assigns Content last. Autowiring is set first so
        /// bindings resolve against the view model. The status grid has ten rows, with rows 2 and 4
        /// star-sized and the rest Auto. Children are placed with Grid.SetRow from 0 to 9 in
        /// display order, so adding a row means shifting every later index.
        /// </summary>
        private void InitializeComponent()
        {
            ViewModelLocator.SetAutowireViewModel(this, true);
            Padding = new OnPlatform<Thickness>
            {
                Platforms =
                {
                    new Xamarin.Forms.On { Platform = new List<string> { Device.iOS }, Value = new Thickness(0, 40, 0, 0) }
                }
            };

            // Title bar
            var titleLabel = new Label
            {
                Margin = new Thickness(10, 10, 0, 0),
                AutomationId = "DriverStatusTitleBarText",
                FontAttributes = FontAttributes.Bold,
                FontSize = 20,
                Style = GetResource<Style>("CustomBoldFontLabel"),
                VerticalOptions = LayoutOptions.Center
            };
            titleLabel.SetBinding(Label.TextProperty, "TitleBarText");

            var closeArea = new StackLayout
            {
                Margin = new Thickness(0, 10, 15, 0),
                AutomationId = "DriverStatusTitleBarFrame",
                HeightRequest = 50,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.Center
            };
            closeArea.GestureRecognizers.Add(CreateTapGesture("CloseCommand", null));
            closeArea.Children.Add(CreateSvgImage("resource://Briralix.DriverMobile.Resources.cancel_grey.svg", 16));

            var titleBar = new StackLayout
            {
                Margin = new Thickness(0, 10, 0, 0),
                BackgroundColor = Color.White,
                Orientation = StackOrientation.Horizontal
            };
            titleBar.Children.Add(titleLabel);
            titleBar.Children.Add(closeArea);

            // Status selection
            var statusGrid = new Grid
            {
                Margin = new Thickness(10, 15, 15, 0),
                RowSpacing = 0
            };
            statusGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            statusGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            statusGrid.RowDefinitions.Add(new RowDefinition());
            statusGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            statusGrid.RowDefinitions.Add(new RowDefinition());
            statusGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            statusGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            statusGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            statusGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            statusGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            statusGrid.ColumnDefinitions.Add(new ColumnDefinition());

            var drivingRow = CreateStatusRow("Driving", new Thickness(0), LayoutOptions.CenterAndExpand);
            drivingRow.HeightRequest = 40;
            Grid.SetRow(drivingRow, 0);
            statusGrid.Children.Add(drivingRow);

            var onBreakRow = CreateStatusRow("OnBreak", new Thickness(0, 23, 0, 10), LayoutOptions.Fill);
            Grid.SetRow(onBreakRow, 1);
            statusGrid.Children.Add(onBreakRow);

            var howLongRow = new StackLayout { Margin = new Thickness(0, 5, 0, 0) };
            howLongRow.GestureRecognizers.Add(CreateTapGesture("SelectStatusCommand", "OnBreak"));
            var howLongLabel = new Label
            {
                Margin = new Thickness(5, 0, 0, 10),
                AutomationId = "DriverStatusOnHowLongBreakText",
                FontSize = 16,
                Style = GetResource<Style>("CustomBoldFontLabel"),
                TextColor = Color.Black
            };
            howLongLabel.SetBinding(VisualElement.IsVisibleProperty, "IsOnBreakActive");
            howLongLabel.SetBinding(Label.TextProperty, "HowLongText");
            howLongRow.Children.Add(howLongLabel);
            Grid.SetRow(howLongRow, 2);
            statusGrid.Children.Add(howLongRow);

            var breakIntervals = new SegmentedControl
            {
                Margin = new Thickness(5, 10, 0, 0),
                AutomationId = "DriverStatusPageSegmentedContol"
            };
            breakIntervals.SetValue(SegmentedControl.HeightProperty, 36d);
            breakIntervals.SetValue(SegmentedControl.BackgroundColorProperty, Color.FromHex("#FFFFFF"));
            breakIntervals.SetValue(SegmentedControl.BackgroundColorSelectedProperty, Color.FromHex("#0091EA"));
            breakIntervals.SetValue(SegmentedControl.CornerRadiusProperty, 0d);
            breakIntervals.SetValue(SegmentedControl.FontAttributesProperty, FontAttributes.Bold);
            breakIntervals.SetValue(SegmentedControl.FontAttributesSelectedProperty, FontAttributes.Bold);
            breakIntervals.SetValue(SegmentedControl.FontSizeProperty, 13d);
            breakIntervals.SetValue(SegmentedControl.FontSizeSelectedProperty, 13d);
            breakIntervals.SetBinding(VisualElement.IsVisibleProperty, "IsOnBreakActive");
            breakIntervals.SetBinding(SegmentedControl.ItemsSourceProperty, "BreakIntervalDisplayValues");
            breakIntervals.SetBinding(SegmentedControl.SelectedIndexProperty, "SelectedBreakIntervalIndex");
            breakIntervals.SetBinding(SegmentedControl.TextColorProperty, "OnBreakTextColor");
            breakIntervals.SetValue(SegmentedControl.TextColorSelectedProperty, Color.FromHex("#FFFFFF"));
            Grid.SetRow(breakIntervals, 3);
            statusGrid.Children.Add(breakIntervals);

            var reasonTextRow = new StackLayout { Margin = new Thickness(0, 0, 0, 5) };
            reasonTextRow.GestureRecognizers.Add(CreateTapGesture("SelectStatusCommand", "OnBreak"));
            var reasonTextLabel = new Label
            {
                Margin = new Thickness(5, 20, 0, 10),
                AutomationId = "DriverStatusOnHowLongBreakText",
                FontSize = 16
            };
            reasonTextLabel.SetBinding(VisualElement.IsVisibleProperty, "IsOnBreakActive");
            var reasonSpan = new Span
            {
                FontSize = 16,
                Style = GetResource<Style>("CustomBoldFontLabel"),
                TextColor = Color.Black
            };
            reasonSpan.SetBinding(Span.TextProperty, "ReasonText");
            var reasonDetailSpan = new Span
            {
                FontSize = 16,
                Style = GetResource<Style>("CustomRegularFontLabel"),
                TextColor = Color.Black
            };
            reasonDetailSpan.SetBinding(Span.TextProperty, "ReasonText1");
            reasonTextLabel.FormattedText = new FormattedString { Spans = { reasonSpan, reasonDetailSpan } };
            reasonTextRow.Children.Add(reasonTextLabel);
            Grid.SetRow(reasonTextRow, 4);
            statusGrid.Children.Add(reasonTextRow);

            var breakReasonSelector = CreateReasonSelector(new Thickness(5, 20, 0, 10), "IsOnBreakActive", "Break", "Reason", Handle_Tapped_OnBreak, out Reasons);
            breakReasonSelector.WidthRequest = 345;
            Grid.SetRow(breakReasonSelector, 5);
            statusGrid.Children.Add(breakReasonSelector);

            var onBreakDescriptionFrame = CreateDescriptionFrame(new Thickness(5, 5, 0, 10), "IsOnOtherActive", "OnBreakDescription", "OnBreakPlaceHolderText", "OnBreak", OnBreakDescriptionTapGestureRecognizer_Tapped, out OnBreakDescription);
            Grid.SetRow(onBreakDescriptionFrame, 6);
            statusGrid.Children.Add(onBreakDescriptionFrame);

            var delayedRow = CreateStatusRow("Delayed", new Thickness(0, 10, 0, 0), LayoutOptions.Fill);
            Grid.SetRow(delayedRow, 7);
            statusGrid.Children.Add(delayedRow);

            var delayReasonSelector = CreateReasonSelector(new Thickness(5, 20, 0, 0), "IsDelayActive", "Delay", "DelayReason", Handle_Tapped_Delay, out DelayReasons);
            Grid.SetRow(delayReasonSelector, 8);
            statusGrid.Children.Add(delayReasonSelector);

            var delayDescriptionFrame = CreateDescriptionFrame(new Thickness(5, 5, 0, 0), "IsOnDelayOtherActive", "DelayDescription", "DelayDescriptionPlaceHolderText", "Delayed", DelayDescriptionTapGestureRecognizer_Tapped, out DelayDescription);
            Grid.SetRow(delayDescriptionFrame, 9);
            statusGrid.Children.Add(delayDescriptionFrame);

            var statusContainer = new StackLayout
            {
                BackgroundColor = Color.FromHex("#FFFFFF"),
                Orientation = StackOrientation.Vertical
            };
            statusContainer.Children.Add(statusGrid);

            var statusSection = new Grid { BackgroundColor = Color.FromHex("#FFFFFF") };
            statusSection.Children.Add(statusContainer);

            // Tracking history
            var trackingHistoryContainer = new StackLayout
            {
                AutomationId = "TrackingHistoryListView",
                Margin = new Thickness(5, 10, 0, 0)
            };
            TrackingHistory = new StackLayout();
            TrackingHistory.SetBinding(BindableLayout.ItemsSourceProperty, "TrackingHistory");
            BindableLayout.SetItemTemplate(TrackingHistory, CreateDriverStatusItemTemplate());
            trackingHistoryContainer.Children.Add(TrackingHistory);

            var scrollContent = new StackLayout
            {
                BackgroundColor = Color.FromHex("#FFFFFF"),
                Orientation = StackOrientation.Vertical
            };
            scrollContent.Children.Add(titleBar);
            scrollContent.Children.Add(CreateSeparator(new Thickness(0), LayoutOptions.FillAndExpand, null));
            scrollContent.Children.Add(statusSection);
            scrollContent.Children.Add(CreateSeparator(new Thickness(0, 5, 0, 5), LayoutOptions.FillAndExpand, null));
            scrollContent.Children.Add(trackingHistoryContainer);

            var scrollView = new Xamarin.Forms.ScrollView { Content = scrollContent };

            // Update button
            var updateButton = new Button
            {
                Margin = new Thickness(0, 0, 0, 10),
                AutomationId = "UpdateButton",
                BackgroundColor = Color.FromHex("#0091EA"),
                FontSize = 15,
                HeightRequest = 50,
                HorizontalOptions = LayoutOptions.Center,
                IsEnabled = true,
                Style = GetResource<Style>("CustomBoldFontButton"),
                TextColor = GetResource<Color>("color_white"),
                VerticalOptions = LayoutOptions.End,
                WidthRequest = 315
            };
            updateButton.SetBinding(Button.CommandProperty, "SendDriverStatusCommand");
            updateButton.SetBinding(Button.TextProperty, "UpdateText");

            var root = new StackLayout { BackgroundColor = Color.White };
            root.Children.Add(scrollView);
            root.Children.Add(CreateSeparator(new Thickness(0, 0, 0, 10), null, LayoutOptions.EndAndExpand));
            root.Children.Add(updateButton);

            Content = root;
        }

        /// <summary>
        /// Binding paths are built from the status string. For example, "Delayed" binds
        /// DelayedRadioImage, DelayedText and DelayedTextColor, and a tap anywhere on the row sends
        /// SelectStatusCommand with "Delayed".
        /// </summary>
        private StackLayout CreateStatusRow(string status, Thickness margin, LayoutOptions labelVerticalOptions)
        {
            var row = new StackLayout
            {
                Margin = margin,
                Orientation = StackOrientation.Horizontal
            };
            row.GestureRecognizers.Add(CreateTapGesture("SelectStatusCommand", status));

            // InputTransparent lets taps on the radio image reach the row's gesture instead of
            // being consumed by the button.
            var radioButton = new BorderlessButton
            {
                AutomationId = "DriverStatus" + status + "Image",
                HeightRequest = 24,
                InputTransparent = true,
                WidthRequest = 24
            };
            radioButton.SetBinding(Button.ImageProperty, status + "RadioImage");
            row.Children.Add(radioButton);

            var statusLabel = new Label
            {
                Margin = new Thickness(15, 0, 0, 0),
                AutomationId = "DriverStatus" + status + "Text",
                FontSize = 15,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Style = GetResource<Style>("CustomRegularFontLabel"),
                VerticalOptions = labelVerticalOptions
            };
            statusLabel.SetBinding(Label.TextProperty, status + "Text");
            statusLabel.SetBinding(Label.TextColorProperty, status + "TextColor");
            row.Children.Add(statusLabel);

            return row;
        }

        /// <summary>
        /// A grey outer layout around a white inner layout with a 1-unit margin draws a one-unit
        /// grey outline. Visibility of the selector, the label and the chevron all follow the same
        /// activePath.
        /// </summary>
        private StackLayout CreateReasonSelector(Thickness margin, string activePath, string reasonType, string reasonPath, EventHandler tapped, out Label reasonLabel)
        {
            var selector = new StackLayout
            {
                Margin = margin,
                BackgroundColor = Color.FromHex("#BDBDBD"),
                HeightRequest = 50
            };
            selector.SetBinding(VisualElement.IsVisibleProperty, activePath);

            var content = new StackLayout
            {
                Margin = new Thickness(1),
                BackgroundColor = Color.White,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            var tapGesture = CreateTapGesture("ShowReasons", null);
            // The same recognizer both runs the bound ShowReasons command and raises the
            // code-behind handler passed in as tapped.
            tapGesture.Tapped += tapped;
            content.GestureRecognizers.Add(tapGesture);

            var border = new ConnectedCornerView
            {
                BackgroundColor = Color.Transparent,
                HeightRequest = 50,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            border.SetValue(ConnectedCornerView.BorderColorProperty, Color.FromHex("#BDBDBD"));
            border.SetValue(ConnectedCornerView.BorderWidthProperty, 1);
            border.SetValue(ConnectedCornerView.RoundedCornerRadiusProperty, 3d);

            var textContainer = new StackLayout
            {
                Margin = new Thickness(15, 0, 0, 0),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Center
            };
            // Returned through the out parameter so the page field points at this exact label for
            // later animation.
            reasonLabel = new Label
            {
                AutomationId = reasonType + "ReasonFrame",
                FontSize = 16,
                HorizontalTextAlignment = TextAlignment.Start,
                TextColor = Color.FromHex("#333333")
            };
            reasonLabel.SetBinding(VisualElement.IsVisibleProperty, activePath);
            reasonLabel.SetBinding(Label.TextProperty, reasonPath);
            textContainer.Children.Add(reasonLabel);
            border.Children.Add(textContainer);

            var chevron = CreateSvgImage("resource://Briralix.DriverMobile.Resources.down_chevron.svg", 18);
            chevron.Margin = new Thickness(0, 0, 10, 0);
            chevron.AutomationId = reasonType + "ReasonChevron";
            chevron.HorizontalOptions = LayoutOptions.End;
            chevron.SetBinding(VisualElement.IsVisibleProperty, activePath);
            border.Children.Add(chevron);

            content.Children.Add(border);
            selector.Children.Add(content);
            return selector;
        }

        /// <summary>
        /// The name serves as both the AutomationId and the Text binding path. The status string is
        /// the command parameter for both the TextChanged and the Focused commands, so the view
        /// model can tell the two editors apart.
        /// </summary>
        private Frame CreateDescriptionFrame(Thickness margin, string visiblePath, string name, string placeholderPath, string status, EventHandler tapped, out BorderlessEditor editor)
        {
            var frame = new Frame
            {
                Margin = margin,
                Padding = new Thickness(0),
                BackgroundColor = Color.White,
                BorderColor = Color.FromHex("#BDBDBD"),
                HasShadow = false
            };
            frame.SetBinding(VisualElement.IsVisibleProperty, visiblePath);

            // MaxLength caps input at 200 characters, and auto-size is off, so the height stays at
            // 114.
            editor = new BorderlessEditor
            {
                Margin = new Thickness(15, 5, 0, 0),
                AutoSize = EditorAutoSizeOption.Disabled,
                AutomationId = name,
                BackgroundColor = Color.Transparent,
                CharacterSpacing = 1,
                FontSize = 14,
                HeightRequest = 114,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Keyboard = Keyboard.Text,
                MaxLength = 200,
                PlaceholderColor = GetResource<Color>("PlaceHolderText"),
                TextColor = Color.FromHex("#333333")
            };
            editor.SetBinding(Editor.PlaceholderProperty, placeholderPath);
            editor.SetBinding(Editor.TextProperty, name);

            // A tap runs a handler that focuses the editor and moves the cursor to the end of its
            // text.
            var tapGesture = new TapGestureRecognizer();
            tapGesture.Tapped += tapped;
            editor.GestureRecognizers.Add(tapGesture);

            editor.Behaviors.Add(CreateEventToCommandBehavior("TextChangedCommand", status, "TextChanged"));
            editor.Behaviors.Add(CreateEventToCommandBehavior("FocusedCommand", status, "Focused"));

            var editorGrid = new Grid();
            editorGrid.Children.Add(editor);
            frame.Content = editorGrid;

            return frame;
        }

        /// <summary>
        /// A null parameter leaves CommandParameter at its default, so the bound command receives
        /// null.
        /// </summary>
        private static TapGestureRecognizer CreateTapGesture(string commandPath, object commandParameter)
        {
            var tapGesture = new TapGestureRecognizer();
            tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, commandPath);
            if (commandParameter != null)
            {
                tapGesture.CommandParameter = commandParameter;
            }
            return tapGesture;
        }

        private static EventToCommandBehavior CreateEventToCommandBehavior(string commandPath, string commandParameter, string eventName)
        {
            var behavior = new EventToCommandBehavior();
            behavior.SetBinding(EventToCommandBehavior.CommandProperty, commandPath);
            // EventName selects which editor event is forwarded by name, for example "Focused".
            behavior.SetValue(EventToCommandBehavior.CommandParameterProperty, commandParameter);
            behavior.SetValue(EventToCommandBehavior.EventNameProperty, eventName);
            return behavior;
        }

        private static SvgCachedImage CreateSvgImage(string source, double size)
        {
            return new SvgCachedImage
            {
                HeightRequest = size,
                Source = (ImageSource)new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString(source),
                WidthRequest = size
            };
        }

        /// <summary>
        /// Null options leave the BoxView defaults in place; the separator is always a
        /// one-unit-high grey line.
        /// </summary>
        private static BoxView CreateSeparator(Thickness margin, LayoutOptions? horizontalOptions, LayoutOptions? verticalOptions)
        {
            var separator = new BoxView
            {
                Margin = margin,
                HeightRequest = 1,
                Color = Color.FromHex("#DDDDDD")
            };
            if (horizontalOptions.HasValue)
            {
                separator.HorizontalOptions = horizontalOptions.Value;
            }
            if (verticalOptions.HasValue)
            {
                separator.VerticalOptions = verticalOptions.Value;
            }
            return separator;
        }

        /// <summary>
        /// Looks in the page's own resources first, then falls back to the application dictionary.
        /// A key missing from both makes the indexer throw, and a value of another type makes the
        /// cast throw.
        /// </summary>
        private T GetResource<T>(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return (T)value;
            }
            return (T)Application.Current.Resources[key];
        }

        /// <summary>
        /// When either description has text, Reasons is laid out to full page width, with height
        /// equal to OnBreakDescription's Y, over 1 ms, then faded out over 250 ms. The delay label
        /// fades out only if it is not already fully transparent. At the end, the break editor and
        /// Reasons accept input in every case.
        /// </summary>
        public async void Handle_Tapped_OnBreak(object sender, EventArgs e)
        {
            if (ContainsAnyContent == true)
            {
                await Reasons.LayoutTo(new Rectangle(0, 0, Width, OnBreakDescription.Y), 1);
                await Reasons.FadeTo(0, 250);
                Reasons.InputTransparent = true;
            }

            // The check is for exact zero opacity, so a label partway through a fade still counts
            // as visible and is faded again.
            if (DelayReasons.Opacity.Equals(0) == false)
            {
                await DelayReasons.FadeTo(0, 250);
                DelayReasons.InputTransparent = true;
            }

            OnBreakDescription.InputTransparent = false;
            Reasons.InputTransparent = false;
        }

        /// <summary>
        /// The fade of Reasons is not awaited, so the rest of the method runs while it animates.
        /// DelayReasons is resized only when it is fully transparent. Afterwards the delay editor
        /// and DelayReasons accept input.
        /// </summary>
        public async void Handle_Tapped_Delay(object sender, EventArgs e)
        {
            if (ContainsAnyContent == true)
            {
                Reasons.FadeTo(0, 250);
                Reasons.InputTransparent = true;
            }

            if (DelayReasons.Opacity.Equals(0) == true)
            {
                await DelayReasons.LayoutTo(new Rectangle(0, 0, Width, DelayDescription.Y), 1);
            }

            DelayDescription.InputTransparent = false;
            DelayReasons.InputTransparent = false;
        }

        /// <summary>
        /// Text that is null puts the cursor at 0; otherwise it goes after the last character, for
        /// example position 5 for "Lunch".
        /// </summary>
        public void OnBreakDescriptionTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            OnBreakDescription.Focus();
            OnBreakDescription.CursorPosition = OnBreakDescription.Text?.Length ?? 0;
        }

        public void DelayDescriptionTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            DelayDescription.Focus();
            DelayDescription.CursorPosition = DelayDescription.Text?.Length ?? 0;
        }
    }
}
