/*
 * Builds a list-item template in code: each item is a white vertical stack holding one row with an
 * 8-by-8 SVG bullet and a label bound to the item's DisplayText. FindResource supplies the styles
 * and colors, checking the page's resources before the application's.
 */
using System.Collections.Generic;
using FFImageLoading.Svg.Forms;
using Briralix.DriverMobile.Views.CustomPages;
using Xamarin.Forms;

namespace Briralix.DriverMobile.Views
{
	public partial class LoadBoardPlaceBidPage : CustomContentPage
	{
		public LoadBoardPlaceBidPage()
		{
			InitializeComponent();
		}

		private DataTemplate LoadDataTemplate()
		{
			// The factory runs once for each created item, so every item gets its own layout,
			// image and label.
			DataTemplate dataTemplate0 = new DataTemplate(() => {
				StackLayout stackLayout0 = new StackLayout {
					Orientation = StackOrientation.Vertical,
					Margin = new Thickness(0),
					AutomationId = "PlaceBidLoadRequirementSubSubHeaderLayout"
				};
				// This key must resolve, because casting a null result to the Color struct throws.
				stackLayout0.BackgroundColor = (Color)FindResource("color_white");
				StackLayout stackLayout1 = new StackLayout {
					Orientation = StackOrientation.Horizontal,
					Margin = new Thickness(20, 0, 0, 0)
				};
				SvgCachedImage cachedImage0 = new SvgCachedImage {
					Margin = new Thickness(0, 10),
					HeightRequest = 8.0,
					HorizontalOptions = LayoutOptions.Center,
					Source = (ImageSource)new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("resource://Briralix.DriverMobile.Resources.outlined_bullet_point.svg"),
					VerticalOptions = LayoutOptions.Start,
					WidthRequest = 8.0
				};
				stackLayout1.Children.Add(cachedImage0);
				Label label0 = new Label {
					AutomationId = "PlaceBidLoadRequirementSubSubHeaderValue"
				};
				label0.Style = (Style)FindResource("LoadDetailsBulletSubHeaderLabel");
				label0.SetBinding(Label.TextProperty, new Binding("DisplayText"));
				// iOS gets 5 extra top padding. Other platforms match neither entry and fall back
				// to the OnPlatform default.
				label0.Padding = new OnPlatform<Thickness> {
					Platforms = { new On {
							Platform = new List<string> { "iOS" },
							Value = new Thickness(10, 5, 10, 10)
						}, new On {
							Platform = new List<string> { "Android" },
							Value = new Thickness(10, 0, 10, 10)
						} }
				};
				stackLayout1.Children.Add(label0);
				stackLayout0.Children.Add(stackLayout1);
				return stackLayout0;
			});
			return dataTemplate0;
		}

		private object FindResource(string key)
		{
			// A page-level entry shadows an application-level entry with the same key. A null
			// result means neither dictionary has the key.
			if (Resources != null && Resources.TryGetValue(key, out object value))
			{
				return value;
			}
			if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
			{
				return value;
			}
			return null;
		}
	}
}
