    /*
     * Builds the bid list page's control tree in code, binding controls to view-model properties
     * by name, with three panels whose visibility is bound to separate flags.
     */
    #pragma warning disable
namespace Briralix.DriverMobile.Views
{
	using Xamarin.Forms;

	public partial class CounterOfferPage : global::Briralix.DriverMobile.Views.CustomPages.CustomContentPage
	{
		/// <summary>
		/// Resources must be added before the selected-item behavior reads the converter back from
		/// the dictionary.
		/// </summary>
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
		private void InitializeComponent()
		{
			var selectedItemConverter = new global::Briralix.DriverMobile.Converters.SelectedItemEventArgsToSelectedItemConverter();
			var resources = new global::Xamarin.Forms.ResourceDictionary();
			var rootGrid = new global::Xamarin.Forms.Grid();
			var searchResultsListView = new global::Briralix.DriverMobile.CustomElements.CustomListView();

			CounterOfferPage rootObj = this;
			var __rootnamescope = global::Xamarin.Forms.Internals.NameScope.GetNameScope(rootObj) ?? new global::Xamarin.Forms.Internals.NameScope();
			global::Xamarin.Forms.Internals.NameScope.SetNameScope(rootObj, __rootnamescope);
			__rootnamescope.RegisterName("CounterOffer", rootObj);
			if (rootObj.StyleId == null)
				rootObj.StyleId = "CounterOffer";
			__rootnamescope.RegisterName("SearchResultsListView", searchResultsListView);
			if (searchResultsListView.StyleId == null)
				searchResultsListView.StyleId = "SearchResultsListView";
			CounterOffer = rootObj;
			SearchResultsListView = searchResultsListView;

			rootObj.Resources = resources;
			resources.Add("SelectedItemConverter", selectedItemConverter);
			resources.Add("CellBackground", (global::Xamarin.Forms.FileImageSource) "cell_new.png");
			resources.Add("ConnectIcon", (global::Xamarin.Forms.FileImageSource) "connect_icon.png");
			resources.Add("Bid", (global::Xamarin.Forms.FileImageSource) "bid.png");
			resources.Add("PreviousIcon", (global::Xamarin.Forms.FileImageSource) "previous.png");
			resources.Add("NextIcon", (global::Xamarin.Forms.FileImageSource) "next.png");
			rootObj.SetValue(global::Prism.Mvvm.ViewModelLocator.AutowireViewModelProperty, new global::System.Nullable<bool>(true));
			rootObj.SetValue(global::Briralix.DriverMobile.Views.CustomPages.CustomContentPage.EnableBackButtonOverrideProperty, true);
			rootObj.SetValue(global::Xamarin.Forms.Page.PaddingProperty, (global::Xamarin.Forms.Thickness)new global::Xamarin.Forms.OnPlatform<global::Xamarin.Forms.Thickness>{
				Platforms = {
					new global::Xamarin.Forms.On{Platform = new global::System.Collections.Generic.List<string>{"iOS"}, Value = new global::Xamarin.Forms.Thickness(0, 40, 0, 0)},
				}
			});

			rootGrid.RowDefinitions.Add(new global::Xamarin.Forms.RowDefinition{ Height = global::Xamarin.Forms.GridLength.Star });
			rootGrid.ColumnDefinitions.Add(new global::Xamarin.Forms.ColumnDefinition{ Width = global::Xamarin.Forms.GridLength.Star });

			var contentLayout = new global::Xamarin.Forms.StackLayout {
				BackgroundColor = global::Xamarin.Forms.Color.White,
				Orientation = global::Xamarin.Forms.StackOrientation.Vertical,
				VerticalOptions = global::Xamarin.Forms.LayoutOptions.FillAndExpand
			};

			var gpsBanner = new global::Briralix.DriverMobile.Views.ControlTemplates.GpsBannerView();
			gpsBanner.SetBinding(global::Briralix.DriverMobile.Views.ControlTemplates.GpsBannerView.CommandParameterProperty, "CurrentGPSBannerStatus");
			gpsBanner.SetBinding(global::Briralix.DriverMobile.Views.ControlTemplates.GpsBannerView.GPSStatusProperty, "CurrentGPSBannerStatus");
			gpsBanner.SetBinding(global::Briralix.DriverMobile.Views.ControlTemplates.GpsBannerView.LocationProperty, "LastKnownCityState");
			gpsBanner.SetBinding(global::Briralix.DriverMobile.Views.ControlTemplates.GpsBannerView.OnTappedCommandProperty, "GPSBannerCommand");
			gpsBanner.SetBinding(global::Briralix.DriverMobile.Views.ControlTemplates.GpsBannerView.OnTappedCommandLiveChatProperty, "LiveChatCommand");
			contentLayout.Children.Add(gpsBanner);

			var filterFrame = new global::Briralix.DriverMobile.CustomElements.FilterFrame {
				Margin = new global::Xamarin.Forms.Thickness(0),
				Padding = new global::Xamarin.Forms.Thickness(0),
				AutomationId = "LoadSearchResultsFiltersFrame",
				BackgroundColor = new global::Xamarin.Forms.Color(1, 1, 1, 1),
				HeightRequest = 110,
				HorizontalOptions = global::Xamarin.Forms.LayoutOptions.FillAndExpand
			};
			var titleLayout = new global::Xamarin.Forms.StackLayout {
				Margin = new global::Xamarin.Forms.Thickness(15, 10, 10, 10),
				Padding = new global::Xamarin.Forms.Thickness(0, 2, 0, 0),
				AutomationId = "CounterOfferTitleFrame",
				HorizontalOptions = global::Xamarin.Forms.LayoutOptions.FillAndExpand,
				Orientation = global::Xamarin.Forms.StackOrientation.Vertical
			};
			var titleLabel = new global::Xamarin.Forms.Label {
				Margin = new global::Xamarin.Forms.Thickness(0, 0, 0, 10),
				AutomationId = "CounterOfferTitle",
				FontAttributes = global::Xamarin.Forms.FontAttributes.Bold,
				FontSize = 24,
				HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Start,
				TextColor = new global::Xamarin.Forms.Color(0.2, 0.2, 0.2, 1),
				VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center
			};
			titleLabel.SetBinding(global::Xamarin.Forms.Label.TextProperty, "TitleText");
			titleLayout.Children.Add(titleLabel);

			var filterCountButton = new global::Xamarin.Forms.Button {
				Margin = new global::Xamarin.Forms.Thickness(0, 0, 0, -10),
				Padding = new global::Xamarin.Forms.Thickness(0),
				AutomationId = "SelectedFilterCountButton",
				BackgroundColor = new global::Xamarin.Forms.Color(0, 0.5686274766921997, 0.9176470637321472, 1),
				CornerRadius = 9,
				FontSize = 11,
				HeightRequest = 18,
				HorizontalOptions = global::Xamarin.Forms.LayoutOptions.End,
				TextColor = global::Xamarin.Forms.Color.White,
				WidthRequest = 18
			};
			filterCountButton.SetBinding(global::Xamarin.Forms.VisualElement.IsVisibleProperty, "IsFilterCountVisible");
			filterCountButton.SetBinding(global::Xamarin.Forms.Button.TextProperty, "FilterCount");
			titleLayout.Children.Add(filterCountButton);

			var bidsFilterLayout = new global::Xamarin.Forms.StackLayout {
				Orientation = global::Xamarin.Forms.StackOrientation.Horizontal
			};
			var filterTap = new global::Xamarin.Forms.TapGestureRecognizer();
			filterTap.SetBinding(global::Xamarin.Forms.TapGestureRecognizer.CommandProperty, "GoToFilterCommand");
			bidsFilterLayout.GestureRecognizers.Add(filterTap);

			var bidsCountLayout = new global::Xamarin.Forms.StackLayout {
				Margin = new global::Xamarin.Forms.Thickness(0, 0, 0, 0),
				Padding = new global::Xamarin.Forms.Thickness(0),
				HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Start,
				Orientation = global::Xamarin.Forms.StackOrientation.Vertical
			};
			var bidsCountLabel = new global::Xamarin.Forms.Label {
				AutomationId = "CounterOfferText",
				FontAttributes = global::Xamarin.Forms.FontAttributes.Bold,
				FontSize = 16,
				TextColor = new global::Xamarin.Forms.Color(0.2, 0.2, 0.2, 1),
				VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center
			};
			bidsCountLabel.SetBinding(global::Xamarin.Forms.Label.TextProperty, "BidsCount");
			bidsCountLayout.Children.Add(bidsCountLabel);
			bidsFilterLayout.Children.Add(bidsCountLayout);

			var statusLayout = new global::Xamarin.Forms.StackLayout {
				Margin = new global::Xamarin.Forms.Thickness(0, 0, 15, 30),
				Padding = new global::Xamarin.Forms.Thickness(0),
				HorizontalOptions = global::Xamarin.Forms.LayoutOptions.EndAndExpand,
				Orientation = global::Xamarin.Forms.StackOrientation.Horizontal
			};
			statusLayout.Children.Add(new global::Xamarin.Forms.BoxView {
				Margin = new global::Xamarin.Forms.Thickness(0, 0, 10, 0),
				BackgroundColor = new global::Xamarin.Forms.Color(0.8666666666666667, 0.8666666666666667, 0.8666666666666667, 1),
				HeightRequest = 30,
				WidthRequest = 2
			});
			var statusLabel = new global::Xamarin.Forms.Label {
				AutomationId = "CounterOfferBidValueText",
				FontSize = 16,
				HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Start,
				TextColor = new global::Xamarin.Forms.Color(0.2, 0.2, 0.2, 1),
				VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center
			};
			statusLabel.SetBinding(global::Xamarin.Forms.Label.TextProperty, "Status");
			statusLayout.Children.Add(statusLabel);
			statusLayout.Children.Add(new global::FFImageLoading.Svg.Forms.SvgCachedImage {
				AutomationId = "FilterIcons",
				HeightRequest = 18,
				HorizontalOptions = global::Xamarin.Forms.LayoutOptions.End,
				Source = (global::Xamarin.Forms.ImageSource)new global::FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("resource://Briralix.DriverMobile.Resources.bidfilter.svg"),
				VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center,
				WidthRequest = 18
			});
			bidsFilterLayout.Children.Add(statusLayout);
			titleLayout.Children.Add(bidsFilterLayout);
			filterFrame.Content = titleLayout;
			contentLayout.Children.Add(filterFrame);

			var bidsGrid = new global::Xamarin.Forms.Grid {
				HorizontalOptions = global::Xamarin.Forms.LayoutOptions.FillAndExpand,
				VerticalOptions = global::Xamarin.Forms.LayoutOptions.FillAndExpand
			};
			bidsGrid.SetBinding(global::Xamarin.Forms.VisualElement.IsVisibleProperty, "HasBidsForCarrier");
			bidsGrid.RowDefinitions.Add(new global::Xamarin.Forms.RowDefinition{ Height = global::Xamarin.Forms.GridLength.Star });
			bidsGrid.ColumnDefinitions.Add(new global::Xamarin.Forms.ColumnDefinition{ Width = global::Xamarin.Forms.GridLength.Star });

			var listContainer = new global::Xamarin.Forms.StackLayout {
				HorizontalOptions = global::Xamarin.Forms.LayoutOptions.FillAndExpand,
				Spacing = -6,
				VerticalOptions = global::Xamarin.Forms.LayoutOptions.FillAndExpand
			};

			searchResultsListView.AutomationId = "SearchResultsList";
			searchResultsListView.BackgroundColor = new global::Xamarin.Forms.Color(0.9607843137254902, 0.9607843137254902, 0.9607843137254902, 1);
			searchResultsListView.HasUnevenRows = true;
			searchResultsListView.IsPullToRefreshEnabled = true;
			searchResultsListView.SetBinding(global::Xamarin.Forms.ListView.IsRefreshingProperty, "IsRefreshing");
			searchResultsListView.SetBinding(global::Xamarin.Forms.ListView.ItemsSourceProperty, "DisplayedSearchResults");
			searchResultsListView.SetBinding(global::Xamarin.Forms.ListView.RefreshCommandProperty, "PullToRefreshCommand");
			searchResultsListView.SeparatorColor = global::Xamarin.Forms.Color.Transparent;
			searchResultsListView.SeparatorVisibility = global::Xamarin.Forms.SeparatorVisibility.None;
			searchResultsListView.VerticalOptions = global::Xamarin.Forms.LayoutOptions.FillAndExpand;

			var selectedItemBehavior = new global::Briralix.DriverMobile.Behaviors.ListViewSelectedItemBehavior();
			selectedItemBehavior.SetBinding(global::Briralix.DriverMobile.Behaviors.ListViewSelectedItemBehavior.CommandProperty, "GoToLoadDetails");
			selectedItemBehavior.Converter = (global::Xamarin.Forms.IValueConverter)resources["SelectedItemConverter"];
			searchResultsListView.Behaviors.Add(selectedItemBehavior);

			var bidTemplate = new global::Xamarin.Forms.DataTemplate();
			var bidTemplateLoader = new BidTemplateLoader();
			bidTemplateLoader.parentValues = new object[] { bidTemplate, searchResultsListView, listContainer, bidsGrid, contentLayout, rootGrid, rootObj };
			bidTemplateLoader.root = rootObj;
			((global::Xamarin.Forms.Internals.IDataTemplate)bidTemplate).LoadTemplate = bidTemplateLoader.LoadDataTemplate;
			searchResultsListView.ItemTemplate = bidTemplate;

			var footerLayout = new global::Xamarin.Forms.StackLayout {
				Spacing = 0
			};
			var pagingLayout = new global::Xamarin.Forms.StackLayout {
				Margin = new global::Xamarin.Forms.Thickness(0),
				Padding = new global::Xamarin.Forms.Thickness(0),
				BackgroundColor = new global::Xamarin.Forms.Color(0.9333333333333333, 0.9333333333333333, 0.9333333333333333, 1),
				HorizontalOptions = global::Xamarin.Forms.LayoutOptions.FillAndExpand,
				Opacity = 0.92,
				Orientation = global::Xamarin.Forms.StackOrientation.Vertical,
				VerticalOptions = global::Xamarin.Forms.LayoutOptions.End
			};
			pagingLayout.SetBinding(global::Xamarin.Forms.VisualElement.IsVisibleProperty, "PreviousNextFooterVisible");

			var loadsCountLabel = new global::Xamarin.Forms.Label {
				Margin = new global::Xamarin.Forms.Thickness(0, 10, 0, 0),
				AutomationId = "BidLoadsCountFooterLabel",
				FontAttributes = global::Xamarin.Forms.FontAttributes.Bold,
				FontSize = 14,
				HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Center,
				TextColor = new global::Xamarin.Forms.Color(0.2, 0.2, 0.2, 1),
				VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center
			};
			loadsCountLabel.SetBinding(global::Xamarin.Forms.Label.TextProperty, "LoadsCountStatus");
			pagingLayout.Children.Add(loadsCountLabel);

			var pagingGrid = new global::Xamarin.Forms.Grid {
				Margin = new global::Xamarin.Forms.Thickness(5, 10, 5, 10),
				Padding = new global::Xamarin.Forms.Thickness(5, 0, 5, 5),
				HorizontalOptions = global::Xamarin.Forms.LayoutOptions.FillAndExpand,
				VerticalOptions = global::Xamarin.Forms.LayoutOptions.FillAndExpand
			};
			pagingGrid.SetBinding(global::Xamarin.Forms.VisualElement.IsVisibleProperty, "HasCounterOffer");
			pagingGrid.RowDefinitions.Add(new global::Xamarin.Forms.RowDefinition{ Height = global::Xamarin.Forms.GridLength.Auto });
			pagingGrid.ColumnDefinitions.Add(new global::Xamarin.Forms.ColumnDefinition{ Width = global::Xamarin.Forms.GridLength.Star });
			pagingGrid.ColumnDefinitions.Add(new global::Xamarin.Forms.ColumnDefinition{ Width = global::Xamarin.Forms.GridLength.Star });

			var previousFrame = new global::Xamarin.Forms.Frame {
				Margin = new global::Xamarin.Forms.Thickness(0),
				Padding = new global::Xamarin.Forms.Thickness(0),
				AutomationId = "PrevFrameFooter",
				BorderColor = new global::Xamarin.Forms.Color(0.8666666666666667, 0.8666666666666667, 0.8666666666666667, 1),
				CornerRadius = 0,
				HasShadow = false,
				HeightRequest = 54,
				HorizontalOptions = global::Xamarin.Forms.LayoutOptions.FillAndExpand,
				VerticalOptions = global::Xamarin.Forms.LayoutOptions.FillAndExpand
			};
			global::Xamarin.Forms.Grid.SetColumn(previousFrame, 0);
			previousFrame.SetBinding(global::Xamarin.Forms.VisualElement.BackgroundColorProperty, "PrevButtonCOlor");
			previousFrame.SetBinding(global::Xamarin.Forms.VisualElement.IsEnabledProperty, "PreviousVisible");
			var previousTap = new global::Xamarin.Forms.TapGestureRecognizer();
			previousTap.SetBinding(global::Xamarin.Forms.TapGestureRecognizer.CommandProperty, "NavigatePreviousCommand");
			previousFrame.GestureRecognizers.Add(previousTap);
			var previousLayout = new global::Xamarin.Forms.StackLayout {
				HorizontalOptions = global::Xamarin.Forms.LayoutOptions.CenterAndExpand,
				Orientation = global::Xamarin.Forms.StackOrientation.Horizontal
			};
			var previousIcon = new global::FFImageLoading.Svg.Forms.SvgCachedImage {
				HeightRequest = 12,
				HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Center,
				VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center,
				WidthRequest = 12
			};
			previousIcon.SetBinding(global::FFImageLoading.Forms.CachedImage.SourceProperty, "PrevIndicatorIcon");
			previousLayout.Children.Add(previousIcon);
			var previousLabel = new global::Xamarin.Forms.Label {
				FontSize = 14,
				HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Center,
				Text = "BACK",
				VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center
			};
			previousLabel.SetBinding(global::Xamarin.Forms.Label.TextColorProperty, "PrevButtonTextColor");
			previousLayout.Children.Add(previousLabel);
			previousFrame.Content = previousLayout;
			pagingGrid.Children.Add(previousFrame);

			var nextFrame = new global::Xamarin.Forms.Frame {
				Margin = new global::Xamarin.Forms.Thickness(0),
				Padding = new global::Xamarin.Forms.Thickness(0),
				AutomationId = "NextFrameFooter",
				BorderColor = new global::Xamarin.Forms.Color(0.8666666666666667, 0.8666666666666667, 0.8666666666666667, 1),
				CornerRadius = 0,
				HasShadow = false,
				HeightRequest = 54,
				HorizontalOptions = global::Xamarin.Forms.LayoutOptions.FillAndExpand,
				VerticalOptions = global::Xamarin.Forms.LayoutOptions.FillAndExpand
			};
			global::Xamarin.Forms.Grid.SetColumn(nextFrame, 1);
			nextFrame.SetBinding(global::Xamarin.Forms.VisualElement.BackgroundColorProperty, "NextButtonColor");
			nextFrame.SetBinding(global::Xamarin.Forms.VisualElement.IsEnabledProperty, "NextVisible");
			var nextTap = new global::Xamarin.Forms.TapGestureRecognizer();
			nextTap.SetBinding(global::Xamarin.Forms.TapGestureRecognizer.CommandProperty, "NavigateNextCommand");
			nextFrame.GestureRecognizers.Add(nextTap);
			var nextLayout = new global::Xamarin.Forms.StackLayout {
				HorizontalOptions = global::Xamarin.Forms.LayoutOptions.CenterAndExpand,
				Orientation = global::Xamarin.Forms.StackOrientation.Horizontal
			};
			var nextLabel = new global::Xamarin.Forms.Label {
				FontSize = 14,
				HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Center,
				HorizontalTextAlignment = global::Xamarin.Forms.TextAlignment.Center,
				Text = "NEXT",
				VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center
			};
			nextLabel.SetBinding(global::Xamarin.Forms.Label.TextColorProperty, "NextButtonTextColor");
			nextLayout.Children.Add(nextLabel);
			var nextIcon = new global::FFImageLoading.Svg.Forms.SvgCachedImage {
				HeightRequest = 12,
				HorizontalOptions = global::Xamarin.Forms.LayoutOptions.End,
				VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center,
				WidthRequest = 12
			};
			nextIcon.SetBinding(global::FFImageLoading.Forms.CachedImage.SourceProperty, "NextIndicatorIcon");
			nextLayout.Children.Add(nextIcon);
			nextFrame.Content = nextLayout;
			pagingGrid.Children.Add(nextFrame);
			pagingLayout.Children.Add(pagingGrid);
			footerLayout.Children.Add(pagingLayout);

			var voiceSpacerLayout = new global::Xamarin.Forms.StackLayout();
			var voiceSpacer = new global::Xamarin.Forms.BoxView {
				BackgroundColor = new global::Xamarin.Forms.Color(0.9333333333333333, 0.9333333333333333, 0.9333333333333333, 1),
				HeightRequest = 75
			};
			voiceSpacer.SetBinding(global::Xamarin.Forms.VisualElement.IsVisibleProperty, "IsVoiceCommandVisible");
			voiceSpacerLayout.Children.Add(voiceSpacer);
			footerLayout.Children.Add(voiceSpacerLayout);

			searchResultsListView.Footer = footerLayout;
			listContainer.Children.Add(searchResultsListView);
			bidsGrid.Children.Add(listContainer);
			contentLayout.Children.Add(bidsGrid);

			var noBidsLayout = new global::Xamarin.Forms.StackLayout {
				Margin = new global::Xamarin.Forms.Thickness(0),
				Padding = new global::Xamarin.Forms.Thickness(0),
				BackgroundColor = new global::Xamarin.Forms.Color(1, 1, 1, 1),
				HorizontalOptions = global::Xamarin.Forms.LayoutOptions.FillAndExpand,
				VerticalOptions = global::Xamarin.Forms.LayoutOptions.FillAndExpand
			};
			noBidsLayout.SetBinding(global::Xamarin.Forms.VisualElement.IsVisibleProperty, "HasNoBidsForCarrier");
			var noBidsScrollView = new global::Xamarin.Forms.ScrollView();
			var noBidsGrid = new global::Xamarin.Forms.Grid();
			noBidsGrid.RowDefinitions.Add(new global::Xamarin.Forms.RowDefinition{ Height = global::Xamarin.Forms.GridLength.Star });
			noBidsGrid.ColumnDefinitions.Add(new global::Xamarin.Forms.ColumnDefinition{ Width = global::Xamarin.Forms.GridLength.Star });
			noBidsGrid.Children.Add(new global::Xamarin.Forms.BoxView {
				Margin = new global::Xamarin.Forms.Thickness(0, -5, 0, 0),
				AutomationId = "OffersBackgroundImage",
				HorizontalOptions = global::Xamarin.Forms.LayoutOptions.FillAndExpand,
				BackgroundColor = new global::Xamarin.Forms.Color(0.9607843137254902, 0.9607843137254902, 0.9607843137254902, 1),
				VerticalOptions = global::Xamarin.Forms.LayoutOptions.FillAndExpand
			});
			var noBidsContent = new global::Xamarin.Forms.StackLayout {
				Margin = new global::Xamarin.Forms.Thickness(20, 20, 20, 20),
				HorizontalOptions = global::Xamarin.Forms.LayoutOptions.FillAndExpand,
				Orientation = global::Xamarin.Forms.StackOrientation.Vertical,
				VerticalOptions = global::Xamarin.Forms.LayoutOptions.CenterAndExpand
			};
			noBidsContent.Children.Add(new global::FFImageLoading.Svg.Forms.SvgCachedImage {
				AutomationId = "FilterIcons",
				HeightRequest = 160,
				Source = (global::Xamarin.Forms.ImageSource)new global::FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("resource://Briralix.DriverMobile.Resources.no_bids_male.svg"),
				VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center,
				WidthRequest = 160
			});
			noBidsContent.Children.Add(new global::Xamarin.Forms.Label {
				Margin = new global::Xamarin.Forms.Thickness(0, 10, 0, 0),
				AutomationId = "OffersLoadDescription1",
				FontSize = 24,
				HorizontalOptions = global::Xamarin.Forms.LayoutOptions.CenterAndExpand,
				HorizontalTextAlignment = global::Xamarin.Forms.TextAlignment.Center,
				Text = "Start placing bid On loads",
				TextColor = new global::Xamarin.Forms.Color(0.2, 0.2, 0.2, 1),
				VerticalOptions = global::Xamarin.Forms.LayoutOptions.CenterAndExpand,
				VerticalTextAlignment = global::Xamarin.Forms.TextAlignment.Center,
				FontFamily = (string)new global::Xamarin.Forms.OnPlatform<string>{
					Platforms = {
						new global::Xamarin.Forms.On{Platform = new global::System.Collections.Generic.List<string>{"iOS"}, Value = "Roboto-Bold"},
						new global::Xamarin.Forms.On{Platform = new global::System.Collections.Generic.List<string>{"Android"}, Value = "Roboto-Bold.ttf#Roboto Bold"},
					}
				}
			});
			noBidsContent.Children.Add(new global::Xamarin.Forms.Label {
				Margin = new global::Xamarin.Forms.Thickness(0, 30, 0, 0),
				AutomationId = "OffersLoadDescription3",
				FontSize = 18,
				HorizontalTextAlignment = global::Xamarin.Forms.TextAlignment.Center,
				Text = "We make hundreds of loads available",
				TextColor = new global::Xamarin.Forms.Color(0.2, 0.2, 0.2, 1),
				VerticalTextAlignment = global::Xamarin.Forms.TextAlignment.Center,
				FontFamily = (string)new global::Xamarin.Forms.OnPlatform<string>{
					Platforms = {
						new global::Xamarin.Forms.On{Platform = new global::System.Collections.Generic.List<string>{"iOS"}, Value = "Roboto-Regular"},
						new global::Xamarin.Forms.On{Platform = new global::System.Collections.Generic.List<string>{"Android"}, Value = "Roboto-Regular.ttf#Roboto Regular"},
					}
				}
			});
			noBidsContent.Children.Add(new global::Xamarin.Forms.Label {
				Margin = new global::Xamarin.Forms.Thickness(0, 0, 0, 0),
				AutomationId = "OffersLoadDescription3",
				FontSize = 18,
				HorizontalOptions = global::Xamarin.Forms.LayoutOptions.CenterAndExpand,
				Text = "to you every hour!",
				TextColor = new global::Xamarin.Forms.Color(0.2, 0.2, 0.2, 1),
				VerticalOptions = global::Xamarin.Forms.LayoutOptions.CenterAndExpand,
				VerticalTextAlignment = global::Xamarin.Forms.TextAlignment.Center,
				FontFamily = (string)new global::Xamarin.Forms.OnPlatform<string>{
					Platforms = {
						new global::Xamarin.Forms.On{Platform = new global::System.Collections.Generic.List<string>{"iOS"}, Value = "Roboto-Regular"},
						new global::Xamarin.Forms.On{Platform = new global::System.Collections.Generic.List<string>{"Android"}, Value = "Roboto-Regular.ttf#Roboto Regular"},
					}
				}
			});
			var findLoadsButton = new global::Xamarin.Forms.Button {
				Margin = new global::Xamarin.Forms.Thickness(16, 10, 16, 5),
				Padding = new global::Xamarin.Forms.Thickness(10, 10, 10, 10),
				AutomationId = "GoToFindLoadsButton",
				BackgroundColor = new global::Xamarin.Forms.Color(0, 0.5686274766921997, 0.9176470637321472, 1),
				Style = (global::Xamarin.Forms.Style)global::Xamarin.Forms.Application.Current.Resources["CustomBoldFontButton"],
				TextColor = global::Xamarin.Forms.Color.White
			};
			findLoadsButton.SetBinding(global::Xamarin.Forms.Button.CommandProperty, "GotoFindLoads");
			findLoadsButton.SetBinding(global::Xamarin.Forms.Button.TextProperty, "FindLoadsText");
			noBidsContent.Children.Add(findLoadsButton);
			var requestLoadsButton = new global::Xamarin.Forms.Button {
				Margin = new global::Xamarin.Forms.Thickness(16, 5, 16, 10),
				Padding = new global::Xamarin.Forms.Thickness(10, 10, 10, 10),
				AutomationId = "GoToRequestLoadsButton",
				BackgroundColor = new global::Xamarin.Forms.Color(0, 0, 0, 1),
				Style = (global::Xamarin.Forms.Style)global::Xamarin.Forms.Application.Current.Resources["CustomBoldFontButton"],
				TextColor = global::Xamarin.Forms.Color.White
			};
			requestLoadsButton.SetBinding(global::Xamarin.Forms.Button.CommandProperty, "GOTORequestLoadsPopup");
			requestLoadsButton.SetBinding(global::Xamarin.Forms.VisualElement.IsVisibleProperty, "ReqLoadsButtonVisibility");
			requestLoadsButton.SetBinding(global::Xamarin.Forms.Button.TextProperty, "PostATruckText");
			noBidsContent.Children.Add(requestLoadsButton);
			noBidsGrid.Children.Add(noBidsContent);
			noBidsScrollView.Content = noBidsGrid;
			noBidsLayout.Children.Add(noBidsScrollView);
			contentLayout.Children.Add(noBidsLayout);

			var noFilteredBidsLayout = new global::Xamarin.Forms.StackLayout {
				Margin = new global::Xamarin.Forms.Thickness(0),
				Padding = new global::Xamarin.Forms.Thickness(0),
				BackgroundColor = new global::Xamarin.Forms.Color(1, 1, 1, 1),
				HorizontalOptions = global::Xamarin.Forms.LayoutOptions.FillAndExpand,
				VerticalOptions = global::Xamarin.Forms.LayoutOptions.FillAndExpand
			};
			noFilteredBidsLayout.SetBinding(global::Xamarin.Forms.VisualElement.IsVisibleProperty, "HasNoBidsAfterFilterApplied");
			var noFilteredBidsScrollView = new global::Xamarin.Forms.ScrollView();
			var noFilteredBidsGrid = new global::Xamarin.Forms.Grid();
			noFilteredBidsGrid.RowDefinitions.Add(new global::Xamarin.Forms.RowDefinition{ Height = global::Xamarin.Forms.GridLength.Star });
			noFilteredBidsGrid.ColumnDefinitions.Add(new global::Xamarin.Forms.ColumnDefinition{ Width = global::Xamarin.Forms.GridLength.Star });
			noFilteredBidsGrid.Children.Add(new global::Xamarin.Forms.BoxView {
				Margin = new global::Xamarin.Forms.Thickness(0, -5, 0, 0),
				AutomationId = "OffersBackgroundImage",
				HorizontalOptions = global::Xamarin.Forms.LayoutOptions.FillAndExpand,
				BackgroundColor = new global::Xamarin.Forms.Color(0.9607843137254902, 0.9607843137254902, 0.9607843137254902, 1),
				VerticalOptions = global::Xamarin.Forms.LayoutOptions.FillAndExpand
			});
			var noFilteredBidsContent = new global::Xamarin.Forms.StackLayout {
				Margin = new global::Xamarin.Forms.Thickness(20, 20, 20, 20),
				HorizontalOptions = global::Xamarin.Forms.LayoutOptions.FillAndExpand,
				Orientation = global::Xamarin.Forms.StackOrientation.Vertical,
				VerticalOptions = global::Xamarin.Forms.LayoutOptions.CenterAndExpand
			};
			noFilteredBidsContent.Children.Add(new global::FFImageLoading.Svg.Forms.SvgCachedImage {
				AutomationId = "FilterIcons",
				HeightRequest = 160,
				Source = (global::Xamarin.Forms.ImageSource)new global::FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("resource://Briralix.DriverMobile.Resources.no_bids_male.svg"),
				VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center,
				WidthRequest = 160
			});
			noFilteredBidsContent.Children.Add(new global::Xamarin.Forms.Label {
				Margin = new global::Xamarin.Forms.Thickness(0, 10, 0, 0),
				AutomationId = "OffersLoadDescription1",
				FontSize = 24,
				HorizontalOptions = global::Xamarin.Forms.LayoutOptions.CenterAndExpand,
				HorizontalTextAlignment = global::Xamarin.Forms.TextAlignment.Center,
				Text = "You don't have any bids matching your filter criteria",
				TextColor = new global::Xamarin.Forms.Color(0.2, 0.2, 0.2, 1),
				VerticalOptions = global::Xamarin.Forms.LayoutOptions.CenterAndExpand,
				VerticalTextAlignment = global::Xamarin.Forms.TextAlignment.Center,
				FontFamily = (string)new global::Xamarin.Forms.OnPlatform<string>{
					Platforms = {
						new global::Xamarin.Forms.On{Platform = new global::System.Collections.Generic.List<string>{"iOS"}, Value = "Roboto-Bold"},
						new global::Xamarin.Forms.On{Platform = new global::System.Collections.Generic.List<string>{"Android"}, Value = "Roboto-Bold.ttf#Roboto Bold"},
					}
				}
			});
			var editFilterButton = new global::Xamarin.Forms.Button {
				Margin = new global::Xamarin.Forms.Thickness(16, 10, 16, 5),
				Padding = new global::Xamarin.Forms.Thickness(10, 10, 10, 10),
				AutomationId = "EditFilterButton",
				BackgroundColor = new global::Xamarin.Forms.Color(0, 0.5686274766921997, 0.9176470637321472, 1),
				CornerRadius = 0,
				FontAttributes = global::Xamarin.Forms.FontAttributes.Bold,
				TextColor = global::Xamarin.Forms.Color.White
			};
			editFilterButton.SetBinding(global::Xamarin.Forms.Button.CommandProperty, "GoToEditFilterCommand");
			editFilterButton.SetBinding(global::Xamarin.Forms.Button.TextProperty, "EditFilterText");
			noFilteredBidsContent.Children.Add(editFilterButton);
			var clearButton = new global::Xamarin.Forms.Button {
				Margin = new global::Xamarin.Forms.Thickness(16, 5, 16, 10),
				Padding = new global::Xamarin.Forms.Thickness(10, 10, 10, 10),
				AutomationId = "ClearButton",
				BackgroundColor = new global::Xamarin.Forms.Color(0, 0, 0, 1),
				CornerRadius = 0,
				FontAttributes = global::Xamarin.Forms.FontAttributes.Bold,
				TextColor = global::Xamarin.Forms.Color.White
			};
			clearButton.SetBinding(global::Xamarin.Forms.Button.CommandProperty, "ClearAllFilterCommand");
			clearButton.SetBinding(global::Xamarin.Forms.Button.TextProperty, "ClearAllFilterText");
			noFilteredBidsContent.Children.Add(clearButton);
			noFilteredBidsGrid.Children.Add(noFilteredBidsContent);
			noFilteredBidsScrollView.Content = noFilteredBidsGrid;
			noFilteredBidsLayout.Children.Add(noFilteredBidsScrollView);
			contentLayout.Children.Add(noFilteredBidsLayout);

			rootGrid.Children.Add(contentLayout);

			var voiceLayout = new global::Xamarin.Forms.StackLayout {
				HorizontalOptions = global::Xamarin.Forms.LayoutOptions.End,
				VerticalOptions = global::Xamarin.Forms.LayoutOptions.End
			};
			voiceLayout.SetBinding(global::Xamarin.Forms.VisualElement.IsVisibleProperty, "IsVoiceCommandVisible");
			voiceLayout.Children.Add(new global::Briralix.DriverMobile.CustomElements.VoiceIcon());
			rootGrid.Children.Add(voiceLayout);

			rootObj.Content = rootGrid;
		}
	}
}
