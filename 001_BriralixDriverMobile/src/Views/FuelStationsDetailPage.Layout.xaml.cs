/*
 * Builds the fuel station detail page in code: a 150-unit map strip above a scrolling area holding
 * the address, share, directions and call controls, a member pricing panel and an enrollment
 * banner. Shown values come from bindings to the autowired view model. The static helpers build
 * repeated pieces: captions, dollar-prefixed price labels and blurred images. Price labels and
 * blur images read one enrollment flag in opposite senses, so a blur replaces card price and
 * savings for users who are not enrolled.
 */
using FFImageLoading.Forms;
using FFImageLoading.Svg.Forms;
using FFImageLoading.Transformations;
using Prism;
using Prism.Ioc;
using Prism.Mvvm;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Xamarin.Forms.Xaml;
using Briralix.DriverMobile.CustomElements;
using Briralix.DriverMobile.Views.ControlTemplates;
using Briralix.DriverMobile.Views.CustomPages;

namespace Briralix.DriverMobile.Views
{
    public partial class FuelStationsDetailPage : CustomContentPage
    {
        private CustomFuelDetailMap FuelStationDetailMap;
        private Button btnDirections;
        private Button btnCall;

        /// <summary>
        /// Colors are RGBA fractions from 0 to 1; BorderGrey serves the divider and both frame
        /// borders.
        /// </summary>
        private static readonly Color ButtonBlue = new Color(0d, 0.5686274766921997, 0.9176470637321472, 1d);
        private static readonly Color BorderGrey = new Color(0.8156862854957581, 0.8156862854957581, 0.8156862854957581, 1d);
        private static readonly Color CaptionGrey = new Color(0.20000000298023224, 0.20000000298023224, 0.20000000298023224, 1d);

