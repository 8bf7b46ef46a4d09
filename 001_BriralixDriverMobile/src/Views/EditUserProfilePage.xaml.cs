/*
 * Builds the profile edit screen entirely in code: a GPS banner, a navigation bar, a back arrow
 * shown only on Android, and a scrolling white card. The card holds the name fields, the phone
 * sections, email text and a save button. Almost every control gets its text, colour, visibility
 * or command by binding to a string path on the autowired view model. Small static helpers build
 * the repeated pieces. An input box nests an entry inside a bound border, inside a white inner
 * layout, inside an outer layout.
 */
using FFImageLoading.Svg.Forms;
using Prism.Mvvm;
using Xamarin.Forms;
using Briralix.DriverMobile.CustomElements;
using Briralix.DriverMobile.Views.ControlTemplates;
using Briralix.DriverMobile.Views.CustomPages;

namespace Briralix.DriverMobile.Views
{
    public partial class EditUserProfilePage : CustomContentPage
    {
        public EditUserProfilePage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Binding paths are plain strings. A renamed view model property leaves its control
        /// unbound without any compile error.
        /// </summary>
        private void InitializeComponent()
        {
            Title = "EditProfilePage";
            ViewModelLocator.SetAutowireViewModel(this, true);
            SetValue(EnableBackButtonOverrideProperty, true);
            if (Device.RuntimePlatform == Device.iOS)
            {
                Padding = new Thickness(0, 40, 0, 0);
            }

            var gpsBanner = new GpsBannerView();
            gpsBanner.SetBinding(GpsBannerView.GPSStatusProperty, "CurrentGPSBannerStatus");
            gpsBanner.SetBinding(GpsBannerView.OnTappedCommandProperty, "GPSBannerCommand");
            gpsBanner.SetBinding(GpsBannerView.CommandParameterProperty, "CurrentGPSBannerStatus");
            gpsBanner.SetBinding(GpsBannerView.LocationProperty, "LastKnownCityState");
            gpsBanner.SetBinding(GpsBannerView.OnTappedCommandLiveChatProperty, "LiveChatCommand");

            var backArrow = new SvgCachedImage
            {
                WidthRequest = 16,
                HeightRequest = 16,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center
            };
            backArrow.SetValue(SvgCachedImage.SourceProperty,
                new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("resource://Briralix.DriverMobile.Resources.back_navigation_arrow.svg"));

            var backTap = new TapGestureRecognizer();
            backTap.SetBinding(TapGestureRecognizer.CommandProperty, "GoBackCommand");

            var backButton = new StackLayout
            {
                Margin = new Thickness(20, -32, 0, 0),
                VerticalOptions = LayoutOptions.Center,
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Start,
                IsVisible = Device.RuntimePlatform == Device.Android,
                AutomationId = "LocationTrackingTitleBarBackArrowFrame",
                Children = { backArrow }
            };
            backButton.GestureRecognizers.Add(backTap);

            var titleLabel = new Label
            {
                Margin = new Thickness(0, 25, 0, 0),
                TextColor = Color.FromHex("#333333"),
                FontSize = 38,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                AutomationId = "TitleText"
            };
            titleLabel.SetBinding(Label.TextProperty, "TitleText");

            var allFieldsRequiredLabel = new Label
            {
                Margin = new Thickness(15, 25, 0, 0),
                FontSize = 16,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                AutomationId = "AllFieldsRequiredText"
            };
            allFieldsRequiredLabel.SetBinding(Label.TextProperty, "AllFieldsRequiredText");
            allFieldsRequiredLabel.SetBinding(Label.TextColorProperty, "AllFieldsRequiredTextColor");

            // First name
            FirstName = CreateEntry("FirstName", "FirstNameEntryFrame", Color.FromHex("#333333"));
            FirstName.StyleId = "FirstName";
            var firstNameTap = new TapGestureRecognizer();
            firstNameTap.Tapped += Handle_Tapped_First_Name;
            var firstNameBox = CreateInputBox("FirstNameBorder", firstNameTap, CreateBorder("FirstNameBorder", FirstName));
            firstNameBox.HorizontalOptions = LayoutOptions.FillAndExpand;

            // Last name
            LastName = CreateEntry("LastName", "LastNameEntryFrame", Color.FromHex("#4B4B4B"));
            LastName.StyleId = "LastName";
            var lastNameTap = new TapGestureRecognizer();
            lastNameTap.Tapped += Handle_Tapped_Last_Name;
            var lastNameBox = CreateInputBox("LastNameBorder", lastNameTap, CreateBorder("LastNameBorder", LastName));

            // Phone number (Europe)
            PhoneNumberEU = CreateEntry("Phone", "PhoneNumberEntryFrame", Color.FromHex("#333333"));
            PhoneNumberEU.StyleId = "PhoneNumberEU";
            PhoneNumberEU.Behaviors.Add(new PhoneNumberValidationBehavior());
            var phoneEuTap = new TapGestureRecognizer();
            phoneEuTap.Tapped += Handle_Tapped_Phone_Number_EU;
            var phoneEuBox = CreateInputBox("PhoneBorder", phoneEuTap, CreateBorder("PhoneBorder", PhoneNumberEU));

            var europePhoneSection = new StackLayout
            {
                Children =
                {
                    CreateCaption("PhoneText", "PhoneText", new Thickness(0, 20, 0, 0)),
                    phoneEuBox,
                    CreateRequiredLabel("PhoneErrorVisible", "RequiredText", "PhoneRequiredText")
                }
            };
            europePhoneSection.SetBinding(IsVisibleProperty, "IsEurope");

            // Country code (North America)
            CountryCode = new Label
            {
                HorizontalTextAlignment = TextAlignment.Start,
                AutomationId = "CountryCodeEntryFrame",
                TextColor = Color.FromHex("#333333"),
                FontSize = 16
            };
            CountryCode.StyleId = "CountryCode";
            CountryCode.SetBinding(Label.TextProperty, "CountryCode");

            var countryCodeHolder = new StackLayout
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(15, 0, 0, 0),
                Children = { CountryCode }
            };
            var countryCodeChevron = new Image
            {
                Source = "chevron_down",
                HorizontalOptions = LayoutOptions.End,
                AutomationId = "CountryCodeChevron",
                Margin = new Thickness(0, 0, 5, 0)
            };
            var countryCodeBorder = CreateBorder("CountryCodeBorder", countryCodeHolder, countryCodeChevron);
            countryCodeBorder.HeightRequest = 50;

