/*
 * Builds in code the item template that the bindable layout named DeliveryPointsLayout uses to
 * draw one card per departed stop. Each card is a Frame holding a header row (an upload status
 * icon, an uploaded count and an add-more button) above an indented block with the stop number,
 * order number and two address lines. Every view binds to the stop item it is created for. The
 * button's command is read from the page's own BindingContext instead of the item's, and
 * FindResource looks up styles and colours in page resources before application resources.
 */
using System;
using FFImageLoading.Forms;
using FFImageLoading.Svg.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Briralix.DriverMobile.Services;
using Briralix.DriverMobile.Views.CustomPages;

namespace Briralix.DriverMobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DepartedDestinationPage : CustomContentPage
	{
		/***
         * Do not remove this method !!!
         */
		public DepartedDestinationPage ()
		{
			InitializeComponent ();
			// The template can only be attached after InitializeComponent, because that call is
			// what creates the DeliveryPointsLayout element from XAML.
			BindableLayout.SetItemTemplate(DeliveryPointsLayout, CreateDepartedStopTemplate());
		}

		private DataTemplate CreateDepartedStopTemplate()
		{
			// The factory runs once per item, so each stop gets its own new view tree and never
			// shares views with another card.
			return new DataTemplate(() =>
			{
				var textColor = Color.FromHex("#333333");

				var statusImage = new SvgCachedImage
				{
					WidthRequest = 18,
					HeightRequest = 18,
					Margin = new Thickness(10, 0, 5, 0),
					VerticalOptions = LayoutOptions.Center
				};
				// SvgCachedImage derives from CachedImage, so the inherited SourceProperty is the
				// one to bind.
				statusImage.SetBinding(CachedImage.SourceProperty, "PODUploadedStatusImage");

				var uploadedCountLabel = new Label
				{
					FontAttributes = FontAttributes.Bold,
					VerticalOptions = LayoutOptions.Center,
					HorizontalOptions = LayoutOptions.StartAndExpand,
					FontSize = 14,
					TextColor = textColor,
					AutomationId = "UpcomingTimeStampTextValue"
				};
				uploadedCountLabel.SetBinding(Label.TextProperty, "PODUploadedCount");

				var addMoreButton = new Button();
				// Inside an item the BindingContext is the stop, so source: this reaches past it
				// to the page, and the command is taken from the page's view model.
				addMoreButton.SetBinding(Button.CommandProperty, new Binding("BindingContext.UploadPaperWorkCommand", source: this));
				// The "." path passes the whole stop item to the command, so the handler knows
				// which stop's paperwork to upload.
				addMoreButton.SetBinding(Button.CommandParameterProperty, ".");
				// Resources are looked up each time a card is built, not once when the template is
				// created.
				addMoreButton.Style = (Style)FindResource("CustomBoldFontButton");
				addMoreButton.Margin = new Thickness(0, 0, 10, 0);
				addMoreButton.FontSize = 14;
				addMoreButton.BackgroundColor = Color.Transparent;
				addMoreButton.SetBinding(Button.TextProperty, "AddMoreText");
				addMoreButton.TextColor = (Color)FindResource("TextBlue");
				addMoreButton.HorizontalOptions = LayoutOptions.EndAndExpand;

				var headerLayout = new StackLayout
				{
					HorizontalOptions = LayoutOptions.FillAndExpand,
					Orientation = StackOrientation.Horizontal,
					VerticalOptions = LayoutOptions.FillAndExpand
				};
				headerLayout.Children.Add(statusImage);
				headerLayout.Children.Add(uploadedCountLabel);
				headerLayout.Children.Add(addMoreButton);

				var stopNumberLabel = new Label
				{
					HorizontalTextAlignment = TextAlignment.Start,
					TextColor = textColor,
					FontAttributes = FontAttributes.Bold,
					FontSize = 16,
					LineBreakMode = LineBreakMode.WordWrap,
					AutomationId = "StopNumber"
				};
				stopNumberLabel.SetBinding(Label.TextProperty, "StopNumber");

				var orderPrefixSpan = new Span
				{
					Text = "Order# : ",
					FontSize = 14
				};
				var orderNumberSpan = new Span
				{
					FontSize = 14
				};
				orderNumberSpan.SetBinding(Span.TextProperty, "CustomerOrderNumber");

				// The fixed "Order# : " prefix and the bound order number share one label as two
				// spans, so they wrap together as a single line of text.
				var orderText = new FormattedString();
				orderText.Spans.Add(orderPrefixSpan);
				orderText.Spans.Add(orderNumberSpan);

				var orderNumberLabel = new Label
				{
					HorizontalTextAlignment = TextAlignment.Start,
					TextColor = textColor,
					FontSize = 14,
					LineBreakMode = LineBreakMode.WordWrap,
					AutomationId = "OrderNumber",
					FormattedText = orderText
				};

				var addressLabel = new Label
				{
					TextColor = textColor,
					FontSize = 14,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					HorizontalTextAlignment = TextAlignment.Start,
					AutomationId = "StopNumber"
				};
				addressLabel.SetBinding(Label.TextProperty, "AddressLine1");

				var cityStateZipLabel = new Label
				{
					TextColor = textColor,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					LineBreakMode = LineBreakMode.TailTruncation,
					AutomationId = "TransactionDate",
					FontSize = 14,
					VerticalTextAlignment = TextAlignment.Center
				};
				cityStateZipLabel.SetBinding(Label.TextProperty, "CityStateZipLine");

				// The 40-unit side margin indents the details past the 18-wide status icon and its
				// margins (10 + 18 + 5 = 33) in the header row.
				var detailsLayout = new StackLayout
				{
					Margin = new Thickness(40, 0)
				};
				detailsLayout.Children.Add(stopNumberLabel);
				detailsLayout.Children.Add(orderNumberLabel);
				detailsLayout.Children.Add(addressLabel);
				detailsLayout.Children.Add(cityStateZipLabel);

				var contentLayout = new StackLayout
				{
					Margin = new Thickness(0, 0, 0, 5),
					Padding = new Thickness(0, 0, 0, 1),
					Spacing = 0
				};
				contentLayout.Children.Add(headerLayout);
				contentLayout.Children.Add(detailsLayout);

				return new Frame
				{
					BorderColor = Color.LightGray,
					Padding = new Thickness(7),
					CornerRadius = 5,
					Margin = new Thickness(0, 5),
					BackgroundColor = Color.FromHex("#F0F0F0"),
					HasShadow = false,
					Content = contentLayout
				};
			});
		}

		private object FindResource(string key)
		{
			// A key in the page's own dictionary overrides an application-wide key of the same
			// name.
			if (Resources != null && Resources.TryGetValue(key, out var value))
				return value;
			// If the key is in neither dictionary, the ResourceDictionary indexer throws
			// KeyNotFoundException, which would fail while the card is being built.
			return Application.Current.Resources[key];
		}
	}
}
