/*
 * Builds a bottom-anchored popup sheet in code, driven entirely by bindings to an auto-wired view
 * model. It has a header with a title and close icon, camera and gallery options, and six lists,
 * each shown or hidden by its own bound flag. Each list turns a tapped row into its item through
 * one shared converter and passes it to its own command.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Prism.Mvvm;
using Prism.Navigation;
using FFImageLoading.Svg.Forms;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Briralix.DriverMobile.Behaviors;
using Briralix.DriverMobile.ViewModels;

namespace Briralix.DriverMobile.Views
{
    [XamlFilePath("Views/ActionSheetPage.xaml")]
    public partial class ActionSheetPage : Views.CustomPages.CustomPopupPage
    {
        #region -- Public properties --

        /// <summary>
        /// These fields stay null until InitializeComponent runs.
        /// </summary>
        public CustomElements.CustomListView ServicesList;
        public CustomElements.CustomListView SortingList;
        public CustomElements.CustomListView PODOrdersList;
        public CustomElements.CustomListView ServicesListDriverStatusDropdown;
        public CustomElements.CustomListView LanugageList;
        public SvgCachedImage CloseIcon;

        #endregion

        #region -- Private helpers --

        private void InitializeComponent()
        {
            var selectedItemConverter = new Converters.SelectedItemEventArgsToSelectedItemConverter();
            Resources = new ResourceDictionary();
            Resources.Add("SelectedItemConverter", selectedItemConverter);

            SetValue(ViewModelLocator.AutowireViewModelProperty, true);
            CloseWhenBackgroundIsClicked = true;

            Animation = new ScaleAnimation
            {
                PositionIn = MoveAnimationOptions.Bottom,
                PositionOut = MoveAnimationOptions.Bottom,
                ScaleIn = 1.2,
                ScaleOut = 1.2,
                DurationIn = 400,
                DurationOut = 400,
                EasingIn = Easing.SinOut,
                EasingOut = Easing.SinIn
            };

            var frame = new CustomElements.BidsFrame
            {
                HasShadow = true,
                Padding = new Thickness(5),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.EndAndExpand,
                BackgroundColor = Color.White
            };
            frame.SetBinding(HeightRequestProperty, "ActionSheetHeightRequest");
            frame.SetValue(CustomElements.BidsFrame.CornerRadiusProperty, new CornerRadius(10, 10, 0, 0));

            var mainLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Margin = new Thickness(0),
                BackgroundColor = Color.White,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.EndAndExpand
            };
            mainLayout.SetBinding(HeightRequestProperty, "ActionSheetHeightRequest");

            // Header
            var headerLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Margin = new Thickness(10),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = 25
            };

            var headingLabel = new Label
            {
                Margin = new Thickness(5, 0, 0, 0),
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Color.FromHex("#333333"),
                Style = GetResource<Style>("CustomBoldFontLabel"),
                FontSize = 16,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            headingLabel.SetBinding(Label.TextProperty, "HeadingValue");
            headerLayout.Children.Add(headingLabel);

            CloseIcon = new SvgCachedImage
            {
                WidthRequest = 20,
                AutomationId = "EbolActionSheetCloseIcon",
                HeightRequest = 20,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand,
                Margin = new Thickness(0, 0, 7, 0),
                Source = GetSvgSource("resource://Briralix.DriverMobile.Resources.cancel_grey.svg")
            };
            var closeTap = new TapGestureRecognizer();
            closeTap.SetBinding(TapGestureRecognizer.CommandProperty, "CloseCommand");
            CloseIcon.GestureRecognizers.Add(closeTap);
            headerLayout.Children.Add(CloseIcon);

            mainLayout.Children.Add(headerLayout);

            mainLayout.Children.Add(new BoxView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = 1,
                Margin = new Thickness(15, 0),
                BackgroundColor = Color.FromHex("#DDDDDD")
            });

            // Media options
            var mediaOptionsLayout = new StackLayout();
            mediaOptionsLayout.SetBinding(IsVisibleProperty, "IsMediaOptionVisible");

            var cameraLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Margin = new Thickness(20, 10, 20, 0),
                Padding = new Thickness(0, 10, 0, 10),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand,
                HeightRequest = 25,
                AutomationId = "EbolCameraSelection"
            };
            var cameraTap = new TapGestureRecognizer();
            cameraTap.SetBinding(TapGestureRecognizer.CommandProperty, "CameraCommand");
            cameraLayout.GestureRecognizers.Add(cameraTap);
            cameraLayout.Children.Add(new SvgCachedImage
            {
                WidthRequest = 25,
                HeightRequest = 25,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(0, 0, 10, 0),
                Source = GetSvgSource("resource://Briralix.DriverMobile.Resources.camera.svg")
            });
            cameraLayout.Children.Add(new Label
            {
                Text = "Camera",
                TextColor = Color.FromHex("#333333"),
                Style = GetResource<Style>("CustomRegularFontLabel"),
                FontSize = 16,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            });
            mediaOptionsLayout.Children.Add(cameraLayout);

            var galleryLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Margin = new Thickness(20, 0, 20, 5),
                Padding = new Thickness(0, 10, 0, 10),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand,
                HeightRequest = 25,
                AutomationId = "EbolGallerySelection"
            };
            var galleryTap = new TapGestureRecognizer();
            galleryTap.SetBinding(TapGestureRecognizer.CommandProperty, "GalleryCommand");
            galleryLayout.GestureRecognizers.Add(galleryTap);
            galleryLayout.Children.Add(new SvgCachedImage
            {
                WidthRequest = 25,
                HeightRequest = 25,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(0, 0, 10, 0),
                Source = GetSvgSource("resource://Briralix.DriverMobile.Resources.gallery.svg")
            });
            galleryLayout.Children.Add(new Label
            {
                Text = "Gallery",
                TextColor = Color.FromHex("#333333"),
                Style = GetResource<Style>("CustomRegularFontLabel"),
                FontSize = 16,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            });
            mediaOptionsLayout.Children.Add(galleryLayout);

            var transfloLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Margin = new Thickness(20, 0, 20, 5),
                Padding = new Thickness(0, 10, 0, 10),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand,
                HeightRequest = 25,
                AutomationId = "Transflowoptions"
            };
            transfloLayout.SetBinding(IsVisibleProperty, "IsTransflowVisible");
            var transfloTap = new TapGestureRecognizer();
            transfloTap.SetBinding(TapGestureRecognizer.CommandProperty, "OpenTransfloAppCommand");
            transfloLayout.GestureRecognizers.Add(transfloTap);
            transfloLayout.Children.Add(new SvgCachedImage
            {
                WidthRequest = 25,
                HeightRequest = 25,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(0, 0, 10, 0),
                Source = GetSvgSource("resource://Briralix.DriverMobile.Resources.icon_transflow.svg")
            });

            var transfloTextLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HeightRequest = 30,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            transfloTextLayout.Children.Add(new Label
            {
                Text = "Transflo Mobile",
                TextColor = Color.FromHex("#333333"),
                Style = GetResource<Style>("CustomRegularFontLabel"),
                FontSize = 16,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            });

            var signupText = new FormattedString();
            signupText.Spans.Add(new Span
            {
                Text = "Signup by entering code",
                TextColor = GetResource<Color>("TextBlack"),
                FontSize = 14
            });
            signupText.Spans.Add(new Span
            {
                Text = "XPOLV",
                FontAttributes = FontAttributes.Bold,
                TextColor = GetResource<Color>("TextBlack"),
                FontSize = 14,
                Style = GetResource<Style>("CustomBoldFontLabel")
            });
            transfloTextLayout.Children.Add(new Label
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Center,
                AutomationId = "RewardsTermsAndConditionText",
                FormattedText = signupText
            });
            transfloLayout.Children.Add(transfloTextLayout);
            mediaOptionsLayout.Children.Add(transfloLayout);

            mainLayout.Children.Add(mediaOptionsLayout);

            // Distance list
            ServicesList = new CustomElements.CustomListView
            {
                HasUnevenRows = true,
                SeparatorVisibility = SeparatorVisibility.None,
                Margin = new Thickness(0),
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.White,
                AutomationId = "DisplayedEquipmentsList"
            };
            ServicesList.SetBinding(ListView.ItemsSourceProperty, "DisplayedDistanceListResults");
            ServicesList.SetBinding(IsVisibleProperty, "IsDistanceListViewVisible");
            var distanceBehavior = new ListViewSelectedItemBehavior { Converter = selectedItemConverter };
            distanceBehavior.SetBinding(ListViewSelectedItemBehavior.CommandProperty, "SelectDistanceCommand");
            ServicesList.Behaviors.Add(distanceBehavior);
            var distanceTemplate = new DataTemplate();
            var distanceLoader = new DistanceItemTemplate
            {
                parentValues = new object[] { distanceTemplate, ServicesList, mainLayout, frame, this },
                root = this
            };
            ((Xamarin.Forms.Internals.IDataTemplate)distanceTemplate).LoadTemplate = distanceLoader.LoadDataTemplate;
            ServicesList.ItemTemplate = distanceTemplate;
            mainLayout.Children.Add(ServicesList);

            // Time range list
            var timeRangeList = new CustomElements.CustomListView
            {
                HasUnevenRows = true,
                SeparatorVisibility = SeparatorVisibility.None,
                Margin = new Thickness(0),
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.White,
                AutomationId = "TimeRangeList"
            };
            timeRangeList.SetBinding(ListView.ItemsSourceProperty, "TimeRangeList");
            timeRangeList.SetBinding(IsVisibleProperty, "IsTimeListViewVisible");
            var timeRangeBehavior = new ListViewSelectedItemBehavior { Converter = selectedItemConverter };
            timeRangeBehavior.SetBinding(ListViewSelectedItemBehavior.CommandProperty, "SelectedTimeRangeCommand");
            timeRangeList.Behaviors.Add(timeRangeBehavior);
            var timeRangeTemplate = new DataTemplate();
            var timeRangeLoader = new TimeRangeItemTemplate
            {
                parentValues = new object[] { timeRangeTemplate, timeRangeList, mainLayout, frame, this },
                root = this
            };
            ((Xamarin.Forms.Internals.IDataTemplate)timeRangeTemplate).LoadTemplate = timeRangeLoader.LoadDataTemplate;
            timeRangeList.ItemTemplate = timeRangeTemplate;
            mainLayout.Children.Add(timeRangeList);

            // Sorting list
            SortingList = new CustomElements.CustomListView
            {
                HasUnevenRows = true,
                SeparatorVisibility = SeparatorVisibility.None,
                Margin = new Thickness(0),
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.White,
                AutomationId = "DisplayedSortingList"
            };
            SortingList.SetBinding(ListView.ItemsSourceProperty, "SortByList");
            SortingList.SetBinding(IsVisibleProperty, "IsSortingListVisible");
            var sortByBehavior = new ListViewSelectedItemBehavior { Converter = selectedItemConverter };
            sortByBehavior.SetBinding(ListViewSelectedItemBehavior.CommandProperty, "SelectSortByCommand");
            SortingList.Behaviors.Add(sortByBehavior);
            var sortByTemplate = new DataTemplate();
            var sortByLoader = new SortByItemTemplate
            {
                parentValues = new object[] { sortByTemplate, SortingList, mainLayout, frame, this },
                root = this
            };
            ((Xamarin.Forms.Internals.IDataTemplate)sortByTemplate).LoadTemplate = sortByLoader.LoadDataTemplate;
            SortingList.ItemTemplate = sortByTemplate;
            mainLayout.Children.Add(SortingList);

            // Proof of delivery orders list
            PODOrdersList = new CustomElements.CustomListView
            {
                HasUnevenRows = true,
                SeparatorVisibility = SeparatorVisibility.Default,
                Margin = new Thickness(0, 0, 20, 0),
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.White,
                AutomationId = "DisplayedSortingList"
            };
            PODOrdersList.SetBinding(ListView.ItemsSourceProperty, "OrdersList");
            PODOrdersList.SetBinding(IsVisibleProperty, "IsOrdersListForPODVisible");
            var uploadPodBehavior = new ListViewSelectedItemBehavior { Converter = selectedItemConverter };
            uploadPodBehavior.SetBinding(ListViewSelectedItemBehavior.CommandProperty, "UploadPODCommand");
            PODOrdersList.Behaviors.Add(uploadPodBehavior);
            var orderTemplate = new DataTemplate();
            var orderLoader = new OrderItemTemplate
            {
                parentValues = new object[] { orderTemplate, PODOrdersList, mainLayout, frame, this },
                root = this
            };
            ((Xamarin.Forms.Internals.IDataTemplate)orderTemplate).LoadTemplate = orderLoader.LoadDataTemplate;
            PODOrdersList.ItemTemplate = orderTemplate;
            mainLayout.Children.Add(PODOrdersList);

            // Driver status list
            ServicesListDriverStatusDropdown = new CustomElements.CustomListView
            {
                HasUnevenRows = true,
                SeparatorVisibility = SeparatorVisibility.None,
                Margin = new Thickness(0),
                VerticalOptions = LayoutOptions.FillAndExpand,
                AutomationId = "DelayOptionsList"
            };
            ServicesListDriverStatusDropdown.SetBinding(IsVisibleProperty, "IsDriverStatusDropdownVisible");
            ServicesListDriverStatusDropdown.SetBinding(ListView.ItemsSourceProperty, "DriverStatusOptions");
            var reasonBehavior = new ListViewSelectedItemBehavior { Converter = selectedItemConverter };
            reasonBehavior.SetBinding(ListViewSelectedItemBehavior.CommandProperty, "SelectReasonCommand");
            ServicesListDriverStatusDropdown.Behaviors.Add(reasonBehavior);
            var driverStatusTemplate = new DataTemplate();
            var driverStatusLoader = new DriverStatusItemTemplate
            {
                parentValues = new object[] { driverStatusTemplate, ServicesListDriverStatusDropdown, mainLayout, frame, this },
                root = this
            };
            ((Xamarin.Forms.Internals.IDataTemplate)driverStatusTemplate).LoadTemplate = driverStatusLoader.LoadDataTemplate;
            ServicesListDriverStatusDropdown.ItemTemplate = driverStatusTemplate;
            mainLayout.Children.Add(ServicesListDriverStatusDropdown);

            // Language list
            LanugageList = new CustomElements.CustomListView
            {
                BackgroundColor = Color.White,
                HasUnevenRows = true,
                SeparatorVisibility = SeparatorVisibility.None,
                Margin = new Thickness(0),
                VerticalOptions = LayoutOptions.Start,
                AutomationId = "DisplayedLanguagesList"
            };
            LanugageList.SetBinding(IsVisibleProperty, "IsLanguageViewVisible");
            LanugageList.SetBinding(ListView.ItemsSourceProperty, "DisplayedLanguagesListResults");
            var languageBehavior = new ListViewSelectedItemBehavior { Converter = selectedItemConverter };
            languageBehavior.SetBinding(ListViewSelectedItemBehavior.CommandProperty, "SelectLanguageCommand");
            LanugageList.Behaviors.Add(languageBehavior);
            var languageTemplate = new DataTemplate();
            var languageLoader = new LanguageItemTemplate
            {
                parentValues = new object[] { languageTemplate, LanugageList, mainLayout, frame, this },
                root = this
            };
            ((Xamarin.Forms.Internals.IDataTemplate)languageTemplate).LoadTemplate = languageLoader.LoadDataTemplate;
            LanugageList.ItemTemplate = languageTemplate;
            mainLayout.Children.Add(LanugageList);

            frame.Content = mainLayout;
            Content = frame;
        }

        private static T GetResource<T>(string key)
        {
            // Reads application-wide resources, so Application.Current must exist; the cast fails
            // if the stored value is not a T.
            return (T)Application.Current.Resources[key];
        }

        private static ImageSource GetSvgSource(string path)
        {
            return (ImageSource)new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString(path);
        }

        #endregion
    }
}