            var countryCodeTap = new TapGestureRecognizer();
            countryCodeTap.Tapped += Handle_Tapped_Country_Code;
            countryCodeTap.SetBinding(TapGestureRecognizer.CommandProperty, "ShowCountryCode");
            var countryCodeBox = CreateInputBox("CountryCodeBorder", countryCodeTap, countryCodeBorder);

            var countryCodeColumn = new StackLayout
            {
                Children =
                {
                    CreateCaption("CountryCodeText", "CountryCodeText", new Thickness(0, 20, 0, 0)),
                    countryCodeBox,
                    CreateRequiredLabel("CountryCodeErrorVisible", "RequiredText", "PhoneRequiredText")
                }
            };

            // Phone number (North America)
            PhoneNumber = CreateEntry("Phone", "PhoneNumberEntryFrame", Color.FromHex("#333333"));
            PhoneNumber.StyleId = "PhoneNumber";
            PhoneNumber.Behaviors.Add(new PhoneNumberValidationBehavior());
            var phoneTap = new TapGestureRecognizer();
            phoneTap.Tapped += Handle_Tapped_Phone_Number;
            var phoneBox = CreateInputBox("PhoneBorder", phoneTap, CreateBorder("PhoneBorder", PhoneNumber));

            var phoneColumn = new StackLayout
            {
                Children =
                {
                    CreateCaption("PhoneText", "PhoneText", new Thickness(0, 20, 0, 0)),
                    phoneBox,
                    CreateRequiredLabel("PhoneErrorVisible", "PhoneRequiredText", "PhoneRequiredText")
                }
            };
            Grid.SetColumn(phoneColumn, 1);