        private void InitializeComponent()
        {
            this.SetBinding(TitleProperty, "Name");
            SetValue(ViewModelLocator.AutowireViewModelProperty, true);
            AutomationId = "LoadDetailsPage";
            Padding = Device.RuntimePlatform == Device.iOS ? new Thickness(0, 40, 0, 0) : new Thickness(0);

            var gpsBanner = new GpsBannerView();
            gpsBanner.SetBinding(GpsBannerView.CommandParameterProperty, "CurrentGPSBannerStatus");
            gpsBanner.SetBinding(GpsBannerView.GPSStatusProperty, "CurrentGPSBannerStatus");
            gpsBanner.SetBinding(GpsBannerView.LocationProperty, "LastKnownCityState");
            gpsBanner.SetBinding(GpsBannerView.OnTappedCommandProperty, "GPSBannerCommand");
            gpsBanner.SetBinding(GpsBannerView.OnTappedCommandLiveChatProperty, "LiveChatCommand");

            var navigationBar = new NavigationBar();

            FuelStationDetailMap = new CustomFuelDetailMap(41.02, -73.62, 1d, 1d)
            {
                Margin = new Thickness(0),
                AutomationId = "FuelDetailMap",
                HorizontalOptions = LayoutOptions.FillAndExpand,
                MapType = MapType.Street,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            FuelStationDetailMap.MapClicked += FuelStationDetailMap_MapClicked;
            Grid.SetRow(FuelStationDetailMap, 0);
            Grid.SetColumn(FuelStationDetailMap, 0);

            var detailsGrid = new Grid
            {
                Margin = new Thickness(17, 13, 27, 0),
                ColumnSpacing = 10
            };
            detailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            detailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            detailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            detailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            detailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            detailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            detailsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            detailsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var distanceLabel = new Label
            {
                FontSize = 12,
                IsVisible = false,
                Text = "00 Mi"
            };
            detailsGrid.Children.Add(distanceLabel, 0, 0);

            var locationLabel = new Label
            {
                FontSize = 14,
                Style = (Style)FindResource("CustomBoldFontLabel"),
                Margin = new Thickness(0, 0, 25, 0)
            };
            locationLabel.SetBinding(Label.TextProperty, "Location");
            Grid.SetRow(locationLabel, 1);
            Grid.SetColumn(locationLabel, 0);
            Grid.SetColumnSpan(locationLabel, 2);
            detailsGrid.Children.Add(locationLabel);

            var cityStateLabel = new Label
            {
                FontSize = 14,
                Style = (Style)FindResource("CustomRegularFontLabel")
            };
            cityStateLabel.SetBinding(Label.TextProperty, "CityState");
            Grid.SetRow(cityStateLabel, 2);
            Grid.SetColumn(cityStateLabel, 0);
            Grid.SetColumnSpan(cityStateLabel, 2);
            detailsGrid.Children.Add(cityStateLabel);

            var shareLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            var shareTap = new TapGestureRecognizer();
            shareTap.SetBinding(TapGestureRecognizer.CommandProperty, "ShareCommand");
            shareLayout.GestureRecognizers.Add(shareTap);
            shareLayout.Children.Add(new SvgCachedImage
            {
                HeightRequest = 20,
                Source = ImageFrom("resource://Briralix.DriverMobile.Resources.ratecon_share.svg"),
                WidthRequest = 20
            });
            Grid.SetRow(shareLayout, 0);
            Grid.SetRowSpan(shareLayout, 3);
            Grid.SetColumn(shareLayout, 1);
            detailsGrid.Children.Add(shareLayout);

            var buttonsLayout = new StackLayout { Orientation = StackOrientation.Horizontal };

            btnDirections = new Button
            {
                Margin = new Thickness(0, 20),
                Padding = new Thickness(0),
                AutomationId = "DirectionsButton",
                BackgroundColor = ButtonBlue,
                FontSize = 14,
                HeightRequest = 30,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Style = (Style)FindResource("CustomBoldFontButton"),
                Text = "DIRECTIONS",
                TextColor = Color.White
            };
            btnDirections.SetBinding(Button.CommandProperty, "DirectionsCommand");
            buttonsLayout.Children.Add(btnDirections);

            btnCall = new Button
            {
                Margin = new Thickness(0, 20),
                Padding = new Thickness(0),
                AutomationId = "CallButton",
                BackgroundColor = ButtonBlue,
                FontSize = 14,
                HeightRequest = 30,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Style = (Style)FindResource("CustomBoldFontButton"),
                Text = "CALL",
                TextColor = Color.White
            };
            btnCall.SetBinding(Button.CommandProperty, "CallCommand");
            btnCall.SetBinding(IsVisibleProperty, "IsCallNowVisible");
            buttonsLayout.Children.Add(btnCall);

            Grid.SetRow(buttonsLayout, 3);
            Grid.SetColumn(buttonsLayout, 0);
            Grid.SetColumnSpan(buttonsLayout, 2);
            detailsGrid.Children.Add(buttonsLayout);

            var pricingGrid = new Grid
            {
                Margin = new Thickness(0, 12),
                RowSpacing = 15
            };
            pricingGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            pricingGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            pricingGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            pricingGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            pricingGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1.7, GridUnitType.Star) });
            pricingGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            pricingGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var pricingTitle = new Label
            {
                Margin = new Thickness(25, 0),
                Style = (Style)FindResource("CustomBoldFontLabel"),
                Text = "Fuel Card Member Pricing",
                VerticalTextAlignment = TextAlignment.Center
            };
            Grid.SetRow(pricingTitle, 0);
            Grid.SetColumn(pricingTitle, 0);
            Grid.SetColumnSpan(pricingTitle, 3);
            pricingGrid.Children.Add(pricingTitle);

            var pricingDivider = new BoxView
            {
                HeightRequest = 1,
                Color = BorderGrey
            };
            Grid.SetRow(pricingDivider, 1);
            Grid.SetColumn(pricingDivider, 0);
            Grid.SetColumnSpan(pricingDivider, 3);
            pricingGrid.Children.Add(pricingDivider);

            var cardPriceLayout = new StackLayout { Margin = new Thickness(25, 0) };
            cardPriceLayout.Children.Add(CreateCaptionLabel("Fuel Card Price"));
            var cardPriceGrid = new Grid();
            cardPriceGrid.Children.Add(CreatePriceLabel("CustomerPrice", true));
            cardPriceGrid.Children.Add(CreateBlurImage("blur_black.png", 51, false));
            cardPriceLayout.Children.Add(cardPriceGrid);
            Grid.SetRow(cardPriceLayout, 2);
            Grid.SetColumn(cardPriceLayout, 0);
            pricingGrid.Children.Add(cardPriceLayout);

            var pumpPriceLayout = new StackLayout();
            pumpPriceLayout.Children.Add(CreateCaptionLabel("Pump Price"));
            pumpPriceLayout.Children.Add(CreatePriceLabel("PumpPrice", false));
            Grid.SetRow(pumpPriceLayout, 2);
            Grid.SetColumn(pumpPriceLayout, 1);
            pricingGrid.Children.Add(pumpPriceLayout);

