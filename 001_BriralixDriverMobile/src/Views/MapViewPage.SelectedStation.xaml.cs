/*
 * Shows one selected fuel station on a map page whose whole view tree is built in code: androidMap
 * is visible only on Android, map only on iOS, and a hidden details card (Map_Pin) holds prices
 * and action buttons. On each appearance the page subscribes to "MOVE_TO_SELECTED_LOCATION". Each
 * message sets the current station and two flags, fills the price labels and redraws a single pin
 * and a 10-mile region on both maps. The location button handler, gated by one flag, moves
 * androidMap's camera, may load stations through the view model, then focuses the station and
 * reveals the card. The Directions and Share taps read the same station field, and map clicks post
 * a false "SLIDE_UP_FUEL_CARD_ENROLL_POPUP" message.
 */
using Xamarin.Forms;

using System;
using System.Linq;
using Briralix.DriverMobile.ViewModels;
using Briralix.DriverMobile.CustomElements;
using Briralix.DriverMobile.Models;
using Briralix.DriverMobile.Views.CustomPages;
using Briralix.DriverMobile.Views.ControlTemplates;
using Xamarin.Forms.GoogleMaps;
using Xamarin.Essentials;
using FFImageLoading.Svg.Forms;
using Prism.Mvvm;
using Prism.Navigation;
using Map = Xamarin.Forms.GoogleMaps.Map;


namespace Briralix.DriverMobile.Views
{
    public partial class MapViewPage : CustomContentPage
    {
        /// <summary>
        /// Read by every handler; it is null until a message arrives and is replaced by each
        /// message, or built from map's camera target by the location button handler.
        /// </summary>
        private FuelStation _currentFuelStation;
        /// <summary>
        /// Starts false, so the location button does nothing before the first message asks for
        /// focus.
        /// </summary>
        private bool _firstTimeStart = false;
        /// <summary>
        /// Copied from each message's AddFuelStations and cleared only after a station load
        /// completes.
        /// </summary>
        private bool _addFuelStations = true;

        /// <summary>
        /// Gets the same pin and region as map, and is the only map the camera animations move.
        /// </summary>
        private Map androidMap;
        /// <summary>
        /// Its Height feeds the ratio in SetPinMarginForPlatform, and its camera target supplies
        /// the position of a station that the location button creates.
        /// </summary>
        private CustomFuelStationsMap map;
        /// <summary>
        /// Details card over both maps; it is hidden until FocusOnSelectedLocation, and its
        /// SizeChanged redraws the pin.
        /// </summary>
        private ShadowFrame Map_Pin;
        private Grid Details_Grid;
        private Label Location_Name;
        private Label Address1;
        private Label My_Price;
        private Label Pump_Price;
        private Label Savings;
        private Label Updated_day;
        private SvgCachedImage DirectionsIcon;
        private Label DirectionsLabel;
        private SvgCachedImage CallIcon;
        private Label CallLabel;
        private SvgCachedImage ShareIcon;
        private Label ShareLabel;

        public MapViewPage()
        {
            InitializeComponent();

            // Only map is set up here, although androidMap is the one shown on Android; androidMap
            // only gets the location button's handler, padding and camera moves.
            map.MapType = MapType.Street;
            map.MyLocationEnabled = true; // Blue icon on map
            // Resizing the card reruns the pin drawing, which returns at once while there is no
            // station.
            Map_Pin.SizeChanged += Map_Pin_SizeChanged;
            if (DeviceInfo.Platform == DevicePlatform.Android)
            {
                // The handler moves androidMap, which is the map shown on Android.
                androidMap.MyLocationButtonClicked += Map_MyLocationButtonClicked;
                androidMap.Padding = new Thickness(0, 0, 0, -15);
            }
            else
            {
                map.MyLocationButtonClicked += Map_MyLocationButtonClicked;
            }
            // A page resize only reapplies the card margin; it does not redraw pins.
            this.SizeChanged += MapViewPage_SizeChanged;

        }

        /// <summary>
        /// Builds the whole view tree in code. The fields used by the constructor (map, androidMap,
        /// Map_Pin) are assigned here, so the constructor must call this first.
        /// </summary>
        private void InitializeComponent()
        {
            var moveDetailsTabStyle = new Style(typeof(StackLayout));
            moveDetailsTabStyle.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(5, 20, 5, 20) });
            moveDetailsTabStyle.Setters.Add(new Setter { Property = Xamarin.Forms.Layout.PaddingProperty, Value = new Thickness(0) });

