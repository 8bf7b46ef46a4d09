/*
 * Builds a page in code: a GPS status banner, a navigation bar, a collapsible "Posted Trucks" list
 * bound to the view model's PostedTruckList, and a Save Settings footer.
 */
using FFImageLoading.Svg.Forms;
using Prism.Mvvm;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Briralix.DriverMobile.CustomElements;
using Briralix.DriverMobile.Views.ControlTemplates;
using Briralix.DriverMobile.Views.CustomPages;

namespace Briralix.DriverMobile.Views
{
    public partial class NotificationSettingsPage : Views.CustomPages.CustomContentPage
    {
        /// <summary>
        /// The truck list is registered by name and stored in PostATruckCollection; its row
        /// template loader is given the template, list, expander, root layout and page as parents.
        /// </summary>
        private void InitializeComponent()
        {
            ViewModelLocator.SetAutowireViewModel(this, true);
            BackgroundColor = Color.White;
            SetValue(CustomContentPage.EnableBackButtonOverrideProperty, true);
            Padding = Device.RuntimePlatform == Device.iOS ? new Thickness(0, 40, 0, 0) : default(Thickness);

            var rootLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Vertical,
                Spacing = 0,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            var gpsBanner = new GpsBannerView();
            gpsBanner.SetBinding(GpsBannerView.CommandParameterProperty, "CurrentGPSBannerStatus");
            gpsBanner.SetBinding(GpsBannerView.GPSStatusProperty, "CurrentGPSBannerStatus");
            gpsBanner.SetBinding(GpsBannerView.LocationProperty, "LastKnownCityState");
            gpsBanner.SetBinding(GpsBannerView.OnTappedCommandProperty, "GPSBannerCommand");
            gpsBanner.SetBinding(GpsBannerView.OnTappedCommandLiveChatProperty, "LiveChatCommand");
            rootLayout.Children.Add(gpsBanner);

            rootLayout.Children.Add(new NavigationBar());

            var expander = new Expander
            {
                IsExpanded = true,
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            expander.SetBinding(Expander.CommandProperty, "ExpanderCommand");

            var headerLayout = new StackLayout();

            var headerRow = new StackLayout
            {
                Margin = new Thickness(0, 10, 10, 10),
                Padding = new Thickness(20, 10, 20, 0),
                BackgroundColor = Color.White,
                Orientation = StackOrientation.Horizontal
            };

            var headerLabel = new Label
            {
                AutomationId = "PostedtrukVehicleType",
                FontSize = 15,
                HorizontalTextAlignment = TextAlignment.Start,
                Style = (Style)Application.Current.Resources["CustomBoldFontLabel"],
                Text = "Posted Trucks",
                TextColor = Color.FromHex("#333333"),
                VerticalTextAlignment = TextAlignment.Center
            };
            headerRow.Children.Add(headerLabel);

            var arrowImage = new SvgCachedImage
            {
                HeightRequest = 16,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Source = (ImageSource)new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("resource://Briralix.DriverMobile.Resources.black_downarrow.svg"),
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 16
            };
            arrowImage.SetBinding(VisualElement.RotationProperty, "ExpanderRotation");
            headerRow.Children.Add(arrowImage);

            headerLayout.Children.Add(headerRow);

            headerLayout.Children.Add(new BoxView
            {
                Margin = new Thickness(-10, 0),
                AutomationId = "PostedtrukBox",
                HeightRequest = 1,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Color = Color.FromHex("#DDDDDD")
            });

            expander.Header = headerLayout;

            var postATruckCollection = new CollectionView();
            var nameScope = NameScope.GetNameScope(this) ?? new NameScope();
            NameScope.SetNameScope(this, nameScope);
            nameScope.RegisterName("PostATruckCollection", postATruckCollection);
            if (postATruckCollection.StyleId == null)
            {
                postATruckCollection.StyleId = "PostATruckCollection";
            }
            PostATruckCollection = postATruckCollection;

            postATruckCollection.SetBinding(ItemsView.ItemsSourceProperty, "PostedTruckList");

            var emptyLayout = new StackLayout
            {
                Padding = new Thickness(20, 20, 20, 0),
                Orientation = StackOrientation.Horizontal,
                Spacing = 10,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            emptyLayout.SetBinding(VisualElement.IsVisibleProperty, "IsPostATrcuk");

            emptyLayout.Children.Add(new SvgCachedImage
            {
                HeightRequest = 16,
                HorizontalOptions = LayoutOptions.Start,
                Source = (ImageSource)new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("resource://Briralix.DriverMobile.Resources.info_icon.svg"),
                TranslationY = 2,
                VerticalOptions = LayoutOptions.Start,
                WidthRequest = 16
            });

            emptyLayout.Children.Add(new Label
            {
                AutomationId = "PostedtrukOriginText",
                FontSize = 15,
                HorizontalOptions = LayoutOptions.Start,
                Style = (Style)Application.Current.Resources["CustomRegularFontLabel"],
                Text = "No trucks posted yet",
                TextColor = Color.FromHex("#666666"),
                VerticalOptions = LayoutOptions.Start
            });

            postATruckCollection.EmptyView = emptyLayout;

            var templateLoader = new PostedTruckRowTemplate();
            var itemTemplate = new DataTemplate(templateLoader.LoadDataTemplate);
            templateLoader.parentValues = new object[] { itemTemplate, postATruckCollection, expander, rootLayout, this };
            templateLoader.root = this;
            postATruckCollection.ItemTemplate = itemTemplate;

            expander.Content = postATruckCollection;
            rootLayout.Children.Add(expander);

            var footerLayout = new StackLayout
            {
                VerticalOptions = LayoutOptions.EndAndExpand
            };

            footerLayout.Children.Add(new BoxView
            {
                Margin = new Thickness(-10, 0),
                AutomationId = "PostedtruckBox",
                HeightRequest = 1,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Color = Color.FromHex("#DDDDDD")
            });

            var buttonLayout = new StackLayout
            {
                Padding = new Thickness(15)
            };

            var saveButton = new Button
            {
                AutomationId = "PostedtruckButton",
                CornerRadius = 8,
                FontSize = 16,
                HeightRequest = 50,
                Style = (Style)Application.Current.Resources["CustomBoldFontLabel"],
                Text = "Save Settings",
                TextColor = Color.White,
                WidthRequest = 315
            };
            saveButton.SetBinding(VisualElement.BackgroundColorProperty, "IsSavedButtonColor");
            saveButton.SetBinding(Button.CommandProperty, "SaveCommand");
            saveButton.SetBinding(VisualElement.IsEnabledProperty, "IsSaveEnabled");
            buttonLayout.Children.Add(saveButton);

            footerLayout.Children.Add(buttonLayout);
            rootLayout.Children.Add(footerLayout);

            Content = rootLayout;
        }
    }
}
