/*
 * Builds the add-driver form in code and binds its fields, border colours and error labels to
 * view-model properties by name.
 */
namespace Briralix.DriverMobile.Views {
    using System.Diagnostics.CodeAnalysis;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    using Xamarin.Forms.Internals;
    using FFImageLoading.Svg.Forms;
    using Prism.Mvvm;
    using Briralix.DriverMobile.CustomElements;
    using Briralix.DriverMobile.Views.ControlTemplates;
    using Briralix.DriverMobile.Views.CustomPages;
    
    
    public partial class AddNewDriversPage : global::Briralix.DriverMobile.Views.CustomPages.CustomContentPage {
        
        /// <summary>
        /// Returns early after __InitComponentRuntime when a resource loader or XAML provider
        /// supplies content; otherwise it builds the tree by hand and registers the five named
        /// fields.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private void InitializeComponent() {
            if ((global::Xamarin.Forms.Internals.ResourceLoader.IsEnabled == true)) {
                global::Xamarin.Forms.Internals.ResourceLoader.ResourceLoadingQuery resourceLoadingQuery = new global::Xamarin.Forms.Internals.ResourceLoader.ResourceLoadingQuery();
                resourceLoadingQuery.AssemblyName = typeof(AddNewDriversPage).Assembly.GetName();
                resourceLoadingQuery.ResourcePath = "Views/AddNewDriversPage.xaml";
                resourceLoadingQuery.Instance = this;
                if (global::Xamarin.Forms.Internals.ResourceLoader.CanProvideContentFor(resourceLoadingQuery)) {
                    this.__InitComponentRuntime();
                    return;
                }
            }
            if ((global::Xamarin.Forms.Xaml.Internals.XamlLoader.XamlFileProvider != null)) {
                var stream = global::Xamarin.Forms.Xaml.Internals.XamlLoader.XamlFileProvider(this.GetType());
                if ((stream != null)) {
                    this.__InitComponentRuntime();
                    return;
                }
            }

            Title = "EditProfilePage";
            SetValue(ViewModelLocator.AutowireViewModelProperty, true);
            SetValue(CustomContentPage.EnableBackButtonOverrideProperty, true);
            Padding = Device.RuntimePlatform == Device.iOS ? new Thickness(0, 40, 0, 0) : default(Thickness);

            // GPS banner and navigation bar
            var gpsBanner = new GpsBannerView();
            gpsBanner.SetBinding(GpsBannerView.GPSStatusProperty, "CurrentGPSBannerStatus");
            gpsBanner.SetBinding(GpsBannerView.OnTappedCommandProperty, "GPSBannerCommand");
            gpsBanner.SetBinding(GpsBannerView.CommandParameterProperty, "CurrentGPSBannerStatus");
            gpsBanner.SetBinding(GpsBannerView.LocationProperty, "LastKnownCityState");
            gpsBanner.SetBinding(GpsBannerView.OnTappedCommandLiveChatProperty, "LiveChatCommand");

            var navigationBar = new NavigationBar();

            // Back arrow
            var backArrowImage = new SvgCachedImage {
                WidthRequest = 16,
                HeightRequest = 16,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                Source = (ImageSource)new global::FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("resource://Briralix.DriverMobile.Resources.back_navigation_arrow.svg"),
            };
            var backArrowTap = new TapGestureRecognizer();
            backArrowTap.SetBinding(TapGestureRecognizer.CommandProperty, "GoBackCommand");
            var backArrowFrame = new StackLayout {
                Margin = new Thickness(20, -32, 0, 0),
                VerticalOptions = LayoutOptions.Center,
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Start,
                IsVisible = Device.RuntimePlatform != Device.iOS,
                AutomationId = "LocationTrackingTitleBarBackArrowFrame",
            };
            backArrowFrame.GestureRecognizers.Add(backArrowTap);
            backArrowFrame.Children.Add(backArrowImage);