            var savingsLayout = new StackLayout();
            savingsLayout.Children.Add(CreateCaptionLabel("Savings"));
            var savingsGrid = new Grid();
            var savingsLabel = CreatePriceLabel("Savings", true);
            savingsLabel.TextColor = new Color(0.3176470696926117, 0.7176470756530762, 0.42352941632270813, 1d);
            savingsLabel.TranslationY = -3;
            savingsGrid.Children.Add(savingsLabel);
            var savingsBlurLayout = new StackLayout
            {
                Padding = new Thickness(0),
                HeightRequest = 26,
                Orientation = StackOrientation.Horizontal,
                Spacing = 0
            };
            savingsBlurLayout.Children.Add(CreateBlurImage("blur_green.png", 64, true));
            savingsBlurLayout.Children.Add(new BoxView
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Color = Color.Transparent
            });
            savingsGrid.Children.Add(savingsBlurLayout);
            savingsLayout.Children.Add(savingsGrid);
            Grid.SetRow(savingsLayout, 2);
            Grid.SetColumn(savingsLayout, 2);
            pricingGrid.Children.Add(savingsLayout);

            var lastUpdatedLabel = new Label
            {
                Margin = new Thickness(25, 0),
                AutomationId = "FuelStationDetailLastUpdatedValue",
                FontSize = 11,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                TextColor = new Color(0.4000000059604645, 0.4000000059604645, 0.4000000059604645, 1d)
            };
            lastUpdatedLabel.SetBinding(Label.TextProperty, new Binding("LastUpdated", stringFormat: "Updated {0} ago"));
            Grid.SetRow(lastUpdatedLabel, 3);
            Grid.SetColumn(lastUpdatedLabel, 0);
            Grid.SetColumnSpan(lastUpdatedLabel, 3);
            pricingGrid.Children.Add(lastUpdatedLabel);

            var pricingFrame = new Frame
            {
                Padding = new Thickness(0),
                BackgroundColor = new Color(0.9686274528503418, 0.9686274528503418, 0.9686274528503418, 1d),
                BorderColor = BorderGrey,
                CornerRadius = 5f,
                HasShadow = false,
                Content = pricingGrid
            };
            Grid.SetRow(pricingFrame, 4);
            Grid.SetColumn(pricingFrame, 0);
            Grid.SetColumnSpan(pricingFrame, 2);
            detailsGrid.Children.Add(pricingFrame);

            var enrolLayout = new StackLayout
            {
                Margin = new Thickness(15, 20, 0, 20),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal
            };
            var enrolTap = new TapGestureRecognizer();
            enrolTap.SetBinding(TapGestureRecognizer.CommandProperty, "FuelCardProgramEnrolCommand");
            enrolLayout.GestureRecognizers.Add(enrolTap);

            enrolLayout.Children.Add(new SvgCachedImage
            {
                Margin = new Thickness(0),
                Aspect = Aspect.AspectFit,
                AutomationId = "FuelCardNotEnrolledFuelImage",
                HeightRequest = 34,
                HorizontalOptions = LayoutOptions.Start,
                Source = ImageFrom("resource://Briralix.DriverMobile.Resources.ic_fuel_greybg.svg"),
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 34
            });

            var enrolTextLayout = new StackLayout
            {
                Margin = new Thickness(16, 0, 0, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Spacing = 0
            };
            enrolTextLayout.Children.Add(new Label
            {
                FontSize = 16,
                Style = (Style)FindResource("CustomBoldFontLabel"),
                Text = "BRIRALIX Fuel Card Program",
                TextColor = new Color(0.800000011920929, 0d, 0d, 1d),
                VerticalTextAlignment = TextAlignment.Center
            });
            enrolTextLayout.Children.Add(new Label
            {
                FontSize = 13,
                Style = (Style)FindResource("CustomRegularFontLabel"),
                Text = "Enroll and Save on Fuel Nationwide",
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.Black
            });
            enrolLayout.Children.Add(enrolTextLayout);

            enrolLayout.Children.Add(new SvgCachedImage
            {
                Margin = new Thickness(12),
                Aspect = Aspect.AspectFit,
                AutomationId = "FuelCardNotEnrolledChevronImage",
                HeightRequest = 12,
                HorizontalOptions = LayoutOptions.End,
                Source = ImageFrom("resource://Briralix.DriverMobile.Resources.blue_right_chevron.svg"),
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 12
            });

            var enrolFrame = new Frame
            {
                Margin = new Thickness(0, 15, 0, 0),
                Padding = new Thickness(0),
                BackgroundColor = Color.White,
                BorderColor = BorderGrey,
                CornerRadius = 5f,
                HasShadow = false,
                Content = enrolLayout
            };
            enrolFrame.SetBinding(IsVisibleProperty, "IsFuelCardEndorsementVisible");
            Grid.SetRow(enrolFrame, 5);
            Grid.SetColumn(enrolFrame, 0);
            Grid.SetColumnSpan(enrolFrame, 2);
            detailsGrid.Children.Add(enrolFrame);

            var scrollView = new ScrollView
            {
                Padding = new Thickness(0),
                VerticalScrollBarVisibility = ScrollBarVisibility.Never,
                Content = detailsGrid
            };

            var detailsLayout = new StackLayout
            {
                Margin = new Thickness(0, 0, 0, 10),
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            detailsLayout.Children.Add(scrollView);
            Grid.SetRow(detailsLayout, 1);
            Grid.SetColumn(detailsLayout, 0);

            var mapGrid = new Grid();
            mapGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(150) });
            mapGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            mapGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            mapGrid.Children.Add(FuelStationDetailMap);
            mapGrid.Children.Add(detailsLayout);

            var contentGrid = new Grid { HorizontalOptions = LayoutOptions.FillAndExpand };
            contentGrid.Children.Add(mapGrid);

            var rootLayout = new StackLayout
            {
                BackgroundColor = Color.White,
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            rootLayout.Children.Add(gpsBanner);
            rootLayout.Children.Add(navigationBar);
            rootLayout.Children.Add(contentGrid);

            Content = rootLayout;
        }

        private static Label CreateCaptionLabel(string text)
        {
            return new Label
            {
                FontSize = 14,
                HorizontalTextAlignment = TextAlignment.Start,
                Style = (Style)FindResource("CustomRegularFontLabel"),
                Text = text,
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = CaptionGrey
            };
        }

        private static Label CreatePriceLabel(string valuePath, bool visibleWhenEnrolled)
        {
            var label = new Label
            {
                FontSize = 18,
                HorizontalTextAlignment = TextAlignment.Start,
                Style = (Style)FindResource("CustomBoldFontLabel"),
                VerticalTextAlignment = TextAlignment.Center
            };
            // Only card price and savings pass true, so pump price shows in either enrollment
            // state.
            if (visibleWhenEnrolled)
            {
                label.SetBinding(IsVisibleProperty, "IsFuelCardProgramEnrolled");
            }

            var valueSpan = new Span();
            valueSpan.SetBinding(Span.TextProperty, valuePath);
            var formattedText = new FormattedString();
            // A fixed "$" span precedes the bound value, so a bound value of 3.49 displays as
            // "$3.49".
            formattedText.Spans.Add(new Span { Text = "$" });
            formattedText.Spans.Add(valueSpan);
            label.FormattedText = formattedText;
            return label;
        }

        private static CachedImage CreateBlurImage(string source, double width, bool alignStart)
        {
            var image = new CachedImage
            {
                Aspect = Aspect.AspectFill,
                Source = ImageFrom(source),
                WidthRequest = width
            };
            // Savings stacks horizontally and takes the 26-unit stack height; card price sets that
            // height itself.
            if (alignStart)
            {
                image.HorizontalOptions = LayoutOptions.Start;
            }
            else
            {
                image.HeightRequest = 26;
            }
            // The inverse converter shows the blur only while not enrolled, the opposite of the
            // labels it covers.
            image.SetBinding(IsVisibleProperty, new Binding("IsFuelCardProgramEnrolled", converter: (IValueConverter)FindResource("InverseBoolConverter")));
            image.Transformations.Add(new BlurredTransformation { Radius = 20 });
            return image;
        }

        private static ImageSource ImageFrom(string source)
        {
            return (ImageSource)new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString(source);
        }

        private static object FindResource(string key)
        {
            // The indexer throws on a missing key, so every style and converter named here must be
            // registered first.
            return Application.Current.Resources[key];
        }
    }
}