            Resources = new ResourceDictionary
            {
                { "MoveDetailsTab", moveDetailsTabStyle },
                { "Connect", (FileImageSource)"connect.png" }
            };

            ViewModelLocator.SetAutowireViewModel(this, true);
            AutomationId = "MoveDetailsPage";
            SetValue(CustomContentPage.EnableBackButtonOverrideProperty, true);
            Padding = Device.RuntimePlatform == Device.iOS ? new Thickness(0, 40, 0, 0) : new Thickness(0);

            var gpsBanner = new GpsBannerView();
            gpsBanner.SetBinding(GpsBannerView.CommandParameterProperty, "CurrentGPSBannerStatus");
            gpsBanner.SetBinding(GpsBannerView.GPSStatusProperty, "CurrentGPSBannerStatus");
            gpsBanner.SetBinding(GpsBannerView.LocationProperty, "LastKnownCityState");
            gpsBanner.SetBinding(GpsBannerView.OnTappedCommandProperty, "GPSBannerCommand");
            gpsBanner.SetBinding(GpsBannerView.OnTappedCommandLiveChatProperty, "LiveChatCommand");

            // Maps: one for Android, one for iOS
            androidMap = new Map { IsVisible = Device.RuntimePlatform == Device.Android };
            androidMap.MapClicked += AndroidMap_MapClicked;

            map = new CustomFuelStationsMap { IsVisible = Device.RuntimePlatform == Device.iOS };
            map.MapClicked += OnMap_MapClicked;

            // Station name and address
            Location_Name = new Label
            {
                FontSize = 12,
                Style = FindStyle("CustomBoldFontLabel"),
                Text = "LocationName"
            };
            Grid.SetRow(Location_Name, 0);

            Address1 = new Label
            {
                FontSize = 14,
                HorizontalTextAlignment = TextAlignment.Start,
                Style = FindStyle("CustomBoldFontLabel"),
                Text = "LocationAddress"
            };
            var addressLayout = new StackLayout { Margin = new Thickness(0, 2, 0, 0), Spacing = 0 };
            addressLayout.Children.Add(Address1);
            Grid.SetRow(addressLayout, 1);
            Grid.SetColumnSpan(addressLayout, 2);

            // Pricing header
            var pricingHeader = new Label
            {
                FontSize = 12,
                HorizontalTextAlignment = TextAlignment.Start,
                Style = FindStyle("CustomBoldFontLabel"),
                Text = "FUEL CARD MEMBER PRICING",
                VerticalTextAlignment = TextAlignment.Center
            };
            var pricingSeparator = new BoxView { HeightRequest = 1, IsVisible = true, Color = Color.FromHex("#DDDDDD") };
            var pricingHeaderLayout = new StackLayout
            {
                Margin = new Thickness(0, 10, 0, 0),
                Orientation = StackOrientation.Vertical,
                Spacing = 5
            };
            pricingHeaderLayout.Children.Add(pricingHeader);
            pricingHeaderLayout.Children.Add(pricingSeparator);
            Grid.SetRow(pricingHeaderLayout, 2);
            Grid.SetColumnSpan(pricingHeaderLayout, 2);

            // Prices
            var myPriceCaption = new Label { FontSize = 12, Style = FindStyle("CustomRegularFontLabel"), Text = "My Price" };
            My_Price = new Label
            {
                FontAttributes = FontAttributes.Bold,
                FontSize = 16,
                Style = FindStyle("CustomBoldFontLabel"),
                Text = "$3.09"
            };
            var myPriceLayout = new StackLayout { HorizontalOptions = LayoutOptions.FillAndExpand };
            myPriceLayout.Children.Add(myPriceCaption);
            myPriceLayout.Children.Add(My_Price);
            Grid.SetColumn(myPriceLayout, 0);

            var pumpPriceCaption = new Label { FontSize = 12, Style = FindStyle("CustomRegularFontLabel"), Text = "Pump Price" };
            Pump_Price = new Label
            {
                FontAttributes = FontAttributes.Bold,
                FontSize = 16,
                Style = FindStyle("CustomBoldFontLabel"),
                Text = "$0.19"
            };
            var pumpPriceLayout = new StackLayout { HorizontalOptions = LayoutOptions.CenterAndExpand };
            pumpPriceLayout.Children.Add(pumpPriceCaption);
            pumpPriceLayout.Children.Add(Pump_Price);
            Grid.SetColumn(pumpPriceLayout, 1);