            // Title
            var titleLabel = new Label {
                Margin = new Thickness(0, 25, 0, 0),
                TextColor = Color.FromHex("#333333"),
                FontSize = 38,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                AutomationId = "TitleText",
            };
            titleLabel.SetBinding(Label.TextProperty, "TitleText");

            var allFieldsRequiredLabel = new Label {
                Margin = new Thickness(15, 25, 0, 0),
                FontSize = 16,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                AutomationId = "AllFieldsRequiredText",
            };
            allFieldsRequiredLabel.SetBinding(Label.TextProperty, "AllFieldsRequiredText");
            allFieldsRequiredLabel.SetBinding(Label.TextColorProperty, "AllFieldsRequiredTextColor");

            // First name
            var firstNameLabel = new Label {
                AutomationId = "FirstNameText",
                TextColor = Color.FromHex("#858585"),
                FontAttributes = FontAttributes.Bold,
                FontSize = 12,
                HorizontalOptions = LayoutOptions.StartAndExpand,
            };
            firstNameLabel.SetBinding(Label.TextProperty, "FirstNameText");

            FirstName = new BorderlessEntry {
                Margin = new Thickness(10, 1, 10, 1),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand,
                AutomationId = "FirstNameEntryFrame",
                BackgroundColor = Color.Transparent,
                TextColor = Color.FromHex("#333333"),
                FontSize = 16,
                HeightRequest = 50,
            };
            FirstName.SetBinding(Entry.TextProperty, "FirstName");

            var firstNameCorner = new ConnectedCornerView {
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
            };
            firstNameCorner.SetBinding(ConnectedCornerView.BorderColorProperty, "FirstNameBorder");
            firstNameCorner.SetValue(ConnectedCornerView.BorderWidthProperty, 1);
            firstNameCorner.SetValue(ConnectedCornerView.RoundedCornerRadiusProperty, 0d);
            firstNameCorner.Children.Add(FirstName);

            var firstNameTap = new TapGestureRecognizer();
            firstNameTap.Tapped += Handle_Tapped_First_Name;
            var firstNameRow = new StackLayout {
                Orientation = StackOrientation.Horizontal,
                BackgroundColor = Color.White,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(1),
            };
            firstNameRow.GestureRecognizers.Add(firstNameTap);
            firstNameRow.Children.Add(firstNameCorner);

