/*
 * Builds in code the list cell that shows one commodity on the move details page: a square bullet
 * beside a vertical stack of bound labels. Each label or span binds to a path on the row's binding
 * context ("header", "description", "line1", "line2", "orderId", "isTravelOrder"), so the list's
 * items supply all the text. The pickup and order lines sit in a nested stack whose visibility
 * follows "isTravelOrder". LoadDataTemplate creates a new ViewCell on each call, so each row gets
 * its own controls.
 */
using Briralix.DriverMobile.Views.CustomPages;
using Prism.Navigation;
using Briralix.DriverMobile.ViewModels;
using Xamarin.Forms.Xaml;
using Xamarin.Forms;
using Briralix.DriverMobile.CustomElements;
using Briralix.DriverMobile.Models;

namespace Briralix.DriverMobile.Views
{
	using Briralix.DriverMobile.Views.CustomPages;
	using Prism.Navigation;
	using Briralix.DriverMobile.ViewModels;
	using Xamarin.Forms.Xaml;
	using Xamarin.Forms;
	using Briralix.DriverMobile.CustomElements;
	using Briralix.DriverMobile.Models;
	
	
	public partial class MoveDetailsPage : CustomContentPage
	{
		
		private sealed partial class ListTemplates
		{
			internal sealed partial class CommodityCellTemplate
			{
				internal object LoadDataTemplate()
				{
					// Dark grey, with 0.2 for each RGB channel and full alpha. Every label and
					// span uses it, so the whole cell shares one text colour.
					var textColor = new Color(0.2, 0.2, 0.2, 1d);

					var cell = new ViewCell();
					// Attaching a name scope to the cell lets the pickup label below be registered
					// by name, as an x:Name in XAML would be.
					var nameScope = new Xamarin.Forms.Internals.NameScope();
					Xamarin.Forms.Internals.NameScope.SetNameScope(cell, nameScope);

					var root = new StackLayout
					{
						Margin = new Thickness(0, 5, 0, 0),
						AutomationId = "CommodityCellAutoId",
						Orientation = StackOrientation.Horizontal,
						VerticalOptions = LayoutOptions.FillAndExpand
					};

					var bullet = new Label
					{
						AutomationId = "BlackSquareAutoId",
						FontSize = 14d,
						Text = "■",
						TextColor = textColor
					};
					root.Children.Add(bullet);

					var item = new StackLayout
					{
						AutomationId = "CommodityItemAutoId",
						Spacing = 4d
					};

					var header = new Label
					{
						AutomationId = "CommodityHeaderAutoId",
						FontAttributes = FontAttributes.Bold,
						FontSize = 14d,
						TextColor = textColor
					};
					header.SetBinding(Label.TextProperty, "header");
					item.Children.Add(header);

					var description = new Label
					{
						AutomationId = "CommodityDescAutoId",
						FontAttributes = FontAttributes.Bold,
						FontSize = 14d,
						TextColor = textColor
					};
					// The bold description joins the bound name with a fixed " - " separator, so a
					// description of "Boxes" shows as "Boxes - ".
					var descriptionText = new FormattedString();
					var nameSpan = new Span
					{
						AutomationId = "CommodityNameAutoId",
						FontAttributes = FontAttributes.Bold,
						FontSize = 14d,
						TextColor = textColor
					};
					nameSpan.SetBinding(Span.TextProperty, "description");
					descriptionText.Spans.Add(nameSpan);
					var hyphenSpan = new Span
					{
						AutomationId = "HyphenAutoId",
						FontAttributes = FontAttributes.Bold,
						FontSize = 14d,
						Text = " - ",
						TextColor = textColor
					};
					descriptionText.Spans.Add(hyphenSpan);
					description.FormattedText = descriptionText;
					item.Children.Add(description);

					var weight = new Label
					{
						AutomationId = "CommodityWeightAutoId",
						FontSize = 14d,
						TextColor = textColor
					};
					weight.SetBinding(Label.TextProperty, "line1");
					item.Children.Add(weight);

					var travelOrder = new StackLayout
					{
						Spacing = 4d
					};
					// The pickup and order lines are shown or hidden together, since both live in
					// this stack.
					travelOrder.SetBinding(VisualElement.IsVisibleProperty, "isTravelOrder");

					var pickup = new Label
					{
						AutomationId = "CommodityPickupAutoId",
						FontSize = 14d,
						TextColor = textColor
					};
					((Xamarin.Forms.Internals.INameScope)nameScope).RegisterName("label", pickup);
					// StyleId takes the registered name only when none is set, so a StyleId that
					// is already present is kept.
					if (pickup.StyleId == null)
					{
						pickup.StyleId = "label";
					}
					pickup.SetBinding(Label.TextProperty, "line2");
					travelOrder.Children.Add(pickup);

					var orders = new Label
					{
						Margin = new Thickness(0),
						AutomationId = "CommodityOrdersAutoId",
						FontSize = 14d,
						TextColor = textColor
					};
					// A fixed bold "Order #:" is followed by the bound id with no space, so an
					// orderId of 42 reads "Order #:42".
					var ordersText = new FormattedString();
					var orderLabelSpan = new Span
					{
						AutomationId = "CommodityOrderlabelAutoId",
						FontAttributes = FontAttributes.Bold,
						FontSize = 14d,
						Text = "Order #:",
						TextColor = textColor
					};
					ordersText.Spans.Add(orderLabelSpan);
					var orderValueSpan = new Span
					{
						AutomationId = "ComodityOrdervalueAutoId",
						FontSize = 14d,
						TextColor = textColor
					};
					orderValueSpan.SetBinding(Span.TextProperty, "orderId");
					ordersText.Spans.Add(orderValueSpan);
					orders.FormattedText = ordersText;
					travelOrder.Children.Add(orders);

					item.Children.Add(travelOrder);

					// This transparent box, 5 units high, leaves a gap under the text before the
					// next row.
					var spacer = new BoxView
					{
						HeightRequest = 5d,
						HorizontalOptions = LayoutOptions.FillAndExpand,
						Color = Color.Transparent
					};
					item.Children.Add(spacer);

					root.Children.Add(item);
					cell.View = root;
					return cell;
				}
			}
		}
	}
}