            var northAmericaPhoneSection = new Grid
            {
                RowDefinitions = { new RowDefinition { Height = GridLength.Star } },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(4, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(6, GridUnitType.Star) }
                },
                Children = { countryCodeColumn, phoneColumn }
            };
            northAmericaPhoneSection.SetBinding(IsVisibleProperty, "IsNA");

            // Email and feedback
            var emailCaption = new Label
            {
                Margin = new Thickness(0, 15, 0, 0),
                AutomationId = "EmailText",
                TextColor = Color.FromHex("#858585"),
                FontSize = 12,
                FontAttributes = FontAttributes.Bold,
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            emailCaption.SetBinding(Label.TextProperty, "EmailText");

            var emailLabel = new Label
            {
                AutomationId = "EmailText",
                TextColor = Color.FromHex("#333333"),
                FontSize = 16,
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            emailLabel.SetBinding(Label.TextProperty, "Email");

            var descriptionLabel = new Label
            {
                Margin = new Thickness(0, 10, 0, 0),
                AutomationId = "EmailText",
                TextColor = Color.FromHex("#333333"),
                FontSize = 14,
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            descriptionLabel.SetBinding(Label.TextProperty, "Description_Text1");

            var feedbackEmailLabel = new Label
            {
                AutomationId = "EmailText",
                TextColor = Color.FromHex("#0091EA"),
                FontSize = 14,
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            feedbackEmailLabel.SetBinding(Label.TextProperty, "FeedbackEmail");
            var feedbackEmailTap = new TapGestureRecognizer();
            feedbackEmailTap.SetBinding(TapGestureRecognizer.CommandProperty, "OpenEmail");
            feedbackEmailLabel.GestureRecognizers.Add(feedbackEmailTap);

            var separator = new BoxView
            {
                HeightRequest = 2,
                BackgroundColor = Color.FromHex("#F5F5F5"),
                Margin = new Thickness(0, 20, 0, 20)
            };

            // Save button
            var saveLabel = new Label
            {
                FontSize = 18,
                FontAttributes = FontAttributes.Bold,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                TextColor = Color.White
            };
            saveLabel.SetBinding(Label.TextProperty, "SaveText");

            var saveButton = new MaterialFrame
            {
                BorderColor = Color.Transparent,
                HasShadow = true,
                Padding = new Thickness(10),
                BackgroundColor = Color.FromHex("#0091EA"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Content = saveLabel
            };
            var saveTap = new TapGestureRecognizer();
            saveTap.SetBinding(TapGestureRecognizer.CommandProperty, "SaveCommand");
            saveButton.GestureRecognizers.Add(saveTap);

            var saveRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(0, 0, 0, 5),
                Children = { saveButton }
            };

            var formFields = new StackLayout
            {
                Margin = new Thickness(15, 10, 15, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Children =
                {
                    CreateCaption("FirstNameText", "FirstNameText", new Thickness(0)),
                    firstNameBox,
                    CreateRequiredLabel("FirstNameErrorVisible", "RequiredText", "FirstNameRequiredText"),
                    CreateCaption("LastNameText", "LastNameText", new Thickness(0, 20, 0, 0)),
                    lastNameBox,
                    CreateRequiredLabel("LastNameErrorVisible", "RequiredText", "LastNameRequiredText"),
                    europePhoneSection,
                    northAmericaPhoneSection,
                    emailCaption,
                    emailLabel,
                    descriptionLabel,
                    feedbackEmailLabel,
                    separator,
                    saveRow
                }
            };

            var card = new Frame
            {
                CornerRadius = 5f,
                HasShadow = false,
                VerticalOptions = LayoutOptions.StartAndExpand,
                Margin = new Thickness(15, 50, 15, 20),
                BackgroundColor = Color.White,
                Padding = new Thickness(15, 10, 15, 15),
                Content = new StackLayout
                {
                    Margin = new Thickness(-20, -20, -20, 0),
                    Children =
                    {
                        new StackLayout
                        {
                            Margin = new Thickness(0, 40, 0, 0),
                            Children = { titleLabel, allFieldsRequiredLabel, formFields }
                        }
                    }
                }
            };

            var cardHolder = new StackLayout
            {
                Children =
                {
                    new StackLayout
                    {
                        Margin = new Thickness(0, 15, 0, 10),
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        Children = { card }
                    }
                }
            };

            var profileIcon = new StackLayout
            {
                VerticalOptions = LayoutOptions.Start,
                Margin = new Thickness(0, 15, 0, 0),
                Children =
                {
                    new Image
                    {
                        Source = "edit_profile",
                        HeightRequest = 90,
                        WidthRequest = 90,
                        AutomationId = "LocationTrackingBubbleIcon"
                    }
                }
            };

            var scrollContent = new Grid
            {
                RowDefinitions = { new RowDefinition { Height = GridLength.Star } },
                ColumnDefinitions = { new ColumnDefinition { Width = GridLength.Star } },
                Children = { cardHolder, profileIcon }
            };

            var scrollView = new ScrollView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Content = new StackLayout { Children = { scrollContent } }
            };

            var background = new StackLayout
            {
                BackgroundColor = Color.FromHex("#F5F5F5"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            var body = new Grid
            {
                RowDefinitions = { new RowDefinition { Height = GridLength.Star } },
                ColumnDefinitions = { new ColumnDefinition { Width = GridLength.Star } },
                Children = { background, scrollView }
            };

            Content = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Children = { gpsBanner, new NavigationBar(), backButton, body }
            };
        }

        /// <summary>
        /// Produces the grey, bold, 12-point caption placed above a field; its text comes from
        /// `textPath`.
        /// </summary>
        private static Label CreateCaption(string textPath, string automationId, Thickness margin)
        {
            var label = new Label
            {
                Margin = margin,
                AutomationId = automationId,
                TextColor = Color.FromHex("#858585"),
                FontAttributes = FontAttributes.Bold,
                FontSize = 12,
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            label.SetBinding(Label.TextProperty, textPath);
            return label;
        }

        /// <summary>
        /// Shows the red message only while `visiblePath` is true. The third argument is the
        /// automation id, not the text. For example, ("PhoneErrorVisible", "RequiredText",
        /// "PhoneRequiredText") shows RequiredText and is identified as PhoneRequiredText.
        /// </summary>
        private static Label CreateRequiredLabel(string visiblePath, string textPath, string automationId)
        {
            var label = new Label
            {
                TextColor = Color.FromHex("#D50000"),
                FontSize = 12,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                AutomationId = automationId
            };
            label.SetBinding(IsVisibleProperty, visiblePath);
            label.SetBinding(Label.TextProperty, textPath);
            return label;
        }

        private static BorderlessEntry CreateEntry(string textPath, string automationId, Color textColor)
        {
            var entry = new BorderlessEntry
            {
                Margin = new Thickness(10, 1, 10, 1),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand,
                AutomationId = automationId,
                BackgroundColor = Color.Transparent,
                TextColor = textColor,
                FontSize = 16,
                HeightRequest = 50
            };
            entry.SetBinding(Entry.TextProperty, textPath);
            return entry;
        }

        /// <summary>
        /// Children are added in the order given, so the country code text comes before its
        /// chevron.
        /// </summary>
        private static ConnectedCornerView CreateBorder(string borderPath, params View[] children)
        {
            var border = new ConnectedCornerView
            {
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            border.SetBinding(ConnectedCornerView.BorderColorProperty, borderPath);
            border.SetValue(ConnectedCornerView.BorderWidthProperty, 1);
            border.SetValue(ConnectedCornerView.RoundedCornerRadiusProperty, 0d);
            foreach (var child in children)
            {
                border.Children.Add(child);
            }
            return border;
        }

        private static StackLayout CreateInputBox(string borderPath, TapGestureRecognizer tap, ConnectedCornerView border)
        {
            var inner = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                BackgroundColor = Color.White,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(1),
                Children = { border }
            };
            // The tap is attached to the whole inner box, so it fires on taps around the entry as
            // well as on it.
            inner.GestureRecognizers.Add(tap);

            var outer = new StackLayout
            {
                HeightRequest = 50,
                Margin = new Thickness(0, 10, 0, 0),
                Children = { inner }
            };
            // Uses the same path as the border colour. The inner box is white with a 1-unit
            // margin, so this background shows as a one-unit outline.
            outer.SetBinding(BackgroundColorProperty, borderPath);
            return outer;
        }
    }
}