            var firstNameBorder = new StackLayout {
                HeightRequest = 50,
                Margin = new Thickness(0, 10, 0, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
            };
            firstNameBorder.SetBinding(VisualElement.BackgroundColorProperty, "FirstNameBorder");
            firstNameBorder.Children.Add(firstNameRow);

            var firstNameRequiredLabel = new Label {
                TextColor = Color.FromHex("#D50000"),
                FontSize = 12,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                AutomationId = "FirstNameRequiredText",
            };
            firstNameRequiredLabel.SetBinding(VisualElement.IsVisibleProperty, "FirstNameErrorVisible");
            firstNameRequiredLabel.SetBinding(Label.TextProperty, "RequiredText");

            // Last name
            var lastNameLabel = new Label {
                Margin = new Thickness(0, 20, 0, 0),
                AutomationId = "LastNameText",
                TextColor = Color.FromHex("#858585"),
                FontAttributes = FontAttributes.Bold,
                FontSize = 12,
                HorizontalOptions = LayoutOptions.StartAndExpand,
            };
            lastNameLabel.SetBinding(Label.TextProperty, "LastNameText");

            LastName = new BorderlessEntry {
                Margin = new Thickness(10, 1, 10, 1),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand,
                AutomationId = "LastNameEntryFrame",
                BackgroundColor = Color.Transparent,
                TextColor = Color.FromHex("#4B4B4B"),
                FontSize = 16,
                HeightRequest = 50,
            };
            LastName.SetBinding(Entry.TextProperty, "LastName");

            var lastNameCorner = new ConnectedCornerView {
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
            };
            lastNameCorner.SetBinding(ConnectedCornerView.BorderColorProperty, "LastNameBorder");
            lastNameCorner.SetValue(ConnectedCornerView.BorderWidthProperty, 1);
            lastNameCorner.SetValue(ConnectedCornerView.RoundedCornerRadiusProperty, 0d);
            lastNameCorner.Children.Add(LastName);

            var lastNameTap = new TapGestureRecognizer();
            lastNameTap.Tapped += Handle_Tapped_Last_Name;
            var lastNameRow = new StackLayout {
                Orientation = StackOrientation.Horizontal,
                BackgroundColor = Color.White,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(1),
            };
            lastNameRow.GestureRecognizers.Add(lastNameTap);
            lastNameRow.Children.Add(lastNameCorner);

            var lastNameBorder = new StackLayout {
                HeightRequest = 50,
                Margin = new Thickness(0, 10, 0, 0),
            };
            lastNameBorder.SetBinding(VisualElement.BackgroundColorProperty, "LastNameBorder");
            lastNameBorder.Children.Add(lastNameRow);

            var lastNameRequiredLabel = new Label {
                TextColor = Color.FromHex("#D50000"),
                FontSize = 12,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                AutomationId = "LastNameRequiredText",
            };
            lastNameRequiredLabel.SetBinding(VisualElement.IsVisibleProperty, "LastNameErrorVisible");
            lastNameRequiredLabel.SetBinding(Label.TextProperty, "RequiredText");

            // Country code
            var countryCodeLabel = new Label {
                Margin = new Thickness(0, 20, 0, 0),
                AutomationId = "CountryCodeText",
                TextColor = Color.FromHex("#858585"),
                FontAttributes = FontAttributes.Bold,
                FontSize = 12,
                HorizontalOptions = LayoutOptions.StartAndExpand,
            };
            countryCodeLabel.SetBinding(Label.TextProperty, "CountryCodeText");

            CountryCode = new Label {
                HorizontalTextAlignment = TextAlignment.Start,
                AutomationId = "CountryCodeEntryFrame",
                TextColor = Color.FromHex("#333333"),
                FontSize = 16,
            };
            CountryCode.SetBinding(Label.TextProperty, "CountryCode");

            var countryCodeValue = new StackLayout {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(15, 0, 0, 0),
            };
            countryCodeValue.Children.Add(CountryCode);

            var countryCodeChevron = new Image {
                Source = "chevron_down",
                HorizontalOptions = LayoutOptions.End,
                AutomationId = "CountryCodeChevron",
                Margin = new Thickness(0, 0, 5, 0),
            };

            var countryCodeCorner = new ConnectedCornerView {
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = 50,
            };
            countryCodeCorner.SetBinding(ConnectedCornerView.BorderColorProperty, "CountryCodeBorder");
            countryCodeCorner.SetValue(ConnectedCornerView.BorderWidthProperty, 1);
            countryCodeCorner.SetValue(ConnectedCornerView.RoundedCornerRadiusProperty, 0d);
            countryCodeCorner.Children.Add(countryCodeValue);
            countryCodeCorner.Children.Add(countryCodeChevron);

            var countryCodeTap = new TapGestureRecognizer();
            countryCodeTap.Tapped += Handle_Tapped_Country_Code;
            countryCodeTap.SetBinding(TapGestureRecognizer.CommandProperty, "ShowCountryCode");
            var countryCodeRow = new StackLayout {
                Orientation = StackOrientation.Horizontal,
                BackgroundColor = Color.White,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(1),
            };
            countryCodeRow.GestureRecognizers.Add(countryCodeTap);
            countryCodeRow.Children.Add(countryCodeCorner);

            var countryCodeBorder = new StackLayout {
                HeightRequest = 50,
                Margin = new Thickness(0, 10, 0, 0),
            };
            countryCodeBorder.SetBinding(VisualElement.BackgroundColorProperty, "CountryCodeBorder");
            countryCodeBorder.Children.Add(countryCodeRow);

            var countryCodeRequiredLabel = new Label {
                TextColor = Color.FromHex("#D50000"),
                FontSize = 12,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                AutomationId = "PhoneRequiredText",
            };
            countryCodeRequiredLabel.SetBinding(VisualElement.IsVisibleProperty, "CountryCodeErrorVisible");
            countryCodeRequiredLabel.SetBinding(Label.TextProperty, "RequiredText");

            var countryCodeColumn = new StackLayout();
            Grid.SetRow(countryCodeColumn, 0);
            Grid.SetColumn(countryCodeColumn, 0);
            countryCodeColumn.Children.Add(countryCodeLabel);
            countryCodeColumn.Children.Add(countryCodeBorder);
            countryCodeColumn.Children.Add(countryCodeRequiredLabel);

            // Phone
            var phoneLabel = new Label {
                Margin = new Thickness(0, 20, 0, 0),
                AutomationId = "PhoneText",
                TextColor = Color.FromHex("#858585"),
                FontAttributes = FontAttributes.Bold,
                FontSize = 12,
                HorizontalOptions = LayoutOptions.StartAndExpand,
            };
            phoneLabel.SetBinding(Label.TextProperty, "PhoneText");

            PhoneNumber = new BorderlessEntry {
                Margin = new Thickness(10, 1, 10, 1),
                Keyboard = Keyboard.Telephone,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand,
                AutomationId = "PhoneNumberEntryFrame",
                BackgroundColor = Color.Transparent,
                TextColor = Color.FromHex("#333333"),
                FontSize = 16,
                HeightRequest = 50,
            };
            PhoneNumber.SetBinding(Entry.TextProperty, "Phone");
            PhoneNumber.Behaviors.Add(new PhoneNumberValidationBehavior());

            var phoneCorner = new ConnectedCornerView {
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
            };
            phoneCorner.SetBinding(ConnectedCornerView.BorderColorProperty, "PhoneBorder");
            phoneCorner.SetValue(ConnectedCornerView.BorderWidthProperty, 1);
            phoneCorner.SetValue(ConnectedCornerView.RoundedCornerRadiusProperty, 0d);
            phoneCorner.Children.Add(PhoneNumber);

            var phoneTap = new TapGestureRecognizer();
            phoneTap.Tapped += Handle_Tapped_Phone_Number;
            var phoneRow = new StackLayout {
                Orientation = StackOrientation.Horizontal,
                BackgroundColor = Color.White,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(1),
            };
            phoneRow.GestureRecognizers.Add(phoneTap);
            phoneRow.Children.Add(phoneCorner);

            var phoneBorder = new StackLayout {
                HeightRequest = 50,
                Margin = new Thickness(0, 10, 0, 0),
            };
            phoneBorder.SetBinding(VisualElement.BackgroundColorProperty, "PhoneBorder");
            phoneBorder.Children.Add(phoneRow);

            var phoneRequiredLabel = new Label {
                TextColor = Color.FromHex("#D50000"),
                FontSize = 12,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                AutomationId = "PhoneRequiredText",
            };
            phoneRequiredLabel.SetBinding(VisualElement.IsVisibleProperty, "PhoneErrorVisible");
            phoneRequiredLabel.SetBinding(Label.TextProperty, "PhoneRequiredText");

            var phoneColumn = new StackLayout();
            Grid.SetRow(phoneColumn, 0);
            Grid.SetColumn(phoneColumn, 1);
            phoneColumn.Children.Add(phoneLabel);
            phoneColumn.Children.Add(phoneBorder);
            phoneColumn.Children.Add(phoneRequiredLabel);

            var phoneGrid = new Grid {
                RowDefinitions = {
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Star) },
                },
                ColumnDefinitions = {
                    new ColumnDefinition { Width = new GridLength(4, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(6, GridUnitType.Star) },
                },
            };
            phoneGrid.Children.Add(countryCodeColumn);
            phoneGrid.Children.Add(phoneColumn);

