/*
 * Builds the reloads page's view tree in code: a four-row grid holding a header with offline and
 * GPS banners, a sort bar, a paged result list, a map with overlay buttons, an empty-state panel
 * and a voice icon. Controls bind by name to the view model that Prism autowiring attaches. The
 * sort bar and empty-state panel share row 1 and swap on IsReloadsEmpty.
 */
using Prism.Navigation;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using XamarinEssentials = Xamarin.Essentials;
using Briralix.DriverMobile.ViewModels;
using Prism;
using Briralix.DriverMobile.CustomElements;
using Briralix.DriverMobile.Services;
using Prism.Services;
using Briralix.DriverMobile.APIAIVoiceAssistant;

namespace Briralix.DriverMobile.Views
{
    public partial class AvailableReloadsPage : Briralix.DriverMobile.Views.CustomPages.CustomContentPage
    {
        MapBoxSearchLoadsHelper _mapBoxSearchLoadsHelper;

        /// <summary>
        /// Holds the page itself, so the paging footer can bind to the page's BindingContext
        /// explicitly.
        /// </summary>
        private AvailableReloadsPage loadSearchView;
        private StackLayout offlinebanner;
        private Grid TopNavigationBar;
        private StackLayout BackButtonFrame;
        private Label SortByDropdown;
        private CustomListView SearchResultsListView;
        private StackLayout previousLayout;
        private CustomMap MyMap;

        public AvailableReloadsPage()
        {
            InitializeComponent();
            // Assigned after the layout is built and performs the same back navigation as the
            // frame's tap handler.
            BackButtonTappedCommand = new Command(() => { GoBackTapped(); });
        }

        private async void GoBack(object sender, EventArgs e)
        {
            await NavigationService.GoBackAsync();
        }

        private async void GoBackTapped()
        {
            await NavigationService.GoBackAsync();
        }

        private void InitializeComponent()
        {
            var selectedItemConverter = new Briralix.DriverMobile.Converters.SelectedItemEventArgsToSelectedItemConverter();
            FileImageSource previousIcon = "previous.png";
            FileImageSource nextIcon = "next.png";
            Resources = new ResourceDictionary
            {
                { "SelectedItemConverter", selectedItemConverter },
                { "PreviousIcon", previousIcon },
                { "NextIcon", nextIcon }
            };

            loadSearchView = this;
            Prism.Mvvm.ViewModelLocator.SetAutowireViewModel(this, true);
            SetValue(Briralix.DriverMobile.Views.CustomPages.CustomContentPage.EnableBackButtonOverrideProperty, true);
            BackgroundColor = Color.FromHex("#FFFFFF");
            if (Device.RuntimePlatform == Device.iOS)
            {
                Padding = new Thickness(0, 40, 0, 0);
            }

            var inverseBoolConverter = FromAppResources<IValueConverter>("InverseBoolConverter");
            var dividerColor = Color.FromHex("#DDDDDD");
            var darkTextColor = Color.FromHex("#333333");
            var accentColor = Color.FromHex("#0091EA");

            var mainGrid = new Grid();
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            // Header: offline banner, GPS banner and title bar
            var headerLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.White,
                Spacing = 0
            };
            Grid.SetColumn(headerLayout, 0);
            Grid.SetRow(headerLayout, 0);

            offlinebanner = new StackLayout { IsVisible = false };
            offlinebanner.Children.Add(new OfflineBanner());
            headerLayout.Children.Add(offlinebanner);

            var gpsBanner = new Briralix.DriverMobile.Views.ControlTemplates.GpsBannerView();
            gpsBanner.SetBinding(Briralix.DriverMobile.Views.ControlTemplates.GpsBannerView.GPSStatusProperty, "CurrentGPSBannerStatus");
            gpsBanner.SetBinding(Briralix.DriverMobile.Views.ControlTemplates.GpsBannerView.OnTappedCommandProperty, "GPSBannerCommand");
            gpsBanner.SetBinding(Briralix.DriverMobile.Views.ControlTemplates.GpsBannerView.CommandParameterProperty, "CurrentGPSBannerStatus");
            gpsBanner.SetBinding(Briralix.DriverMobile.Views.ControlTemplates.GpsBannerView.LocationProperty, "LastKnownCityState");
            gpsBanner.SetBinding(Briralix.DriverMobile.Views.ControlTemplates.GpsBannerView.OnTappedCommandLiveChatProperty, "LiveChatCommand");
            headerLayout.Children.Add(gpsBanner);

