/*
 * Builds, in code, the row template for the page's sorting list: each row pairs a check image with
 * a tail-truncated sorting value label, both bound to that row's item, except that the image's
 * visibility follows a flag on the list's own context.
 */
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;

using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Briralix.DriverMobile.Views
{
	public partial class ActionSheetPage : Briralix.DriverMobile.Views.CustomPages.CustomPopupPage
	{
		private DataTemplate CreateServiceCellTemplate()
		{
			// The factory runs once for each created cell, so every row gets its own view objects
			// instead of sharing one tree.
			return new DataTemplate(() =>
			{
				var checkImage = new Image
				{
					HeightRequest = 25d,
					WidthRequest = 25d,
					AutomationId = "CheckEquipmentImage",
					VerticalOptions = LayoutOptions.Center
				};
				checkImage.SetBinding(Image.SourceProperty, new Binding("RememberMeImageSource"));
				// The source is SortingList rather than the row item, so a single flag on the
				// list's context shows or hides the image on all rows together.
				checkImage.SetBinding(VisualElement.IsVisibleProperty, new Binding("BindingContext.IsSortingRadioVisible", source: SortingList));

				var valueLabel = new Label
				{
					LineBreakMode = LineBreakMode.TailTruncation,
					Margin = new Thickness(0d, 7d, 0d, 7d),
					TextColor = Color.FromHex("#4B4B4B"),
					FontSize = 16d,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					VerticalOptions = LayoutOptions.CenterAndExpand,
					AutomationId = "SortingValueText"
				};
				valueLabel.SetBinding(Label.TextProperty, new Binding("SortingValue"));
				// Font attributes come from each item, so rows can differ in weight.
				valueLabel.SetBinding(Label.FontAttributesProperty, new Binding("FontWeight"));

				var contentLayout = new StackLayout
				{
					Orientation = StackOrientation.Horizontal,
					Margin = new Thickness(15d),
					BackgroundColor = Color.White,
					VerticalOptions = LayoutOptions.FillAndExpand,
					AutomationId = "EquipmentContentItem"
				};
				contentLayout.Children.Add(checkImage);
				contentLayout.Children.Add(valueLabel);

				var cellLayout = new StackLayout
				{
					BackgroundColor = Color.White,
					Margin = new Thickness(0d, 0d)
				};
				cellLayout.Children.Add(contentLayout);

				return new ViewCell
				{
					StyleId = "ServiceCell",
					AutomationId = "EquipmentViewCell",
					View = cellLayout
				};
			});
		}
	}
}