            // Email
            var emailLabel = new Label {
                Margin = new Thickness(0, 20, 0, 0),
                AutomationId = "PhoneText",
                TextColor = Color.FromHex("#858585"),
                FontAttributes = FontAttributes.Bold,
                FontSize = 12,
                HorizontalOptions = LayoutOptions.StartAndExpand,
            };
            emailLabel.SetBinding(Label.TextProperty, "EmailText");

            Email = new BorderlessEntry {
                Margin = new Thickness(10, 1, 10, 1),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand,
                AutomationId = "EmailBorderEntryFrame",
                BackgroundColor = Color.Transparent,
                TextColor = Color.FromHex("#333333"),
                FontSize = 16,
                HeightRequest = 50,
            };
            Email.SetBinding(Entry.TextProperty, "Email");

            var emailCorner = new ConnectedCornerView {
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
            };
            emailCorner.SetBinding(ConnectedCornerView.BorderColorProperty, "EmailBorder");
            emailCorner.SetValue(ConnectedCornerView.BorderWidthProperty, 1);
            emailCorner.SetValue(ConnectedCornerView.RoundedCornerRadiusProperty, 0d);
            emailCorner.Children.Add(Email);

            var emailTap = new TapGestureRecognizer();
            emailTap.Tapped += Handle_Tapped_Email;
            var emailRow = new StackLayout {
                Orientation = StackOrientation.Horizontal,
                BackgroundColor = Color.White,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(1),
            };
            emailRow.GestureRecognizers.Add(emailTap);
            emailRow.Children.Add(emailCorner);