            var savingsCaption = new Label { FontSize = 12, Style = FindStyle("CustomRegularFontLabel"), Text = "Savings" };
            Savings = new Label
            {
                FontAttributes = FontAttributes.Bold,
                FontSize = 16,
                Style = FindStyle("CustomBoldFontLabel"),
                Text = "$2.94",
                TextColor = Color.FromHex("#00C853")
            };
            var savingsLayout = new StackLayout { HorizontalOptions = LayoutOptions.EndAndExpand };
            savingsLayout.Children.Add(savingsCaption);
            savingsLayout.Children.Add(Savings);
            Grid.SetColumn(savingsLayout, 2);

            var pricesGrid = new Grid
            {
                HeightRequest = 43,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start
            };
            pricesGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            pricesGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            pricesGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            pricesGrid.Children.Add(myPriceLayout);
            pricesGrid.Children.Add(pumpPriceLayout);
            pricesGrid.Children.Add(savingsLayout);

            var pricesLayout = new StackLayout
            {
                Margin = new Thickness(0, 13, 0, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.Start
            };
            pricesLayout.Children.Add(pricesGrid);
            Grid.SetRow(pricesLayout, 3);
            Grid.SetColumnSpan(pricesLayout, 2);

            // Updated day
            Updated_day = new Label
            {
                FontSize = 11,
                Style = FindStyle("CustomRegularFontLabel"),
                Text = "Updated",
                TextColor = Color.FromHex("#666666")
            };
            var updatedLayout = new StackLayout { Margin = new Thickness(0, 5, 0, 0) };
            updatedLayout.Children.Add(Updated_day);
            Grid.SetRow(updatedLayout, 4);
            Grid.SetColumn(updatedLayout, 0);

            var updatedSeparator = new BoxView { HeightRequest = 1, IsVisible = true, Color = Color.FromHex("#DDDDDD") };
            var updatedSeparatorLayout = new StackLayout { Margin = new Thickness(0, 7, 0, 0) };
            updatedSeparatorLayout.Children.Add(updatedSeparator);
            Grid.SetRow(updatedSeparatorLayout, 5);
            Grid.SetColumnSpan(updatedSeparatorLayout, 2);

            // Fuel card section
            var fuelCardImage = new SvgCachedImage
            {
                HeightRequest = 40,
                HorizontalOptions = LayoutOptions.Start,
                Source = SvgResource("ic_fuel_greybg.svg"),
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 40
            };
            var fuelCardFrame = new Frame
            {
                Margin = new Thickness(0, 10, 0, 10),
                Padding = new Thickness(0),
                BackgroundColor = Color.FromHex("#FFFFFF"),
                CornerRadius = 5,
                HasShadow = false,
                HeightRequest = 40,
                WidthRequest = 40,
                Content = fuelCardImage
            };
            var fuelCardText = new Label
            {
                Margin = new Thickness(8, 0, 0, 0),
                BackgroundColor = Color.White,
                FontAttributes = FontAttributes.Bold,
                FontSize = 17,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                TextColor = Color.FromHex("#333333"),
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            fuelCardText.SetBinding(Label.TextProperty, "FuelCardText");
            var fuelCardArrow = new SvgCachedImage
            {
                AutomationId = "FuelCardEnrolmentArrow",
                HeightRequest = 8,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Rotation = -90,
                Source = SvgResource("down_chevron.svg")
            };
            fuelCardArrow.SetBinding(VisualElement.IsVisibleProperty, "IsArrowVisible");

            var fuelCardRow = new StackLayout
            {
                AutomationId = "ViewFuelCardSectionInPopup",
                BackgroundColor = Color.White,
                Orientation = StackOrientation.Horizontal
            };
            var fuelCardTap = new TapGestureRecognizer();
            fuelCardTap.SetBinding(TapGestureRecognizer.CommandProperty, "FuelCardProgramCommand");
            fuelCardRow.GestureRecognizers.Add(fuelCardTap);
            fuelCardRow.Children.Add(fuelCardFrame);
            fuelCardRow.Children.Add(fuelCardText);
            fuelCardRow.Children.Add(fuelCardArrow);

            var fuelCardSection = new StackLayout { Spacing = 0 };
            fuelCardSection.SetBinding(VisualElement.IsVisibleProperty, "IsFuelCardSectionVisible");
            fuelCardSection.Children.Add(fuelCardRow);
            Grid.SetRow(fuelCardSection, 6);
            Grid.SetColumnSpan(fuelCardSection, 3);

            var fuelCardSeparator = new BoxView { HeightRequest = 1, Color = Color.FromHex("#DDDDDD") };
            fuelCardSeparator.SetBinding(VisualElement.IsVisibleProperty, "IsFuelCardSectionVisible");
            var fuelCardSeparatorLayout = new StackLayout();
            fuelCardSeparatorLayout.Children.Add(fuelCardSeparator);
            Grid.SetRow(fuelCardSeparatorLayout, 7);
            Grid.SetColumnSpan(fuelCardSeparatorLayout, 2);

            // Actions
            var actionTextColor = Color.FromHex("#0091EA");

            DirectionsIcon = new SvgCachedImage
            {
                AutomationId = "DirectionsIcon",
                HeightRequest = 42,
                Source = SvgResource("icon_direction.svg"),
                VerticalOptions = LayoutOptions.Start,
                WidthRequest = 42
            };
            var directionsIconTap = new TapGestureRecognizer();
            directionsIconTap.Tapped += TapGestureRecognizer_Tapped;
            DirectionsIcon.GestureRecognizers.Add(directionsIconTap);
            DirectionsLabel = new Label
            {
                FontSize = 12,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                Text = "Directions",
                TextColor = actionTextColor
            };
            var directionsLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Center,
                Orientation = StackOrientation.Vertical,
                Spacing = 5
            };
            var directionsTap = new TapGestureRecognizer();
            directionsTap.Tapped += TapGestureRecognizer_Tapped;
            directionsLayout.GestureRecognizers.Add(directionsTap);
            directionsLayout.Children.Add(DirectionsIcon);
            directionsLayout.Children.Add(DirectionsLabel);

            CallIcon = new SvgCachedImage
            {
                AutomationId = "CallIcon",
                HeightRequest = 42,
                Source = SvgResource("icon_call.svg"),
                VerticalOptions = LayoutOptions.Start,
                WidthRequest = 42
            };
            CallLabel = new Label
            {
                FontSize = 12,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                Text = "Call",
                TextColor = actionTextColor
            };
            var callLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Center,
                IsVisible = false,
                Orientation = StackOrientation.Vertical,
                Spacing = 5
            };
            callLayout.Children.Add(CallIcon);
            callLayout.Children.Add(CallLabel);

