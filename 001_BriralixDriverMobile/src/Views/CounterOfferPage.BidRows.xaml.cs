/*
 * Builds in code the row template for a list of load bids. Each row is a ViewCell holding a
 * coloured status header, a route card with pickup and delivery stops, lines for the counteroffer,
 * the placed bid and the price, accept and reject buttons, and a buy-now button. Every changing
 * value is bound by property path to the row's BindingContext, except the bid-amount span, which
 * binds through the element named "CounterOffer". FindStaticResource supplies the shared styles
 * and colours. Tapping the row and pressing buy-now both run the same GoToLoadDetails command, and
 * both pass the row's item as the parameter.
 */
using System;
using FFImageLoading.Forms;
using FFImageLoading.Svg.Forms;
using Xamarin.Auth.Presenters;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Briralix.DriverMobile.Common.Models;
using Briralix.DriverMobile.CustomElements;
using Briralix.DriverMobile.Services;
using Briralix.DriverMobile.Views.CustomPages;

namespace Briralix.DriverMobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CounterOfferPage : CustomContentPage
    {
        /// <summary>
        /// Looks a key up first in the page's own Resources and then in the application's, so a
        /// page-level entry overrides an application-level one with the same key. It returns null
        /// when neither dictionary has the key. Callers cast the result directly, so a missing
        /// "TextNormal" makes the (Color) unboxing throw, while a missing style only yields a null
        /// Style.
        /// </summary>
        private object FindStaticResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            // Application.Current is checked because it can be null, for example when the page is
            // created outside a running application.
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            return null;
        }

        /// <summary>
        /// Returns a fresh, unattached cell with nested views and bindings but no data. Nothing
        /// here sets a BindingContext, so every relative path resolves only once the list assigns
        /// an item to the cell. The build order runs outside-in: header, route card, bid lines,
        /// buttons, then the parts are assembled at the end.
        /// </summary>
        private ViewCell CreateLoadSearchResultsItem()
        {
            // These three colours are shared by several labels and buttons below, so changing one
            // value restyles all of them together.
            var textDark = Color.FromHex("#333333");
            var counterOfferOrange = Color.FromHex("#FF6D00");
            var buttonBlue = Color.FromHex("#0091EA");

            // The AutomationId values on this cell and its children are the names UI automation
            // uses to find each element.
            var cell = new ViewCell { AutomationId = "SearchResultsViewCell" };

            var cellLayout = new StackLayout
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                BackgroundColor = Color.Transparent,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            // The gesture sits on the outermost layout, so a tap anywhere on the row that a child
            // control does not handle goes to the item's command.
            var tap = new TapGestureRecognizer();
            tap.SetBinding(TapGestureRecognizer.CommandProperty, "GoToLoadDetails");
            // The parameter is bound to the cell's own BindingContext, so the command gets the row
            // item itself rather than a copied value.
            tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("BindingContext", source: cell));
            cellLayout.GestureRecognizers.Add(tap);

            var itemLayout = new StackLayout
            {
                Margin = new Thickness(15, 10, 15, 10),
                Padding = new Thickness(0)
            };

            // Bid status header
            var statusGrid = new Grid();
            // One star row and one star column place both the frame and the status layout in the
            // same cell, so the icon and text sit on top of the coloured frame.
            statusGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            statusGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var statusFrame = new BidsFrame
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                HasShadow = true,
                HeightRequest = 30,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Fill
            };
            Grid.SetRow(statusFrame, 0);
            Grid.SetColumn(statusFrame, 0);
            // The header colour follows the item's BidStatusColor, so each status can tint its row
            // differently without rebuilding the cell.
            statusFrame.SetBinding(VisualElement.BackgroundColorProperty, "BidStatusColor");
            // CornerRadius runs top-left, top-right, bottom-left, bottom-right, so only the top
            // corners are rounded. This lets the header read as a tab whose flat bottom meets the
            // card below.
            statusFrame.SetValue(BidsFrame.CornerRadiusProperty, new CornerRadius(10, 10, 0, 0));
            statusGrid.Children.Add(statusFrame);

            var statusLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal
            };
            Grid.SetRow(statusLayout, 0);
            Grid.SetColumn(statusLayout, 0);

            var dollarIcon = new SvgCachedImage
            {
                Margin = new Thickness(10, 0, 0, 0),
                AutomationId = "DollarIcon",
                HeightRequest = 15,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 15
            };
            // The icon source is bound, so each item can supply its own indicator image.
            dollarIcon.SetBinding(CachedImage.SourceProperty, "BidIndicator");
            statusLayout.Children.Add(dollarIcon);

            var statusLabel = new Label
            {
                Margin = new Thickness(5, 0, 0, 0),
                AutomationId = "CounterOfferTitleText",
                FontAttributes = FontAttributes.Bold,
                FontSize = 12,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.Center
            };
            // Both the text and its colour come from the item, so the status label stays readable
            // against whatever BidStatusColor sets behind it.
            statusLabel.SetBinding(Label.TextProperty, "BidStatusValue");
            statusLabel.SetBinding(Label.TextColorProperty, "BidStatusTextColor");
            statusLayout.Children.Add(statusLabel);

            // Added after the frame, so within the shared grid cell the layout is drawn above it.
            statusGrid.Children.Add(statusLayout);
            // The card added next has a top margin of -5, so it is pulled up by 5 units under the
            // bottom edge of this header.
            itemLayout.Children.Add(statusGrid);

            // Load card
            var card = new DashboardFrame
            {
                Margin = new Thickness(0, -5, 0, 0),
                Padding = new Thickness(0),
                AutomationId = "SearchResultsListItem",
                HasShadow = true
            };

            var cardLayout = new StackLayout
            {
                BackgroundColor = Color.White,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            // A single star cell whose only child is the grey route layout, so the background
            // fills the full card width.
            var routeGrid = new Grid();
            routeGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            routeGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            var routeLayout = new StackLayout
            {
                BackgroundColor = Color.FromHex("#F5F5F5"),
                Padding = new Thickness(0, 10, 0, 10),
                Orientation = StackOrientation.Vertical
            };

            var orderLayout = new StackLayout
            {
                Margin = new Thickness(0),
                Padding = new Thickness(10, 0, 10, 0),
                Orientation = StackOrientation.Horizontal
            };

            var orderLabel = new Label
            {
                Margin = new Thickness(-1, 0, 0, 0),
                AutomationId = "CounterOfferHeaderOrderText",
                FontAttributes = FontAttributes.Bold,
                FontSize = 14,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = textDark
            };
            // The order caption and the display number are two separate bound labels laid out side
            // by side in one horizontal row.
            orderLabel.SetBinding(Label.TextProperty, "OrderNumberText");
            orderLayout.Children.Add(orderLabel);

            var displayNumberLabel = new Label
            {
                AutomationId = "CounterOfferDisplayNumber",
                FontAttributes = FontAttributes.Bold,
                FontSize = 14,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = textDark
            };
            displayNumberLabel.SetBinding(Label.TextProperty, "DisplayNumber");
            orderLayout.Children.Add(displayNumberLabel);

            routeLayout.Children.Add(orderLayout);

            // Star widths of 1 and 9 give the indicator column a tenth of the width. A 300-unit
            // row, for example, splits into 30 for the icons and 270 for the stop text.
            var stopsGrid = new Grid();
            stopsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            stopsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            stopsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(9, GridUnitType.Star) });

            var indicatorLayout = new StackLayout
            {
                Margin = new Thickness(0, 7, 0, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(indicatorLayout, 0);
            Grid.SetColumn(indicatorLayout, 0);

            indicatorLayout.Children.Add(new SvgCachedImage
            {
                HeightRequest = 18,
                HorizontalOptions = LayoutOptions.Center,
                Source = (ImageSource)new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("resource://Briralix.DriverMobile.Resources.pickup_indicator.svg"),
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 18
            });
            // The vertical connector between the two icons. Its -7 top and bottom margins make it
            // overlap both icons, so the line looks continuous, and FillAndExpand stretches it
            // over whatever height the stop text takes.
            indicatorLayout.Children.Add(new BoxView
            {
                Margin = new Thickness(0, -7, 0, -7),
                BackgroundColor = Color.FromHex("#BDBDBD"),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.FillAndExpand,
                WidthRequest = 2
            });
            // Drop icon, loaded the same way as the pickup icon, closing the indicator column
            // below the connector.
            indicatorLayout.Children.Add(new SvgCachedImage
            {
                HeightRequest = 18,
                HorizontalOptions = LayoutOptions.Center,
                Source = (ImageSource)new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("resource://Briralix.DriverMobile.Resources.drop_indicator.svg"),
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 18
            });
            stopsGrid.Children.Add(indicatorLayout);

            var stopsLayout = new StackLayout
            {
                Margin = new Thickness(0, 7, 0, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            // Row 0, column 1: the wide column beside the indicators.
            Grid.SetRow(stopsLayout, 0);
            Grid.SetColumn(stopsLayout, 1);

            var pickupLocationLabel = new Label
            {
                AutomationId = "LoadSearchResultsBestMatchPickupLocation",
                FontAttributes = FontAttributes.Bold,
                FontSize = 18,
                TextColor = textDark
            };
            pickupLocationLabel.SetBinding(Label.TextProperty, "PickupLocationText");
            stopsLayout.Children.Add(pickupLocationLabel);

            // Spacing 0 keeps the time text and the arrow icon flush, with no gap added between
            // them.
            var pickupTimeLayout = new StackLayout
            {
                Margin = new Thickness(0, 5, 0, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal,
                Spacing = 0,
                VerticalOptions = LayoutOptions.Center
            };

            var pickupTimeLabel = new Label
            {
                AutomationId = "LoadPickUpValue",
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center
            };
            // The pickup time is one label made of two spans, so the window and the appointment
            // text flow as one line of text but can carry different colours.
            var pickupTimeText = new FormattedString();
            var timeWindowSpan = new Span { FontAttributes = FontAttributes.Bold, FontSize = 12 };
            timeWindowSpan.SetBinding(Span.TextProperty, "PickUpTimeWindow");
            // Unlike the red appointment span, this colour comes from the "TextNormal" resource.
            // That key must exist in the page or application resources when the cell is built, or
            // the cast fails.
            timeWindowSpan.TextColor = (Color)FindStaticResource("TextNormal");
            pickupTimeText.Spans.Add(timeWindowSpan);
            var appointmentSpan = new Span { FontAttributes = FontAttributes.Bold, FontSize = 12 };
            appointmentSpan.SetBinding(Span.TextProperty, "AppointmentPickupText");
            appointmentSpan.TextColor = Color.FromHex("#CC0000");
            pickupTimeText.Spans.Add(appointmentSpan);
            pickupTimeLabel.FormattedText = pickupTimeText;
            pickupTimeLayout.Children.Add(pickupTimeLabel);

            // A dropdown arrow turned 270 degrees and kept at the end of the line as a visual cue
            // next to the pickup time. It has no gesture of its own, so a tap on it reaches the
            // row's command.
            pickupTimeLayout.Children.Add(new SvgCachedImage
            {
                AutomationId = "imgViewBidDetails",
                Margin = new Thickness(0, 0, 10, 0),
                HeightRequest = 30,
                HorizontalOptions = LayoutOptions.End,
                Aspect = Aspect.AspectFit,
                Rotation = 270,
                Source = (ImageSource)new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("resource://Briralix.DriverMobile.Resources.dropdown.svg"),
                WidthRequest = 30
            });
            stopsLayout.Children.Add(pickupTimeLayout);

            // EndAndExpand takes the leftover vertical space and pushes the delivery label toward
            // the bottom of the stops column, near the drop icon.
            var deliveryLocationLabel = new Label
            {
                Margin = new Thickness(0, 3, 0, 0),
                AutomationId = "CounterOfferDeliveryLocation",
                FontAttributes = FontAttributes.Bold,
                FontSize = 18,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                TextColor = textDark,
                VerticalOptions = LayoutOptions.EndAndExpand
            };
            deliveryLocationLabel.SetBinding(Label.TextProperty, "DeliveryLocationText");
            stopsLayout.Children.Add(deliveryLocationLabel);

            stopsGrid.Children.Add(stopsLayout);
            routeLayout.Children.Add(stopsGrid);
            routeGrid.Children.Add(routeLayout);
            cardLayout.Children.Add(routeGrid);

            // Bid details and actions
            var actionsLayout = new StackLayout
            {
                Margin = new Thickness(0, 0, 0, 10),
                Orientation = StackOrientation.Vertical
            };

            var bidLayout = new StackLayout
            {
                Padding = new Thickness(0, 0, 0, 10),
                AutomationId = "BidButton",
                BackgroundColor = Color.White,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Vertical,
                Spacing = 0
            };
            Grid.SetRow(bidLayout, 0);

            // The counteroffer line is shown only while the item's HasCounterOffer is true. When
            // it is hidden, the placed-bid line moves up into its place.
            var counterOfferLayout = new StackLayout
            {
                Margin = new Thickness(10, 6, 0, 0),
                Padding = new Thickness(0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal
            };
            counterOfferLayout.SetBinding(VisualElement.IsVisibleProperty, "HasCounterOffer");
            counterOfferLayout.Children.Add(new Label
            {
                AutomationId = "CounterOfferText",
                FontAttributes = FontAttributes.Bold,
                FontSize = 16,
                Text = "Counteroffer: ",
                TextColor = counterOfferOrange
            });
            // The caption text is fixed in code. Only the amount beside it comes from the item's
            // CounterOfferAmount.
            var counterOfferValueLabel = new Label
            {
                AutomationId = "CounterOfferValue",
                FontAttributes = FontAttributes.Bold,
                FontSize = 16,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                TextColor = counterOfferOrange
            };
            counterOfferValueLabel.SetBinding(Label.TextProperty, "CounterOfferAmount");
            counterOfferLayout.Children.Add(counterOfferValueLabel);
            bidLayout.Children.Add(counterOfferLayout);

            var placedBidLayout = new StackLayout
            {
                Margin = new Thickness(10, 6, 0, 0),
                Padding = new Thickness(0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal
            };
            var placedBidTextLabel = new Label
            {
                AutomationId = "CounterOfferPlaceBidText",
                FontAttributes = FontAttributes.Bold,
                FontSize = 14,
                TextColor = textDark
            };
            var placedBidText = new FormattedString();
            var bidAmountSpan = new Span();
            // The caption for the placed bid does not come from the row item. It binds to
            // BidAmount on the BindingContext of the page element named "CounterOffer", found in
            // the page's name scope at the moment the cell is built. As a result, every row shows
            // the same page-level caption, followed by the literal ": " span.
            bidAmountSpan.SetBinding(Span.TextProperty, new Binding("BindingContext.BidAmount", source: this.FindByName<object>("CounterOffer")));
            placedBidText.Spans.Add(bidAmountSpan);
            placedBidText.Spans.Add(new Span { Text = ": " });
            placedBidTextLabel.FormattedText = placedBidText;
            placedBidLayout.Children.Add(placedBidTextLabel);
            var placedBidLabel = new Label
            {
                AutomationId = "CounterOfferPlaceBid",
                FontAttributes = FontAttributes.Bold,
                FontSize = 14,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                TextColor = textDark
            };
            // The value next to that caption is per-row, from the item's BidPlaced.
            placedBidLabel.SetBinding(Label.TextProperty, "BidPlaced");
            placedBidLayout.Children.Add(placedBidLabel);
            bidLayout.Children.Add(placedBidLayout);

            var priceLayout = new StackLayout
            {
                Margin = new Thickness(10, 6, 0, 0),
                Padding = new Thickness(0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal
            };
            // The price line has its own visibility flag, independent of the counteroffer line.
            priceLayout.SetBinding(VisualElement.IsVisibleProperty, "IsPriceLayoutVisible");
            priceLayout.Children.Add(new Label
            {
                AutomationId = "CounterOfferPriceText",
                FontAttributes = FontAttributes.Bold,
                FontSize = 14,
                Text = "Price: ",
                TextColor = textDark
            });
            var priceLabel = new Label
            {
                AutomationId = "CounterOfferPrice",
                FontAttributes = FontAttributes.Bold,
                FontSize = 14,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                TextColor = textDark
            };
            priceLabel.SetBinding(Label.TextProperty, "BuyPrice");
            priceLayout.Children.Add(priceLabel);
            bidLayout.Children.Add(priceLayout);

            actionsLayout.Children.Add(bidLayout);

            // Two equal star columns split the width evenly, with reject on the left and accept on
            // the right. The whole pair is shown or hidden together through
            // ISAcceptRejectButtonVisible.
            var acceptRejectGrid = new Grid
            {
                Margin = new Thickness(5, 0, 5, 0),
                Padding = new Thickness(5, 0, 5, 5),
                BackgroundColor = Color.White,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(acceptRejectGrid, 1);
            acceptRejectGrid.SetBinding(VisualElement.IsVisibleProperty, "ISAcceptRejectButtonVisible");
            acceptRejectGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            acceptRejectGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            acceptRejectGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            // The style comes from the "CustomBoldFontButton" resource, and a missing key leaves
            // it null. The background and text colours set here are local values, which take
            // precedence over any setters the style has for the same properties.
            var rejectButton = new Button
            {
                Margin = new Thickness(0, 0, 5, 0),
                Padding = new Thickness(0),
                AutomationId = "CancelButtonStack",
                BackgroundColor = Color.FromHex("#424242"),
                FontSize = 14,
                HeightRequest = 40,
                Style = (Style)FindStaticResource("CustomBoldFontButton"),
                TextColor = Color.White,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetRow(rejectButton, 0);
            Grid.SetColumn(rejectButton, 0);
            // Both the command and the label text are bound to the item, so each row can wire up
            // and caption its own reject action.
            rejectButton.SetBinding(Button.CommandProperty, "CounterOfferRejectCommand");
            rejectButton.SetBinding(Button.TextProperty, "RejectText");
            acceptRejectGrid.Children.Add(rejectButton);

            // Built the same way as the reject button, but with the shared blue and bound to the
            // item's accept command and text.
            var acceptButton = new Button
            {
                Margin = new Thickness(5, 0, 0, 0),
                Padding = new Thickness(0),
                AutomationId = "ClosestBuyButton",
                BackgroundColor = buttonBlue,
                FontSize = 14,
                HeightRequest = 40,
                Style = (Style)FindStaticResource("CustomBoldFontButton"),
                TextColor = Color.White,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetRow(acceptButton, 0);
            Grid.SetColumn(acceptButton, 1);
            acceptButton.SetBinding(Button.CommandProperty, "CounterOfferAcceptCommand");
            acceptButton.SetBinding(Button.TextProperty, "AcceptText");
            acceptRejectGrid.Children.Add(acceptButton);

            actionsLayout.Children.Add(acceptRejectGrid);

            // Runs the same GoToLoadDetails command as the row tap, with the row item as the
            // parameter, so both routes lead to the same action. Because the button handles its
            // own press, a press here does not also fire the row gesture.
            var buyNowButton = new Button
            {
                Margin = new Thickness(10, 0, 10, 10),
                Padding = new Thickness(0),
                AutomationId = "BidBuyNowButton",
                BackgroundColor = buttonBlue,
                HeightRequest = 34,
                Style = (Style)FindStaticResource("CustomBoldFontButton"),
                TextColor = Color.White
            };
            Grid.SetRow(buyNowButton, 2);
            buyNowButton.SetBinding(Button.CommandProperty, "GoToLoadDetails");
            buyNowButton.SetBinding(Button.CommandParameterProperty, new Binding("BindingContext", source: cell));
            // Whether the button appears and what it says are both decided by the item, through
            // BookNowVisible and BuyNowButtonText.
            buyNowButton.SetBinding(VisualElement.IsVisibleProperty, "BookNowVisible");
            buyNowButton.SetBinding(Button.TextProperty, "BuyNowButtonText");
            actionsLayout.Children.Add(buyNowButton);

            // Assembly runs from the inside out: the actions join the card layout, the card wraps
            // it, and then the item and cell layouts wrap those. Setting cell.View last hands the
            // whole tree to the list as one row.
            cardLayout.Children.Add(actionsLayout);
            card.Content = cardLayout;
            itemLayout.Children.Add(card);
            cellLayout.Children.Add(itemLayout);
            cell.View = cellLayout;
            return cell;
        }
    }
}
