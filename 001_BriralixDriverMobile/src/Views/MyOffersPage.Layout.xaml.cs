/*
 * Builds the offers page in code: a GPS banner, a title bar, a pull-to-refresh offer list and an
 * empty-state panel share one grid cell, with a voice button laid over them at the bottom-right.
 * Each value binds by name to the autowired view model, whose two visibility flags choose between
 * the list and the empty state.
 */
using Prism.Mvvm;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Briralix.DriverMobile.Behaviors;
using Briralix.DriverMobile.Converters;
using Briralix.DriverMobile.CustomElements;
using Briralix.DriverMobile.Views.ControlTemplates;
using Briralix.DriverMobile.Views.CustomPages;

namespace Briralix.DriverMobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyOffersPage : NavigableContentPage
    {
        /// <summary>
        /// Resources are filled first because the list's selected-item behavior looks up
        /// "SelectedItemConverter" from them.
        /// </summary>
        private void InitializeComponent()
        {
            Resources = new ResourceDictionary
            {
                { "SelectedItemConverter", new SelectedItemEventArgsToSelectedItemConverter() },
                { "ConnectIcon", (FileImageSource)"connect_icon.png" }
            };

            AutomationId = "MyOffersPage";
            ViewModelLocator.SetAutowireViewModel(this, true);
            BackgroundColor = Color.FromHex("#FFFFFF");
            Padding = Device.RuntimePlatform == Device.iOS ? new Thickness(0, 40, 0, 0) : new Thickness(0);

            var rootGrid = new Grid();
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            rootGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var mainStack = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.White
            };
            Grid.SetColumn(mainStack, 0);
            Grid.SetRow(mainStack, 0);

            // GPS status banner
            var gpsBanner = new GpsBannerView();
            gpsBanner.SetBinding(GpsBannerView.GPSStatusProperty, "CurrentGPSBannerStatus");
            gpsBanner.SetBinding(GpsBannerView.OnTappedCommandProperty, "GPSBannerCommand");
            gpsBanner.SetBinding(GpsBannerView.CommandParameterProperty, "CurrentGPSBannerStatus");
            gpsBanner.SetBinding(GpsBannerView.LocationProperty, "LastKnownCityState");
            gpsBanner.SetBinding(GpsBannerView.OnTappedCommandLiveChatProperty, "LiveChatCommand");
            mainStack.Children.Add(gpsBanner);

            // Title bar
            var topNavigationBar = new Grid { StyleId = "TopNavigationBar" };
            topNavigationBar.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            var titleStack = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                AutomationId = "CounterOfferTitleFrame",
                Padding = new Thickness(0, 2, 0, 0)
            };
            Grid.SetRow(titleStack, 0);

            var titleLabel = new Label
            {
                Margin = new Thickness(15, 15, 0, 15),
                AutomationId = "OffersTabTitle",
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Center,
                FontSize = 24,
                TextColor = Color.FromHex("#333333"),
                FontFamily = PlatformFont("Roboto-Bold", "Roboto-Bold.ttf#Roboto Bold")
            };
            titleLabel.SetBinding(Label.TextProperty, "OffersTitle");
            titleStack.Children.Add(titleLabel);

            titleStack.Children.Add(new BoxView
            {
                HeightRequest = 2,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.FromHex("#DDDDDD")
            });

            topNavigationBar.Children.Add(titleStack);
            mainStack.Children.Add(topNavigationBar);

            // Offers list
            var loadsSection = new StackLayout
            {
                Margin = new Thickness(0, 30, 0, 0),
                BackgroundColor = Color.FromHex("#F5F5F5"),
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            loadsSection.SetBinding(VisualElement.IsVisibleProperty, "LoadsSectionVisible");

            var searchResultsListView = new CustomListView
            {
                StyleId = "SearchResultsListView",
                HeightRequest = 1000,
                AutomationId = "SearchResultsList",
                VerticalOptions = LayoutOptions.FillAndExpand,
                SeparatorVisibility = SeparatorVisibility.None,
                SeparatorColor = Color.Transparent,
                BackgroundColor = Color.FromHex("#FFFFFF"),
                HasUnevenRows = true,
                Margin = new Thickness(0, -5, 0, 0)
            };
            searchResultsListView.SetBinding(ListView.ItemsSourceProperty, "DisplayedSearchResults");
            searchResultsListView.SetBinding(ListView.IsPullToRefreshEnabledProperty, "IsPullToRefreshEnabled");
            searchResultsListView.SetBinding(ListView.IsRefreshingProperty, "IsRefreshing");
            searchResultsListView.SetBinding(ListView.RefreshCommandProperty, "PullToRefreshCommand");

            var selectedItemBehavior = new ListViewSelectedItemBehavior
            {
                Converter = (IValueConverter)Resources["SelectedItemConverter"]
            };
            selectedItemBehavior.SetBinding(ListViewSelectedItemBehavior.CommandProperty, "GoToLoadDetails");
            searchResultsListView.Behaviors.Add(selectedItemBehavior);

            var headerStack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.Center,
                Padding = new Thickness(0)
            };
            headerStack.Children.Add(new StackLayout
            {
                Margin = new Thickness(0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = 0
            });
            searchResultsListView.Header = headerStack;

            var itemTemplateLoader = new OfferItemTemplateLoader { root = this };
            searchResultsListView.ItemTemplate = new DataTemplate(itemTemplateLoader.LoadDataTemplate);

            loadsSection.Children.Add(searchResultsListView);
            mainStack.Children.Add(loadsSection);

            // Empty state
            var noLoadsSection = new StackLayout
            {
                Margin = new Thickness(0),
                BackgroundColor = Color.FromHex("#FFFFFF"),
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            noLoadsSection.SetBinding(VisualElement.IsVisibleProperty, "NoLoadsSectionVisible");

            var noLoadsGrid = new Grid();
            noLoadsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            noLoadsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var backgroundBox = new BoxView
            {
                HeightRequest = 250,
                BackgroundColor = Color.FromHex("#F5F5F5"),
                Margin = new Thickness(0, -5, 0, 0),
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                AutomationId = "OffersBackgroundImage"
            };
            Grid.SetRow(backgroundBox, 0);
            Grid.SetColumn(backgroundBox, 0);
            noLoadsGrid.Children.Add(backgroundBox);

            var imageStack = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Margin = new Thickness(0, 30, 0, 0)
            };
            Grid.SetRow(imageStack, 0);
            Grid.SetColumn(imageStack, 0);
            imageStack.Children.Add(new Image
            {
                Source = "person_image",
                Aspect = Aspect.Fill,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                AutomationId = "OffersPersonImage"
            });
            noLoadsGrid.Children.Add(imageStack);

            var descriptionStack = new StackLayout();
            Grid.SetRow(descriptionStack, 1);
            Grid.SetColumn(descriptionStack, 0);

            var description1Label = new Label
            {
                Margin = new Thickness(40, 0, 40, 0),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                FontSize = 24,
                TextColor = Color.FromHex("#333333"),
                AutomationId = "OffersLoadDescription1",
                FontFamily = PlatformFont("Roboto-Bold", "Roboto-Bold.ttf#Roboto Bold")
            };
            description1Label.SetBinding(Label.TextProperty, "NoLoadsDescription1");
            descriptionStack.Children.Add(description1Label);

            var description2Label = new Label
            {
                Margin = new Thickness(40, 0, 40, 20),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                FontSize = 24,
                TextColor = Color.FromHex("#333333"),
                AutomationId = "OffersLoadDescription2",
                FontFamily = PlatformFont("Roboto-Bold", "Roboto-Bold.ttf#Roboto Bold")
            };
            description2Label.SetBinding(Label.TextProperty, "NoLoadsDescription2");
            descriptionStack.Children.Add(description2Label);

            var description3Label = new Label
            {
                Margin = new Thickness(30, 0, 30, 20),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                FontSize = 18,
                TextColor = Color.FromHex("#333333"),
                AutomationId = "OffersLoadDescription3",
                FontFamily = PlatformFont("Roboto-Regular", "Roboto-Regular.ttf#Roboto Regular")
            };
            description3Label.SetBinding(Label.TextProperty, "NoLoadsDescription3");
            descriptionStack.Children.Add(description3Label);

            noLoadsGrid.Children.Add(descriptionStack);
            noLoadsSection.Children.Add(noLoadsGrid);
            mainStack.Children.Add(noLoadsSection);

            rootGrid.Children.Add(mainStack);

            // Voice assistant button
            var voiceStack = new StackLayout
            {
                VerticalOptions = LayoutOptions.End,
                HorizontalOptions = LayoutOptions.End
            };
            Grid.SetRow(voiceStack, 0);
            Grid.SetColumn(voiceStack, 0);
            voiceStack.SetBinding(VisualElement.IsVisibleProperty, "IsVoiceCommandVisible");
            voiceStack.Children.Add(new VoiceIcon());
            rootGrid.Children.Add(voiceStack);

            TopNavigationBar = topNavigationBar;
            SearchResultsListView = searchResultsListView;

            Content = rootGrid;
        }

        /// <summary>
        /// Returns the iOS font name or the Android asset path for the running platform; any other
        /// platform gets null.
        /// </summary>
        private static string PlatformFont(string iosFont, string androidFont)
        {
            switch (Device.RuntimePlatform)
            {
                case Device.iOS:
                    return iosFont;
                case Device.Android:
                    return androidFont;
                default:
                    return null;
            }
        }
    }
}
