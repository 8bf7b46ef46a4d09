/*
 * Builds in code the view for one posted-truck notification row. The row shows the vehicle type,
 * an origin-to-destination route, the pickup and destination dates, and Email/Push toggle images.
 * Row text and toggle images bind to the row's own item. The toggle commands and the IsNA/IsEurope
 * visibility flags are read from the BindingContext of PostATruckCollection, so that element's
 * context must expose those members for the switches to show and respond.
 * CreateNotificationItemView puts the layout together from small factory helpers that share the
 * colour fields and the GetResource lookup.
 */
using Briralix.DriverMobile.Views.CustomPages;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;


using Prism.Navigation;

using FFImageLoading.Forms;
using FFImageLoading.Svg.Forms;

namespace Briralix.DriverMobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [XamlFilePath("Views/NotificationSettingsPage.xaml")]
    public partial class NotificationSettingsPage : CustomContentPage
    {
        /// <summary>
        /// Static colours shared by every row, so they are built once rather than on each call.
        /// </summary>
        private static readonly Color DarkTextColor = Color.FromHex("#333333");
        private static readonly Color SeparatorColor = Color.FromHex("#DDDDDD");

		public NotificationSettingsPage ()
		{
			InitializeComponent ();
		}

        /// <summary>
        /// Checks the page's own dictionary first, so a page-level key overrides an
        /// application-level key with the same name. If neither dictionary has the key, it returns
        /// default(T), which for Style is null and leaves the label unstyled. A stored value of
        /// another type makes the cast throw.
        /// </summary>
        private T GetResource<T>(string key)
        {
            object value;
            if (Resources != null && Resources.TryGetValue(key, out value))
                return (T)value;
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
                return (T)value;
            return default(T);
        }

        private Label CreateDarkLabel(string automationId, double fontSize, string styleKey)
        {
            return new Label
            {
                AutomationId = automationId,
                FontSize = fontSize,
                Style = GetResource<Style>(styleKey),
                TextColor = DarkTextColor
            };
        }

        /// <summary>
        /// Builds one tappable switch image whose picture comes from the row item but whose command
        /// comes from the collection's context. This lets a single shared command serve every row.
        /// </summary>
        private SvgCachedImage CreateSwitchImage(string automationId, string imagePath, string commandPath)
        {
            var image = new SvgCachedImage
            {
                AutomationId = automationId,
                HeightRequest = 40d,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 46d
            };
            // No source is given, so the path resolves against the image's inherited
            // BindingContext, the row item. For example, "EmailImage" reads the item's EmailImage
            // property.
            image.SetBinding(CachedImage.SourceProperty, imagePath);

            var tap = new TapGestureRecognizer();
            // The command path starts with "BindingContext." because the source here is the
            // PostATruckCollection element itself, not its context.
            tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(commandPath, source: PostATruckCollection));
            // The "." path passes the whole row item as the parameter, so the shared toggle
            // command can tell which row was tapped.
            tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
            image.GestureRecognizers.Add(tap);
            return image;
        }

        private Label CreateSwitchLabel(string automationId, string text)
        {
            return new Label
            {
                AutomationId = automationId,
                FontSize = 15d,
                LineBreakMode = LineBreakMode.TailTruncation,
                Text = text,
                TextColor = GetResource<Color>("TextNormal"),
                VerticalOptions = LayoutOptions.Center
            };
        }

        /// <summary>
        /// Each call returns a new element tree, so no view instance is shared between rows. All
        /// bindings without an explicit source depend on the BindingContext the root later
        /// receives.
        /// </summary>
        private View CreateNotificationItemView()
        {
            var root = new StackLayout
            {
                Padding = new Thickness(20d, 10d, 20d, 0d)
            };

            // The helper sets font size, style and dark colour. Only the alignment and the binding
            // are specific to this label.
            var vehicleTypeLabel = CreateDarkLabel("PostedtrukVehicleType", 13d, "CustomBoldFontLabel");
            vehicleTypeLabel.HorizontalTextAlignment = TextAlignment.Start;
            vehicleTypeLabel.VerticalTextAlignment = TextAlignment.Center;
            vehicleTypeLabel.SetBinding(Label.TextProperty, "VehicleType");
            root.Children.Add(vehicleTypeLabel);

            var routeLayout = new StackLayout
            {
                BackgroundColor = Color.White,
                Orientation = StackOrientation.Horizontal,
                Spacing = 10d
            };

            var originLabel = CreateDarkLabel("PostedtrukOriginText", 13d, "CustomBoldFontLabel");
            originLabel.SetBinding(Label.TextProperty, "Origin");
            routeLayout.Children.Add(originLabel);

            var arrowImage = new SvgCachedImage
            {
                AutomationId = "PostedtrukArrowImage",
                HeightRequest = 10d,
                HorizontalOptions = LayoutOptions.Center,
                Source = (ImageSource)new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("resource://Briralix.DriverMobile.Resources.right_arrow.svg"),
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 25d
            };
            Grid.SetColumn(arrowImage, 1);
            routeLayout.Children.Add(arrowImage);

            var destinationLabel = CreateDarkLabel("PostedtrukDestinationText", 13d, "CustomBoldFontLabel");
            destinationLabel.SetBinding(Label.TextProperty, "Destination");
            routeLayout.Children.Add(destinationLabel);

            root.Children.Add(routeLayout);

            var datesLayout = new StackLayout
            {
                BackgroundColor = Color.White,
                Orientation = StackOrientation.Horizontal,
                Spacing = 10d
            };

            var pickupLabel = CreateDarkLabel("PostedtrukPickupText", 13d, "CustomBoldFontLabel");
            pickupLabel.Text = "Pick-Up: ";
            datesLayout.Children.Add(pickupLabel);

            var pickupDateLabel = CreateDarkLabel("PostedtrukPickupdate", 13d, "CustomRegularFontLabel");
            pickupDateLabel.SetBinding(Label.TextProperty, "PickupDate");
            datesLayout.Children.Add(pickupDateLabel);

            // Scale 2 doubles the dash's drawn size without changing its measured size.
            // TranslationY of -2 lifts it so it sits level with the 13-point date text on either
            // side.
            var dashLabel = CreateDarkLabel("RequestLoadsText", 15d, "CustomRegularFontLabel");
            dashLabel.Scale = 2d;
            dashLabel.Text = "-";
            dashLabel.TranslationY = -2d;
            dashLabel.VerticalTextAlignment = TextAlignment.Start;
            datesLayout.Children.Add(dashLabel);

            var destinationDateLabel = CreateDarkLabel("PostedtrukDestinationDate", 13d, "CustomRegularFontLabel");
            destinationDateLabel.SetBinding(Label.TextProperty, "DestinationDate");
            datesLayout.Children.Add(destinationDateLabel);

            root.Children.Add(datesLayout);

            // "*,Auto,*" splits the space left after the separator equally between the Email and
            // Push groups. The separator's Auto column is 1 wide plus 30 margin on each side, 61
            // in total.
            var switchesGrid = new Grid
            {
                ColumnDefinitions = (ColumnDefinitionCollection)new ColumnDefinitionCollectionTypeConverter().ConvertFromInvariantString("*,Auto,*")
            };
            // These two-switch controls appear only when IsNA is true. The Europe layout below has
            // its own flag, so both sections can show at once, or neither.
            switchesGrid.SetBinding(VisualElement.IsVisibleProperty, new Binding("BindingContext.IsNA", source: PostATruckCollection));

            var emailLayout = new StackLayout { Orientation = StackOrientation.Horizontal };
            Grid.SetColumn(emailLayout, 0);
            emailLayout.Children.Add(CreateSwitchLabel("PostATruckEmailLabel", "Email"));
            emailLayout.Children.Add(CreateSwitchImage("PostATruckEmailSwitch", "EmailImage", "BindingContext.EmailToggleCommand"));
            switchesGrid.Children.Add(emailLayout);

            var verticalSeparator = new BoxView
            {
                Margin = new Thickness(30d, 0d),
                AutomationId = "PostedtruckBox",
                VerticalOptions = LayoutOptions.FillAndExpand,
                WidthRequest = 1d,
                Color = SeparatorColor
            };
            Grid.SetColumn(verticalSeparator, 1);
            switchesGrid.Children.Add(verticalSeparator);

            var pushLayout = new StackLayout { Orientation = StackOrientation.Horizontal };
            Grid.SetColumn(pushLayout, 2);
            pushLayout.Children.Add(CreateSwitchLabel("PostATruckPushLabel", "Push"));
            pushLayout.Children.Add(CreateSwitchImage("PostATruckPushSwitch", "PushImage", "BindingContext.PushToggleCommand"));
            switchesGrid.Children.Add(pushLayout);

            root.Children.Add(switchesGrid);

            var europeLayout = new StackLayout { Orientation = StackOrientation.Horizontal };
            // The Europe variant offers only the email switch. It binds to the same EmailImage
            // property and EmailToggleCommand as the email switch above.
            europeLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("BindingContext.IsEurope", source: PostATruckCollection));

            var europeEmailLabel = CreateSwitchLabel("PostATruckEmailLabel", "Email");
            europeEmailLabel.HorizontalTextAlignment = TextAlignment.Start;
            europeLayout.Children.Add(europeEmailLabel);
            europeLayout.Children.Add(CreateSwitchImage("PostATruckEmailSwitch", "EmailImage", "BindingContext.EmailToggleCommand"));

            root.Children.Add(europeLayout);

            // The -20 horizontal margin cancels the root's 20 left and right padding, so the
            // bottom separator line spans the full row width.
            root.Children.Add(new BoxView
            {
                Margin = new Thickness(-20d, 0d),
                AutomationId = "PostedtruckBox",
                HeightRequest = 1d,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Color = SeparatorColor
            });

            return root;
        }
    }
}