            var emailBorder = new StackLayout {
                HeightRequest = 50,
                Margin = new Thickness(0, 10, 0, 0),
            };
            emailBorder.SetBinding(VisualElement.BackgroundColorProperty, "EmailBorder");
            emailBorder.Children.Add(emailRow);

            var emailRequiredLabel = new Label {
                TextColor = Color.FromHex("#D50000"),
                FontSize = 12,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                AutomationId = "PhoneRequiredText",
            };
            emailRequiredLabel.SetBinding(VisualElement.IsVisibleProperty, "EmailErrorVisible");
            emailRequiredLabel.SetBinding(Label.TextProperty, "EmailRequiredText");

            // Create button
            var createLabel = new Label {
                FontSize = 18,
                FontAttributes = FontAttributes.Bold,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                TextColor = Color.White,
            };
            createLabel.SetBinding(Label.TextProperty, "CreateText");

            var createTap = new TapGestureRecognizer();
            createTap.SetBinding(TapGestureRecognizer.CommandProperty, "CreateCommand");
            var createButton = new MaterialFrame {
                BorderColor = Color.Transparent,
                HasShadow = true,
                Padding = new Thickness(10),
                BackgroundColor = Color.FromHex("#0091EA"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Content = createLabel,
            };
            createButton.GestureRecognizers.Add(createTap);

            var createRow = new StackLayout {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(0, 20, 0, 5),
            };
            createRow.Children.Add(createButton);

            // Form
            var fieldsStack = new StackLayout {
                Margin = new Thickness(15, 10, 15, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
            };
            fieldsStack.Children.Add(firstNameLabel);
            fieldsStack.Children.Add(firstNameBorder);
            fieldsStack.Children.Add(firstNameRequiredLabel);
            fieldsStack.Children.Add(lastNameLabel);
            fieldsStack.Children.Add(lastNameBorder);
            fieldsStack.Children.Add(lastNameRequiredLabel);
            fieldsStack.Children.Add(phoneGrid);
            fieldsStack.Children.Add(emailLabel);
            fieldsStack.Children.Add(emailBorder);
            fieldsStack.Children.Add(emailRequiredLabel);
            fieldsStack.Children.Add(createRow);

            var formStack = new StackLayout {
                Margin = new Thickness(0, 40, 0, 0),
            };
            formStack.Children.Add(titleLabel);
            formStack.Children.Add(allFieldsRequiredLabel);
            formStack.Children.Add(fieldsStack);

            var frameContent = new StackLayout {
                Margin = new Thickness(-20, -20, -20, 0),
            };
            frameContent.Children.Add(formStack);

            var formFrame = new Frame {
                CornerRadius = 5f,
                HasShadow = false,
                VerticalOptions = LayoutOptions.StartAndExpand,
                Margin = new Thickness(15, 50, 15, 20),
                BackgroundColor = Color.White,
                Padding = new Thickness(15, 10, 15, 15),
                Content = frameContent,
            };

            var frameHolder = new StackLayout {
                Margin = new Thickness(0, 15, 0, 10),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
            };
            frameHolder.Children.Add(formFrame);

            var formCell = new StackLayout();
            Grid.SetRow(formCell, 0);
            Grid.SetColumn(formCell, 0);
            formCell.Children.Add(frameHolder);

            // Bubble icon
            var bubbleIcon = new Image {
                Source = "add_driver_modal",
                HeightRequest = 90,
                WidthRequest = 90,
                AutomationId = "AddDriverBubbleIcon",
            };
            var bubbleCell = new StackLayout {
                VerticalOptions = LayoutOptions.Start,
                Margin = new Thickness(0, 15, 0, 0),
            };
            Grid.SetRow(bubbleCell, 0);
            Grid.SetColumn(bubbleCell, 0);
            bubbleCell.Children.Add(bubbleIcon);

            var overlayGrid = new Grid {
                RowDefinitions = {
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Star) },
                },
                ColumnDefinitions = {
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                },
            };
            overlayGrid.Children.Add(formCell);
            overlayGrid.Children.Add(bubbleCell);

