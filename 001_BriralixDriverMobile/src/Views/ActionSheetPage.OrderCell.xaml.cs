/*
 * Builds the row template for the sheet's order list: each row shows a status icon, a bold order
 * number and an action caption side by side on a white card. Every visible value comes from a
 * binding on the row's item, so the template only fixes layout and colours. Text styles are looked
 * up by key through FindStyle, which checks the page's resources before the application's.
 */
using FFImageLoading.Forms;
using FFImageLoading.Svg.Forms;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Briralix.DriverMobile.Common;
using Briralix.DriverMobile.ViewModels;
using Briralix.DriverMobile.Views.CustomPages;

namespace Briralix.DriverMobile.Views
{
    public partial class ActionSheetPage : CustomPopupPage
    {
        /// <summary>
        /// The factory lambda runs once per realized row, so each cell gets its own view tree, and
        /// all bindings resolve against that row's binding context.
        /// </summary>
        private DataTemplate CreateOrderCellTemplate()
        {
            return new DataTemplate(() =>
            {
                var serviceCell = new ViewCell
                {
                    StyleId = "ServiceCell",
                    AutomationId = "EquipmentViewCell"
                };

                var outerLayout = new StackLayout
                {
                    BackgroundColor = Color.White,
                    Margin = new Thickness(0, 0)
                };

                var contentLayout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Margin = new Thickness(15, 5, 15, 5),
                    BackgroundColor = Color.White,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    AutomationId = "EquipmentContentItem",
                    Padding = new Thickness(10)
                };

                var statusImage = new SvgCachedImage
                {
                    WidthRequest = 18,
                    HeightRequest = 18,
                    Margin = new Thickness(10, 0, 0, 0),
                    VerticalOptions = LayoutOptions.Center
                };
                // The icon's visibility is bound, so a row whose flag is false shows no icon and
                // the order number moves left.
                statusImage.SetBinding(VisualElement.IsVisibleProperty, "IsPODStatusImageVisible");
                statusImage.SetBinding(CachedImage.SourceProperty, "PODUploadedStatusImage");
                contentLayout.Children.Add(statusImage);

                var orderNumberLabel = new Label();
                orderNumberLabel.SetBinding(Label.TextProperty, "PODorderNumber");
                // Setting the style before the local TextColor and FontSize is harmless, because
                // local values outrank style setters. A null style from FindStyle just leaves the
                // label unstyled.
                orderNumberLabel.Style = FindStyle("CustomBoldFontLabel");
                orderNumberLabel.LineBreakMode = LineBreakMode.TailTruncation;
                orderNumberLabel.Margin = new Thickness(10, 0, 0, 0);
                orderNumberLabel.TextColor = Color.FromHex("#4B4B4B");
                orderNumberLabel.FontSize = 16;
                // The bound font attributes are a local value too, so they override any font
                // attributes the style sets.
                orderNumberLabel.SetBinding(Label.FontAttributesProperty, "FontWeight");
                // FillAndExpand takes the spare width and pushes the caption to the row's end.
                // Combined with TailTruncation, long numbers end in an ellipsis rather than
                // squeezing the caption.
                orderNumberLabel.HorizontalOptions = LayoutOptions.FillAndExpand;
                orderNumberLabel.VerticalOptions = LayoutOptions.CenterAndExpand;
                orderNumberLabel.AutomationId = "SortingValueText";
                contentLayout.Children.Add(orderNumberLabel);

                var buttonTextLabel = new Label();
                buttonTextLabel.SetBinding(Label.TextProperty, "PODButtonText");
                buttonTextLabel.TextColor = Color.FromHex("#0D97EC");
                buttonTextLabel.FontSize = 16;
                buttonTextLabel.Style = FindStyle("CustomBoldFontLabel");
                buttonTextLabel.HorizontalOptions = LayoutOptions.Center;
                contentLayout.Children.Add(buttonTextLabel);

                outerLayout.Children.Add(contentLayout);
                serviceCell.View = outerLayout;
                return serviceCell;
            });
        }

        /// <summary>
        /// A key found in the page's resources ends the search even when its value is not a Style:
        /// the as cast then yields null and the application's resources are never consulted.
        /// </summary>
        private Style FindStyle(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var pageValue))
            {
                return pageValue as Style;
            }

            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out var appValue))
            {
                return appValue as Style;
            }

            return null;
        }
    }
}