            ShareIcon = new SvgCachedImage
            {
                AutomationId = "ShareIcon",
                HeightRequest = 42,
                Source = SvgResource("icon_share.svg"),
                VerticalOptions = LayoutOptions.Start,
                WidthRequest = 42
            };
            var shareIconTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            shareIconTap.Tapped += TapGestureRecognizer_Tapped_2;
            ShareIcon.GestureRecognizers.Add(shareIconTap);
            ShareLabel = new Label
            {
                FontSize = 12,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                Text = "Share",
                TextColor = actionTextColor
            };
            var shareLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Center,
                Orientation = StackOrientation.Vertical,
                Spacing = 5
            };
            var shareTap = new TapGestureRecognizer();
            shareTap.SetBinding(TapGestureRecognizer.CommandProperty, "ShareLocationDetailsCommand");
            shareLayout.GestureRecognizers.Add(shareTap);
            shareLayout.Children.Add(ShareIcon);
            shareLayout.Children.Add(ShareLabel);

            var actionsLayout = new StackLayout
            {
                Margin = new Thickness(0, 10, 0, 5),
                Orientation = StackOrientation.Horizontal,
                Spacing = 30,
                VerticalOptions = LayoutOptions.Center
            };
            actionsLayout.Children.Add(directionsLayout);
            actionsLayout.Children.Add(callLayout);
            actionsLayout.Children.Add(shareLayout);
            Grid.SetRow(actionsLayout, 8);

            // Details grid
            Details_Grid = new Grid { Margin = new Thickness(18, 10, 15, 0), RowSpacing = 0 };
            for (var row = 0; row < 9; row++)
            {
                Details_Grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            }
            Details_Grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(80, GridUnitType.Star) });
            Details_Grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20, GridUnitType.Star) });
            Details_Grid.Children.Add(Location_Name);
            Details_Grid.Children.Add(addressLayout);
            Details_Grid.Children.Add(pricingHeaderLayout);
            Details_Grid.Children.Add(pricesLayout);
            Details_Grid.Children.Add(updatedLayout);
            Details_Grid.Children.Add(updatedSeparatorLayout);
            Details_Grid.Children.Add(fuelCardSection);
            Details_Grid.Children.Add(fuelCardSeparatorLayout);
            Details_Grid.Children.Add(actionsLayout);
            Grid.SetRow(Details_Grid, 0);

            var triangle = new TriangleView
            {
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.Center,
                TranslationY = -1,
                WidthRequest = 30
            };
            Grid.SetRow(triangle, 1);
            Grid.SetColumn(triangle, 0);

            var pinGrid = new Grid { BackgroundColor = Color.Transparent, RowSpacing = 0 };
            pinGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            pinGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(15) });
            pinGrid.Children.Add(Details_Grid);
            pinGrid.Children.Add(triangle);

            Thickness mapPinMargin;
            switch (Device.RuntimePlatform)
            {
                case Device.iOS:
                    mapPinMargin = new Thickness(15, -40, 15, 40);
                    break;
                case Device.Android:
                case "WinPhone":
                case "Windows":
                    mapPinMargin = new Thickness(15, -60, 15, 60);
                    break;
                default:
                    mapPinMargin = new Thickness(0);
                    break;
            }

            Map_Pin = new ShadowFrame
            {
                Padding = new Thickness(0, 0, 0, -15),
                BackgroundColor = Color.White,
                CornerRadius = 10,
                HasShadow = true,
                IsClippedToBounds = false,
                IsVisible = false,
                TranslationY = -125,
                VerticalOptions = LayoutOptions.Center,
                Margin = mapPinMargin,
                Content = pinGrid
            };

            var mapGrid = new Grid();
            mapGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            mapGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            mapGrid.Children.Add(androidMap);
            mapGrid.Children.Add(map);
            mapGrid.Children.Add(Map_Pin);

            var contentGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            contentGrid.Children.Add(mapGrid);

            var root = new StackLayout { Spacing = 0 };
            root.Children.Add(gpsBanner);
            root.Children.Add(new NavigationBar());
            root.Children.Add(contentGrid);

            Content = root;
        }

        private Style FindStyle(string key)
        {
            // Page resources come first, then application resources. A key found in neither gives
            // null, and so does a value that is not a Style, so the label keeps its default style.
            if (Resources.TryGetValue(key, out var value) ||
                (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value)))
            {
                return value as Style;
            }

            return null;
        }

        private static ImageSource SvgResource(string fileName)
        {
            return (ImageSource)new FFImageLoading.Forms.ImageSourceConverter()
                .ConvertFromInvariantString($"resource://Briralix.DriverMobile.Resources.{fileName}");
        }

        /// <summary>
        /// The caller must make sure _currentFuelStation is not null. Savings is pump minus card,
        /// e.g. 3.09 - 2.94 = 0.15, shown as "0.15". It is negative when the card price is higher.
        /// </summary>
        private void GroupOffsetSavingsLayout()
        {
            // "f2" gives two decimals in the current culture with no currency sign, e.g. 3.094
            // becomes "3.09", so the "$" placeholder text set in InitializeComponent is replaced
            // by bare numbers.
            My_Price.Text = _currentFuelStation.CardPrice.ToString("f2");
            Pump_Price.Text = _currentFuelStation.StandardPrice.ToString("f2");
            double diff = Convert.ToDouble(_currentFuelStation.StandardPrice - _currentFuelStation.CardPrice);
            Savings.Text = diff.ToString("f2");
            // Shows the device's current weekday, not a date taken from the station data.
            Updated_day.Text = $"Updated: {DateTime.Now.DayOfWeek}";
        }

        /// <summary>
        /// Both map click handlers send the same message and ignore the clicked position.
        /// </summary>
        private void AndroidMap_MapClicked(object sender, MapClickedEventArgs e)
        {
            // Sends false on "SLIDE_UP_FUEL_CARD_ENROLL_POPUP" with a new CustomMapPage as the
            // sender, so subscribers must listen for that sender type.
            MessagingCenter.Send<CustomMapPage, bool>(new CustomMapPage(), "SLIDE_UP_FUEL_CARD_ENROLL_POPUP", false);
        }

        private void OnMap_MapClicked(object sender, MapClickedEventArgs e)
        {
            MessagingCenter.Send<CustomMapPage, bool>(new CustomMapPage(), "SLIDE_UP_FUEL_CARD_ENROLL_POPUP", false);
        }

        private async void TapGestureRecognizer_Tapped_2(object sender, EventArgs e)
        {
            // Without this check the share text would throw on the station fields. The directions
            // handler has the same check.
            if (_currentFuelStation is null)
                return;

            // Opens the platform share sheet with the station name in the text and the station's
            // coordinates in the Uri.
            await Share.RequestAsync(new ShareTextRequest
            {
                Title = "Share Location",
                Subject = "Check out this awesome petrol/diesel pump.",
                Text = $"Me & a driver from {AppConfig.AppTitle} application is heading to this location: {_currentFuelStation.Name}. We would love it if you join the driver app by downloading it here " +
                $"(https://play.google.com/store/apps/details?id={AppInfo.PackageName}) and following this driver to earn cash back on your driver app or make a donation to OzHarvest.",
                Uri = $"http://www.google.com/maps/?q={_currentFuelStation.Latitude},{_currentFuelStation.Longitude}"
            });
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            if (_currentFuelStation is null)
                return;

            // Hands the URL to the system, which opens it with the station coordinates as the
            // driving destination.
            Device.OpenUri(new Uri($"http://maps.google.com/?daddr={_currentFuelStation.Latitude},{_currentFuelStation.Longitude}"));
        }

        async void Map_MyLocationButtonClicked(object sender, MyLocationButtonClickedEventArgs e)
        {
            // Runs only when the last "MOVE_TO_SELECTED_LOCATION" message asked for focus, and it
            // resets the flag at the end so it runs once per message.
            if (_firstTimeStart)
            {
                // With no station from the message, a new one is built so the camera and pin still
                // have a position; it stays current, so later Share and Directions taps use these
                // coordinates.
                if (_currentFuelStation is null)
                {
                    _currentFuelStation = new FuelStation();

                    // A station created here takes map's camera target as its position.
                    _currentFuelStation.Latitude = map.CameraPosition.Target.Latitude;
                    _currentFuelStation.Longitude = map.CameraPosition.Target.Longitude;
                }

                // Zoom 15; FocusOnSelectedLocation later animates androidMap to the same position
                // and zoom again.
                androidMap.AnimateCamera(CameraUpdateFactory.NewCameraPosition(
                                       new CameraPosition(new Position(_currentFuelStation.Latitude, _currentFuelStation.Longitude), 15)));

                // Fuel stations are loaded at most once per message that allows it. The flag is
                // cleared only after the load finishes.
                if (_addFuelStations)
                {
                    // BindingContext is the view model autowired in InitializeComponent, and the
                    // cast throws if another context is set. If the load throws, both flags stay
                    // true, so the next button press tries again.
                    await ((MapViewPageViewModel)this.BindingContext).LoadFuelStationsInMapAcitity();
                    _addFuelStations = false;
                }
                FocusOnSelectedLocation();
                _firstTimeStart = false;
            }
        }

        /// <summary>
        /// Called both by SizeChanged and directly, with null arguments, from the message handler.
        /// It shows a single pin with a 10-mile region around the station.
        /// </summary>
        private void Map_Pin_SizeChanged(object sender, EventArgs e)
        {
            if (_currentFuelStation is null)
                return;

            // The out value is discarded; the call only resets the card margin.
            SetPinMarginForPlatform(out var hc);
            MovePinCustom pin = new MovePinCustom
            {
                Background = Color.Red,
                Location = new Position(_currentFuelStation.Latitude, _currentFuelStation.Longitude),
                IsVisible = true,
                HeightRequest = 30

            };
            pin.PinClicked += MoveLocation_PinClicked;

            // Clearing the pins first keeps only one pin on the map when this runs again. The
            // same pin and region go to androidMap, the map shown on Android.
            map.Pins.Clear();
            androidMap.Pins.Clear();

            // Centers a span on the station reaching 10 miles out, e.g. about 20 miles edge to
            // edge.
            var region = MapSpan.FromCenterAndRadius(
            new Position(_currentFuelStation.Latitude, _currentFuelStation.Longitude), Distance.FromMiles(10));
            map.SetVisibleRegion(region);
            // Passing false moves androidMap to the region at once, with no animation.
            androidMap.MoveToRegion(region, false);
            map.Pins.Add(pin);
            androidMap.Pins.Add(pin);
        }

        private void MapViewPage_SizeChanged(object sender, EventArgs e)
        {
            // For example, on Android this reapplies a 15 top margin.
            SetPinMarginForPlatform(out var hc);
        }

        private void MoveLocation_PinClicked(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Unlike Map_Pin_SizeChanged, this also centers and animates androidMap at zoom 15 and
        /// reveals the card; both maps get the same pin instance.
        /// </summary>
        private void FocusOnSelectedLocation()
        {
            // The message can deliver a null station, so this returns before any map work.
            if (_currentFuelStation is null || map is null)
                return;

            SetPinMarginForPlatform(out var hc);

            map.Pins.Clear();
            MovePinCustom pin = new MovePinCustom
            {
                Background = Color.Red,
                Location = new Position(_currentFuelStation.Latitude, _currentFuelStation.Longitude),
                IsVisible = true,
                HeightRequest = 30
            };

            pin.PinClicked += MoveLocation_PinClicked;

            map.BindingContext = null;
            map.SetVisibleRegion(MapSpan.FromCenterAndRadius(
            new Xamarin.Forms.GoogleMaps.Position(_currentFuelStation.Latitude, _currentFuelStation.Longitude), Xamarin.Forms.GoogleMaps.Distance.FromMiles(10)));
            map.Pins.Add(pin);
            androidMap.Pins.Clear();
            androidMap.Pins.Add(pin);

            // androidMap.Width and Height are -1 until layout, so this centering relies on the
            // page already having been measured.
            androidMap.Center(new Position(_currentFuelStation.Latitude, _currentFuelStation.Longitude),
                15, (float)androidMap.Width, (float)androidMap.Height);

            // Center places androidMap directly, then this animation moves it to the same point at
            // zoom 15.
            androidMap.AnimateCamera(CameraUpdateFactory.NewCameraPosition(
                                       new CameraPosition(new Position(_currentFuelStation.Latitude, _currentFuelStation.Longitude), 15)));


            // The details card starts hidden and becomes visible only here.
            Map_Pin.IsVisible = true;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Subscribes on every appearance, and nothing shown unsubscribes. The message fields
            // replace all three state flags before the pin is redrawn.
            MessagingCenter.Subscribe<MapViewPageViewModel, SelectedLocationMessage>(this, "MOVE_TO_SELECTED_LOCATION", (_, a) =>
            {
                // A null station is accepted; the price labels then keep their previous text and
                // the pin redraw returns early.
                this._currentFuelStation = a.FuelStation;
                this._addFuelStations = a.AddFuelStations;
                this._firstTimeStart = a.FocusOnLocation;

                if (_currentFuelStation != null)
                {
                    GroupOffsetSavingsLayout();
                }

                // Redraws the pin with null sender and args; the card stays hidden until the
                // location button handler calls FocusOnSelectedLocation.
                Map_Pin_SizeChanged(null, null);

            });
        }

        /// <summary>
        /// Sets Map_Pin.Margin per platform. splitRatio is always 0.5 for a nonzero height, e.g.
        /// 1 - 300/600, and callers ignore it.
        /// </summary>
        private void SetPinMarginForPlatform(out double splitRatio)
        {
            // Before layout map.Height is -1, so the ratio is 1 - (-0.5)/(-1) = 0.5; at height 0
            // it is 0/0, which gives NaN.
            var bottomOfMap = map.Height;
            var middle = bottomOfMap / 2;
            splitRatio = 1 - middle / bottomOfMap;

            // Android gets a 15 top margin and every other platform gets zero, which replaces the
            // per-platform margins that InitializeComponent set.
            switch (DeviceInfo.Platform == DevicePlatform.Android)
            {
                case true:
                    Map_Pin.Margin = new Thickness(0, 15, 0, 0);
                    break;
                default:
                    Map_Pin.Margin = new Thickness(0, 0, 0, 0);
                    break;
            }
        }
    }
}
