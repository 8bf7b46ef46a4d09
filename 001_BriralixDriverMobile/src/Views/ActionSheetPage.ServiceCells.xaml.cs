/*
 * Builds the row templates for the action sheet popup. Both DataTemplates delegate to
 * CreateServiceCell and differ only in the label's AutomationId and whether the outer container's
 * margin is zeroed. Each cell is a white vertical stack holding a horizontal row (check image plus
 * text label) followed by a one-unit grey separator. All values shown come from bindings resolved
 * against each list item's BindingContext.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Briralix.DriverMobile.Common;
using Briralix.DriverMobile.Data;
using Rg.Plugins.Popup.Pages;
using Briralix.DriverMobile.ViewModels;

namespace Briralix.DriverMobile.Views
{
    public partial class ActionSheetPage : CustomPages.CustomPopupPage
    {
        private DataTemplate CreateDistanceItemTemplate()
        {
            // The lambda runs for every cell the list realizes, so each row gets its own view tree
            // rather than sharing controls.
            return new DataTemplate(() => CreateServiceCell("DistanceValueText", true));
        }

        private DataTemplate CreateEquipmentNameItemTemplate()
        {
            // Passing false leaves the container margin at its default; the label still binds to
            // DistanceValue like distance rows.
            return new DataTemplate(() => CreateServiceCell("EquipmentNameText", false));
        }

        private static ViewCell CreateServiceCell(string textAutomationId, bool hasZeroMargin)
        {
            var checkImage = new Image
            {
                HeightRequest = 25d,
                WidthRequest = 25d,
                AutomationId = "CheckEquipmentImage",
                VerticalOptions = LayoutOptions.Center
            };
            checkImage.SetBinding(Image.SourceProperty, "RememberMeImageSource");

            var valueLabel = new Label
            {
                LineBreakMode = LineBreakMode.TailTruncation,
                Margin = new Thickness(10d, 7d, 0d, 0d),
                TextColor = Color.FromRgb(75, 75, 75),
                FontSize = 16d,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                AutomationId = textAutomationId
            };
            // Text and bold or normal weight both come from the item, so FontWeight must hold a
            // FontAttributes-compatible value.
            valueLabel.SetBinding(Label.TextProperty, "DistanceValue");
            valueLabel.SetBinding(Label.FontAttributesProperty, "FontWeight");

            var contentItem = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Margin = new Thickness(20d, 10d, 10d, 10d),
                BackgroundColor = Color.White,
                VerticalOptions = LayoutOptions.FillAndExpand,
                AutomationId = "EquipmentContentItem"
            };
            contentItem.Children.Add(checkImage);
            contentItem.Children.Add(valueLabel);

            var separator = new BoxView
            {
                HeightRequest = 1d,
                BackgroundColor = Color.FromRgb(236, 236, 236),
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            var container = new StackLayout
            {
                BackgroundColor = Color.White
            };
            // Only the outer container's margin changes; the inner row keeps its fixed 20/10/10/10
            // margin either way.
            if (hasZeroMargin)
            {
                container.Margin = new Thickness(0d, 0d);
            }
            // Adding the row before the separator draws the line beneath each row's content.
            container.Children.Add(contentItem);
            container.Children.Add(separator);

            // StyleId and AutomationId give UI tests stable handles to locate each cell.
            return new ViewCell
            {
                StyleId = "ServiceCell",
                AutomationId = "EquipmentViewCell",
                View = container
            };
        }
    }
}