            TopNavigationBar = new Grid { Margin = new Thickness(0, 5, 0, 0) };
            TopNavigationBar.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            BackButtonFrame = new StackLayout
            {
                Spacing = 0,
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                AutomationId = "LoadSearchResultsTitleBarBackArrowFrame",
                WidthRequest = 45,
                HeightRequest = 30
            };
            Grid.SetRow(BackButtonFrame, 0);
            var backTap = new TapGestureRecognizer();
            backTap.Tapped += GoBack;
            backTap.SetBinding(TapGestureRecognizer.CommandProperty, "GoBackCommand");
            BackButtonFrame.GestureRecognizers.Add(backTap);

            var backArrow = new FFImageLoading.Svg.Forms.SvgCachedImage
            {
                WidthRequest = 16,
                Margin = new Thickness(10, 0, 0, 0),
                HeightRequest = 16,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center
            };
            SetSvgSource(backArrow, "resource://Briralix.DriverMobile.Resources.back_navigation_arrow.svg");
            BackButtonFrame.Children.Add(backArrow);

            var titleLabel = new Label
            {
                AutomationId = "lblReloadsfor",
                Style = FromAppResources<Style>("CustomBoldFontLabel"),
                FontSize = 16,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(-25, 0, 0, 0),
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center
            };
            titleLabel.SetBinding(Label.TextProperty, "OrderNumber");
            BackButtonFrame.Children.Add(titleLabel);

            TopNavigationBar.Children.Add(BackButtonFrame);
            headerLayout.Children.Add(TopNavigationBar);
            mainGrid.Children.Add(headerLayout);

            // Page title and sort selection
            var sortSection = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Margin = new Thickness(0),
                VerticalOptions = LayoutOptions.Start,
                Spacing = 0
            };
            Grid.SetRow(sortSection, 1);
            Grid.SetColumn(sortSection, 0);
            sortSection.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsReloadsEmpty", converter: inverseBoolConverter));

            sortSection.Children.Add(new BoxView { HeightRequest = 1, HorizontalOptions = LayoutOptions.FillAndExpand, Color = dividerColor });

