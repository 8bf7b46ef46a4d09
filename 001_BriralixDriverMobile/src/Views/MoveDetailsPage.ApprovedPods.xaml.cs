/*
 * Builds in code the view for one approved pod row on the move details page: a white horizontal
 * strip with the bound document text on the left and a green badge showing
 * AppResources.aPPROVED8896 on the right, then a one-pixel separator line. The text and the
 * separator's visibility come from bindings, so the row takes its values from whatever binding
 * context it is given. Colors and styles are looked up by key, first in the page's resources and
 * then in the application's.
 */
using Briralix.DriverMobile.Views.CustomPages;
using Xamarin.Forms;

namespace Briralix.DriverMobile.Views
{
    public partial class MoveDetailsPage : CustomContentPage
    {
        /// <summary>
        /// Each call builds a fresh tree of controls and returns its outer StackLayout as object.
        /// </summary>
        private object LoadPodItemTemplate()
        {
            StackLayout PodItemLayout = new StackLayout
            {
                Margin = new Thickness(10, 0, 0, 0)
            };

            StackLayout BackgroundLayout = new StackLayout
            {
                Margin = new Thickness(0, 5),
                BackgroundColor = (Color)FindPodTemplateResource("color_white"),
                Orientation = StackOrientation.Horizontal
            };

            Label PodDisplayTextLabel = new Label
            {
                AutomationId = "MoveDetailsPodDisplayLabel",
                FontSize = 14,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Style = (Style)FindPodTemplateResource("CustomRegularFontLabel"),
                TextColor = Color.FromRgba(0.2, 0.2, 0.2, 1.0),
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            // The path is resolved against the row's BindingContext at runtime, and a missing
            // property leaves the label empty instead of throwing.
            PodDisplayTextLabel.SetBinding(Label.TextProperty, "DocumentDisplayText");
            BackgroundLayout.Children.Add(PodDisplayTextLabel);

            Frame ApprovedFrame = new Frame
            {
                Padding = new Thickness(5),
                BackgroundColor = (Color)FindPodTemplateResource("TextGreen"),
                CornerRadius = 5,
                HasShadow = false,
                HorizontalOptions = LayoutOptions.End,
                MinimumWidthRequest = 80,
                VerticalOptions = LayoutOptions.Center
            };

            // WidthRequest 80 matches the frame's MinimumWidthRequest, so the badge keeps a steady
            // size next to the expanding text label.
            Label PodApprovedLabel = new Label
            {
                AutomationId = "MoveDetailsPodApprovedLabel",
                HorizontalTextAlignment = TextAlignment.Center,
                Style = (Style)FindPodTemplateResource("PodApproved"),
                Text = AppResources.aPPROVED8896,
                VerticalTextAlignment = TextAlignment.Center,
                WidthRequest = 80
            };
            ApprovedFrame.Content = PodApprovedLabel;
            BackgroundLayout.Children.Add(ApprovedFrame);
            PodItemLayout.Children.Add(BackgroundLayout);

            BoxView MoveDetailsApprovedLine = new BoxView
            {
                AutomationId = "MoveDetailsPodApprovedSeperator",
                HeightRequest = 1,
                Color = Color.FromRgba(0.8666666746139526, 0.8666666746139526, 0.8666666746139526, 1.0)
            };
            // The separator is shown or hidden per item through ShowSeperatorLine.
            MoveDetailsApprovedLine.SetBinding(VisualElement.IsVisibleProperty, "ShowSeperatorLine");
            PodItemLayout.Children.Add(MoveDetailsApprovedLine);

            return PodItemLayout;
        }

        private object FindPodTemplateResource(string key)
        {
            // Page resources override application resources that use the same key, and the null
            // check covers a page with no dictionary of its own.
            if (Resources != null && Resources.TryGetValue(key, out object value))
                return value;
            // The indexer throws if the key is in neither dictionary, and the casts at the call
            // sites throw if the stored value has another type.
            return Application.Current.Resources[key];
        }
    }
}