            var scrollContent = new StackLayout();
            Grid.SetRow(scrollContent, 0);
            Grid.SetColumn(scrollContent, 0);
            scrollContent.Children.Add(overlayGrid);

            var scrollView = new ScrollView {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Content = scrollContent,
            };

            var background = new StackLayout {
                BackgroundColor = Color.FromHex("#F5F5F5"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
            };
            Grid.SetRow(background, 0);
            Grid.SetColumn(background, 0);

            var contentGrid = new Grid {
                RowDefinitions = {
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Star) },
                },
                ColumnDefinitions = {
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                },
            };
            contentGrid.Children.Add(background);
            contentGrid.Children.Add(scrollView);

            var rootStack = new StackLayout {
                Orientation = StackOrientation.Vertical,
            };
            rootStack.Children.Add(gpsBanner);
            rootStack.Children.Add(navigationBar);
            rootStack.Children.Add(backArrowFrame);
            rootStack.Children.Add(contentGrid);

            // Named elements
            INameScope nameScope = NameScope.GetNameScope(this) ?? new NameScope();
            NameScope.SetNameScope(this, nameScope);
            nameScope.RegisterName("FirstName", FirstName);
            FirstName.StyleId = FirstName.StyleId ?? "FirstName";
            nameScope.RegisterName("LastName", LastName);
            LastName.StyleId = LastName.StyleId ?? "LastName";
            nameScope.RegisterName("CountryCode", CountryCode);
            CountryCode.StyleId = CountryCode.StyleId ?? "CountryCode";
            nameScope.RegisterName("PhoneNumber", PhoneNumber);
            PhoneNumber.StyleId = PhoneNumber.StyleId ?? "PhoneNumber";
            nameScope.RegisterName("Email", Email);
            Email.StyleId = Email.StyleId ?? "Email";

            Content = rootStack;
        }
    }
}
