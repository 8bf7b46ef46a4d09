/*
 * Builds the list row template for the page: each row is a bordered frame around a horizontal
 * layout holding a bound title label and a checkbox-style image button. Tapping a row runs the
 * command from addDispatch's binding context and passes the row's item as the parameter.
 */
using Xamarin.Forms;
using Briralix.DriverMobile.CustomElements;
using Briralix.DriverMobile.Views.CustomPages;

namespace Briralix.DriverMobile.Views
{
    public partial class AddDispatchPage : CustomContentPage
    {
        private DataTemplate CreateListItemTemplate()
        {
            // The factory lambda runs once for each row it creates, so every row gets its own
            // recognizer and views.
            return new DataTemplate(() =>
            {
                var tapGesture = new TapGestureRecognizer();
                // The command is taken from addDispatch's BindingContext, because the row's own
                // context is the list item.
                tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.ListViewCommand", source: addDispatch));
                // The "." path passes the whole item as the parameter.
                tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));

                var titleLabel = new Label
                {
                    TextColor = Color.FromHex("#4B4B4B"),
                    FontSize = 16,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    AutomationId = "TrackingNameText"
                };
                titleLabel.SetBinding(Label.TextProperty, "Title");
                titleLabel.SetBinding(Label.FontAttributesProperty, "FontWeight");

                var checkboxButton = new BorderlessButton
                {
                    InputTransparent = true,
                    HeightRequest = 24,
                    WidthRequest = 24,
                    AutomationId = "CheckboxImage"
                };
                checkboxButton.SetBinding(Button.ImageProperty, "RememberMeImageSource");

                var contentLayout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    AutomationId = "LanguageContentItem"
                };
                contentLayout.GestureRecognizers.Add(tapGesture);
                contentLayout.Children.Add(titleLabel);
                contentLayout.Children.Add(checkboxButton);

                return new Frame
                {
                    BorderColor = Color.FromHex("#E3E3E3"),
                    CornerRadius = 0,
                    Opacity = 1,
                    HasShadow = false,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Content = contentLayout
                };
            });
        }
    }
}
