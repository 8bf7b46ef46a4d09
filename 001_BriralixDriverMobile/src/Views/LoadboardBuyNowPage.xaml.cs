/*
 * Code-behind for a XAML page that builds, in code, two DataTemplates for load requirement rows: a
 * plain header row and a bulleted sub-header row. Both templates bind their label's Text to the
 * item's DisplayText property. They pull styles and colours through GetStaticResource, which
 * checks the page's own resources before falling back to the application's. The constructor only
 * loads the compiled XAML.
 */
using Prism.Navigation;
using Briralix.DriverMobile.Views.CustomPages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FFImageLoading.Svg.Forms;

namespace Briralix.DriverMobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoadboardBuyNowPage : CustomContentPage
    {
#pragma warning disable CS0169
        Grid Grid;
        ScrollView DetailsSrollView;
        StackLayout NoAppointmentSectionContent;
        StackLayout MapSectionContent;
        Label ViewMapLabel;
        Label LoadDetailsLabel;
        Label LoadRequirementsLabel;
        Label SpecialRequirementsLabel;
        BoxView ErrorDetailsBoxView;
        Label RequirementsWarningHeadingLabel1;
        Label LoadRequirementsWarningHeadingLabel1;
        Label LoadRequirementsAppointmentConfirmationLabel;

        CustomElements.FilterFrame AddDriverDispatchDetails;
        Label DriverDispatchHeadingLabel;
        Label AssignedDriverName;
        Label AssignedTruckDetails;
        Label TruckEmptyTimeDetails;
        Label TrcukEmptyLocationDetails;
        Label ConfirmationMessageText;
        Label ConfirmationMessageLoadRequirementText;
        Label ConfirmationMessageAppointmentConfirmationText;
        Label ConfirmationMessageAppointmentConfirmationOnlyText;
#pragma warning restore CS0169

        /// <summary>
        /// InitializeComponent must run first, because page-level Resources defined in XAML exist
        /// only after it, and GetStaticResource reads them.
        /// </summary>
        public LoadboardBuyNowPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Header row: a single styled label inside a white vertical StackLayout with 10 units of
        /// top and bottom padding.
        /// </summary>
        DataTemplate CreateLoadRequirementHeaderTemplate()
        {
            // The factory lambda runs once for every item the list creates, so each row gets its
            // own Label and StackLayout rather than sharing one instance.
            return new DataTemplate(() =>
            {
                var headerLabel = new Label
                {
                    AutomationId = "LoadboardBuyNowLoadRequirementHeaderValue",
                    Style = (Style)GetStaticResource("LoadDetailsBulletHeaderLabel")
                };
                // The path is resolved against the row's BindingContext, so items without a
                // DisplayText property show an empty label.
                headerLabel.SetBinding(Label.TextProperty, "DisplayText");

                return new StackLayout
                {
                    Padding = new Thickness(0, 10),
                    AutomationId = "LoadboardBuyNowLoadRequirementHeaderLayout",
                    BackgroundColor = (Color)GetStaticResource("color_white"),
                    Orientation = StackOrientation.Vertical,
                    Children = { headerLabel }
                };
            });
        }

        DataTemplate CreateLoadRequirementSubHeaderTemplate()
        {
            return new DataTemplate(() =>
            {
                // The 8 by 8 bullet uses VerticalOptions.Start with a 10-unit vertical margin,
                // which keeps it at the top of the row beside the label's first line of text.
                var bulletImage = new SvgCachedImage
                {
                    Margin = new Thickness(0, 10),
                    HeightRequest = 8,
                    WidthRequest = 8,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Start,
                    Source = (ImageSource)new FFImageLoading.Forms.ImageSourceConverter()
                        .ConvertFromInvariantString("resource://Briralix.DriverMobile.Resources.icon_bullet.svg")
                };

                Thickness labelPadding;
                // Top padding differs by platform, 5 on iOS and 0 on Android. Any other platform
                // gets default(Thickness), which is zero on every side.
                switch (Device.RuntimePlatform)
                {
                    case Device.iOS:
                        labelPadding = new Thickness(10, 5, 10, 10);
                        break;
                    case Device.Android:
                        labelPadding = new Thickness(10, 0, 10, 10);
                        break;
                    default:
                        labelPadding = default(Thickness);
                        break;
                }

                var subHeaderLabel = new Label
                {
                    AutomationId = "LoadboardBuyNowLoadRequirementSubHeaderValue",
                    Style = (Style)GetStaticResource("LoadDetailsBulletSubHeaderLabel"),
                    Padding = labelPadding
                };
                subHeaderLabel.SetBinding(Label.TextProperty, "DisplayText");

                var bulletRow = new StackLayout
                {
                    Margin = new Thickness(0),
                    Orientation = StackOrientation.Horizontal,
                    Children = { bulletImage, subHeaderLabel }
                };

                // The outer vertical layout carries the AutomationId and white background, and
                // wraps the horizontal bullet-plus-label row.
                return new StackLayout
                {
                    Padding = new Thickness(0),
                    AutomationId = "LoadboardBuyNowLoadRequirementSubHeaderLayout",
                    BackgroundColor = (Color)GetStaticResource("color_white"),
                    Orientation = StackOrientation.Vertical,
                    Children = { bulletRow }
                };
            });
        }

        /// <summary>
        /// The result is cast by the callers (Style, ImageSource-free Color), so a resource of the
        /// wrong type fails at the cast with InvalidCastException.
        /// </summary>
        object GetStaticResource(string key)
        {
            // Page resources take precedence: a key defined both here and at application level
            // resolves to the page's value.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current.Resources[key];
        }
    }
}