            var pageTitleLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 0,
                AutomationId = "LoadSearchResultsSortByContainer",
                HeightRequest = 50,
                Margin = new Thickness(15, 0, 15, 0)
            };
            var pageTitleLabel = new Label
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                AutomationId = "LoadSearchResultsSortyByText",
                VerticalOptions = LayoutOptions.Center,
                FontSize = 15,
                TextColor = darkTextColor,
                FontAttributes = FontAttributes.Bold
            };
            pageTitleLabel.SetBinding(Label.TextProperty, "PageTitle");
            pageTitleLayout.Children.Add(pageTitleLabel);
            sortSection.Children.Add(pageTitleLayout);

            sortSection.Children.Add(new BoxView { HeightRequest = 1, HorizontalOptions = LayoutOptions.FillAndExpand, Color = dividerColor });

            var sortByLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HeightRequest = 50,
                Margin = new Thickness(0)
            };
            sortByLayout.SetBinding(VisualElement.IsVisibleProperty, "IsSortDropDownVisible");

            var sortByTextLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                AutomationId = "LoadSearchResultsSortyByText",
                VerticalOptions = LayoutOptions.Center,
                FontSize = 14,
                TextColor = darkTextColor,
                FontAttributes = FontAttributes.Bold,
                Margin = new Thickness(15, 0, 3, 0)
            };
            sortByTextLabel.SetBinding(Label.TextProperty, "SortByText");

            SortByDropdown = new Label
            {
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, 0, 10, 0),
                FontSize = 14,
                TextColor = darkTextColor,
                AutomationId = "LoadSearchResultsSortyByDropdown",
                WidthRequest = 130
            };
            SortByDropdown.SetBinding(Label.TextProperty, "SelectedSortOption");

            var sortByTap = new TapGestureRecognizer { CommandParameter = SortByDropdown };
            sortByTap.SetBinding(TapGestureRecognizer.CommandProperty, "SortByDropdownTapped");
            sortByLayout.GestureRecognizers.Add(sortByTap);

            sortByLayout.Children.Add(sortByTextLabel);
            sortByLayout.Children.Add(SortByDropdown);

            var sortChevron = new FFImageLoading.Svg.Forms.SvgCachedImage
            {
                WidthRequest = 15,
                HeightRequest = 15,
                Margin = new Thickness(0, 0, 7, 0),
                AutomationId = "ArrivedAtOriginDateChevron",
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                Aspect = Aspect.AspectFit
            };
            SetSvgSource(sortChevron, "resource://Briralix.DriverMobile.Resources.down_chevron.svg");
            sortByLayout.Children.Add(sortChevron);
            sortSection.Children.Add(sortByLayout);

            sortSection.Children.Add(new BoxView { HeightRequest = 1, HorizontalOptions = LayoutOptions.FillAndExpand, Color = dividerColor });
            mainGrid.Children.Add(sortSection);

            // Search results list
            var resultsLayout = new StackLayout { VerticalOptions = LayoutOptions.FillAndExpand };
            Grid.SetRow(resultsLayout, 2);
            Grid.SetColumn(resultsLayout, 0);
            resultsLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsReloadsEmpty", converter: inverseBoolConverter));

            SearchResultsListView = new CustomListView
            {
                AutomationId = "SearchResultsList",
                VerticalOptions = LayoutOptions.FillAndExpand,
                SeparatorVisibility = SeparatorVisibility.None,
                SeparatorColor = Color.Transparent,
                BackgroundColor = Color.FromHex("#FFFFFF"),
                HasUnevenRows = true,
                Margin = new Thickness(0, 0),
                ItemTemplate = FromAppResources<DataTemplate>("LoadsCardForAvailableLoads")
            };
            SearchResultsListView.SetBinding(ListView.ItemsSourceProperty, "DisplayedSearchResults");
            SearchResultsListView.SetBinding(ListView.IsPullToRefreshEnabledProperty, "IsPullToRefreshEnabled");
            SearchResultsListView.SetBinding(ListView.IsRefreshingProperty, "IsRefreshing");
            SearchResultsListView.SetBinding(ListView.RefreshCommandProperty, "AvailableReloadsPullToRefreshCommand");

            var selectedItemBehavior = new Briralix.DriverMobile.Behaviors.ListViewSelectedItemBehavior { Converter = selectedItemConverter };
            selectedItemBehavior.SetBinding(Briralix.DriverMobile.Behaviors.ListViewSelectedItemBehavior.CommandProperty, "GoToLoadDetails");
            SearchResultsListView.Behaviors.Add(selectedItemBehavior);

            var footerLayout = new StackLayout();
            var pagingContainer = new StackLayout { HeightRequest = 45, Spacing = 0 };
            var pagingLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand,
                Opacity = 0.92,
                HeightRequest = 45,
                Padding = new Thickness(0),
                BackgroundColor = Color.FromHex("#FFFFFF"),
                Margin = new Thickness(2, 5, 2, 0)
            };
            pagingLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("BindingContext.PreviousNextFooterVisible", source: loadSearchView));

            previousLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Orientation = StackOrientation.Horizontal,
                Margin = new Thickness(10, 0, 0, 2)
            };
            previousLayout.SetBinding(VisualElement.IsVisibleProperty, "IsPrevious");
            var previousTap = new TapGestureRecognizer();
            previousTap.SetBinding(TapGestureRecognizer.CommandProperty, "NavigatePreviousCommand");
            previousLayout.GestureRecognizers.Add(previousTap);
            previousLayout.Children.Add(new Image
            {
                Source = previousIcon,
                BackgroundColor = Color.Transparent,
                HeightRequest = 45,
                WidthRequest = 100,
                AutomationId = "PreviousLoadsButton"
            });
            pagingLayout.Children.Add(previousLayout);

            var nextLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.EndAndExpand,
                Margin = new Thickness(2, 0, 10, 0)
            };
            nextLayout.SetBinding(VisualElement.IsVisibleProperty, "IsNext");
            var nextTap = new TapGestureRecognizer();
            nextTap.SetBinding(TapGestureRecognizer.CommandProperty, "NavigateNextCommand");
            nextLayout.GestureRecognizers.Add(nextTap);
            nextLayout.Children.Add(new Image
            {
                Source = nextIcon,
                BackgroundColor = Color.Transparent,
                AutomationId = "NextLoadsButton",
                HeightRequest = 45,
                WidthRequest = 100
            });
            pagingLayout.Children.Add(nextLayout);

            pagingContainer.Children.Add(pagingLayout);
            footerLayout.Children.Add(pagingContainer);

            var voiceSpacerLayout = new StackLayout();
            var voiceSpacer = new BoxView { HeightRequest = 75, BackgroundColor = Color.Transparent };
            voiceSpacer.SetBinding(VisualElement.IsVisibleProperty, "IsVoiceCommandVisible");
            voiceSpacerLayout.Children.Add(voiceSpacer);
            footerLayout.Children.Add(voiceSpacerLayout);

            SearchResultsListView.Footer = footerLayout;
            resultsLayout.Children.Add(SearchResultsListView);
            mainGrid.Children.Add(resultsLayout);

            // Map view
            var mapSection = new StackLayout
            {
                Margin = new Thickness(0, -10, 0, 0),
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetColumn(mapSection, 0);
            Grid.SetRow(mapSection, 3);
            mapSection.SetBinding(VisualElement.IsVisibleProperty, "MapViewVisible");

            var mapGrid = new Grid
            {
                Margin = new Thickness(0, 0, 0, 0),
                Padding = new Thickness(0, 0, 0, 0),
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            mapGrid.SetBinding(VisualElement.IsVisibleProperty, "MapViewVisible");

            var mapLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                BackgroundColor = Color.FromHex("#FFFFFF"),
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            MyMap = new CustomMap(41.02, -73.62, 100, 100)
            {
                IsShowingUser = false,
                MapType = Xamarin.Forms.Maps.MapType.Street,
                Margin = new Thickness(0, 0, 0, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                AutomationId = "Map"
            };
            mapLayout.Children.Add(MyMap);
            mapGrid.Children.Add(mapLayout);

            var filtersFrame = new FilterFrame
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Start,
                BackgroundColor = Color.White,
                AutomationId = "LoadSearchResultsFiltersContainer",
                Margin = new Thickness(0, 20, 0, 0)
            };
            filtersFrame.SetBinding(VisualElement.IsVisibleProperty, "DisplayNoLoadsInMap");
            var filtersFrameTap = new TapGestureRecognizer();
            filtersFrameTap.SetBinding(TapGestureRecognizer.CommandProperty, "GoToSearchFiltersCommand");
            filtersFrame.GestureRecognizers.Add(filtersFrameTap);

            var noLoadsLayout = new StackLayout { Orientation = StackOrientation.Horizontal };
            noLoadsLayout.SetBinding(VisualElement.IsEnabledProperty, "IsSearchClickEnabled");
            var noLoadsTap = new TapGestureRecognizer();
            noLoadsTap.SetBinding(TapGestureRecognizer.CommandProperty, "GoToSearchFiltersCommand");
            noLoadsLayout.GestureRecognizers.Add(noLoadsTap);

            var noMovesLabel = new Label
            {
                FontSize = 12,
                FontAttributes = FontAttributes.Bold,
                TextColor = darkTextColor,
                HorizontalTextAlignment = TextAlignment.Center,
                AutomationId = "AssignedLoadsEmptyListText"
            };
            noMovesLabel.SetBinding(Label.TextProperty, "NoMovesExceptionMessage");
            noLoadsLayout.Children.Add(noMovesLabel);

            var noLoadsOnMapLabel = new Label
            {
                FontSize = 12,
                FontAttributes = FontAttributes.Bold,
                TextColor = accentColor,
                HorizontalTextAlignment = TextAlignment.Center,
                AutomationId = "AssignedLoadsEmptyListText"
            };
            noLoadsOnMapLabel.SetBinding(Label.TextProperty, "NoLoadsTextOnMap");
            noLoadsLayout.Children.Add(noLoadsOnMapLabel);

            filtersFrame.Content = noLoadsLayout;
            mapGrid.Children.Add(filtersFrame);

            var mapButtonsLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Spacing = 10,
                BackgroundColor = Color.Transparent,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                Margin = new Thickness(10, 50),
                HeightRequest = 120,
                WidthRequest = 60
            };

            var mapTypeButton = new StackLayout
            {
                HeightRequest = 50,
                WidthRequest = 50,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Start,
                Orientation = StackOrientation.Vertical,
                Spacing = 0,
                BackgroundColor = Color.White,
                AutomationId = "SatelliteIconButton"
            };
            var mapTypeTap = new TapGestureRecognizer();
            mapTypeTap.SetBinding(TapGestureRecognizer.CommandProperty, "SwitchMapViewCommand");
            mapTypeButton.GestureRecognizers.Add(mapTypeTap);

            var mapTypeIcon = new FFImageLoading.Svg.Forms.SvgCachedImage
            {
                HeightRequest = 25,
                WidthRequest = 25,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Aspect = Aspect.AspectFit,
                Margin = new Thickness(10, 5, 10, 5)
            };
            mapTypeIcon.SetBinding(FFImageLoading.Forms.CachedImage.SourceProperty, "MapIconName");
            mapTypeButton.Children.Add(mapTypeIcon);

            var mapTypeLabel = new Label
            {
                FontSize = 10,
                TextColor = darkTextColor,
                HorizontalTextAlignment = TextAlignment.Center,
                AutomationId = "AssignedLoadsEmptyListText1",
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            mapTypeLabel.SetBinding(Label.TextProperty, "MapType");
            mapTypeButton.Children.Add(mapTypeLabel);
            mapButtonsLayout.Children.Add(mapTypeButton);

            var nearbyButton = new StackLayout
            {
                HeightRequest = 50,
                WidthRequest = 50,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Start,
                Orientation = StackOrientation.Vertical,
                Spacing = 0,
                BackgroundColor = Color.White,
                AutomationId = "NearbyIconButton"
            };
            var nearbyTap = new TapGestureRecognizer();
            nearbyTap.SetBinding(TapGestureRecognizer.CommandProperty, "NearbyCommand");
            nearbyButton.GestureRecognizers.Add(nearbyTap);

            var nearbyIcon = new FFImageLoading.Svg.Forms.SvgCachedImage
            {
                HeightRequest = 20,
                WidthRequest = 20,
                AutomationId = "NearbyIcon",
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Aspect = Aspect.AspectFit,
                Margin = new Thickness(10, 10, 10, 5)
            };
            SetSvgSource(nearbyIcon, "resource://Briralix.DriverMobile.Resources.compass.svg");
            nearbyButton.Children.Add(nearbyIcon);

            nearbyButton.Children.Add(new Label
            {
                Text = "Nearby",
                FontSize = 10,
                TextColor = darkTextColor,
                HorizontalTextAlignment = TextAlignment.Center,
                AutomationId = "NearbyIconText",
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            });
            mapButtonsLayout.Children.Add(nearbyButton);

            mapGrid.Children.Add(mapButtonsLayout);
            mapSection.Children.Add(mapGrid);
            mainGrid.Children.Add(mapSection);

            // Empty state
            var emptyStateGrid = new Grid { Margin = new Thickness(0, 0, 0, 0) };
            Grid.SetRow(emptyStateGrid, 1);
            Grid.SetColumn(emptyStateGrid, 0);
            emptyStateGrid.SetBinding(VisualElement.IsVisibleProperty, "IsReloadsEmpty");

            emptyStateGrid.Children.Add(new BoxView
            {
                HeightRequest = 400,
                BackgroundColor = Color.FromHex("#F5F5F5"),
                Margin = new Thickness(0, 0, 0, 0),
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                AutomationId = "OffersBackgroundImage"
            });

            var emptyStateLayout = new StackLayout();
            emptyStateLayout.Children.Add(new Image
            {
                Source = "person_female",
                Aspect = Aspect.Fill,
                Margin = new Thickness(0, 30, 0, 0),
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                AutomationId = "PersonImage"
            });

            var noReloadsLabel = new Label
            {
                Style = FromAppResources<Style>("CustomBoldFontLabel"),
                Margin = new Thickness(40, -20, 40, 0),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                FontSize = 24,
                AutomationId = "NoRelaodsText"
            };
            noReloadsLabel.SetBinding(Label.TextProperty, "NoReloadsText");
            emptyStateLayout.Children.Add(noReloadsLabel);

            var findLoadsButton = new Button
            {
                TextColor = Color.White,
                BackgroundColor = accentColor,
                Style = FromAppResources<Style>("CustomBoldFontButton"),
                FontSize = 16,
                AutomationId = "FindLoadsButton",
                Margin = new Thickness(20, 10, 20, 0)
            };
            findLoadsButton.SetBinding(Button.CommandProperty, "FindLoadsCommand");
            findLoadsButton.SetBinding(Button.TextProperty, "FindLoads");
            findLoadsButton.SetBinding(VisualElement.IsVisibleProperty, "DisplayViewOriginalLoad");
            emptyStateLayout.Children.Add(findLoadsButton);

            emptyStateGrid.Children.Add(emptyStateLayout);
            mainGrid.Children.Add(emptyStateGrid);

            // Voice assistant
            var voiceLayout = new StackLayout
            {
                VerticalOptions = LayoutOptions.End,
                HorizontalOptions = LayoutOptions.End
            };
            Grid.SetRow(voiceLayout, 3);
            Grid.SetColumn(voiceLayout, 0);
            voiceLayout.SetBinding(VisualElement.IsVisibleProperty, "IsVoiceCommandVisible");
            voiceLayout.Children.Add(new VoiceIcon());
            mainGrid.Children.Add(voiceLayout);

            Content = mainGrid;
        }

        private static T FromAppResources<T>(string key)
        {
            // Missing keys or mismatched types throw rather than returning a default.
            return (T)Application.Current.Resources[key];
        }

        private static void SetSvgSource(FFImageLoading.Svg.Forms.SvgCachedImage image, string source)
        {
            // Converts the resource path into an ImageSource through the library's converter.
            image.SetValue(FFImageLoading.Forms.CachedImage.SourceProperty, new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString(source));
        }
    }
}
