/*
 * Builds, entirely in code, one list cell that shows a move as a card with a header row and a
 * details row. The cell's view tree is built from nested layouts. Every text, visibility and
 * command on it is a binding path resolved against whatever object becomes the cell's
 * BindingContext, so the method itself holds no row data. The inner elements are created first and
 * joined to their parents along the way, then the outer wrappers are nested from the inside out at
 * the end. SvgSource turns embedded resource paths into image sources. FindStaticResource resolves
 * colours and styles from the page first and then from the application.
 */
using FFImageLoading.Svg.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Briralix.DriverMobile.CustomElements;

namespace Briralix.DriverMobile.Views
{
    public partial class AssignedLoadsPage : CustomPages.NavigableContentPage
    {

        /// <summary>
        /// Each call builds a new, independent tree, so every row that asks for a cell gets its own
        /// controls and bindings. None of the bindings name a source except the two command
        /// parameters. They all resolve against the BindingContext that the cell passes down to its
        /// children.
        /// </summary>
        private object LoadAssignedMoveTemplate()
        {
            // The cell is created first because the tap and button command parameters further down
            // bind to this exact instance's BindingContext.
            var cell = new ViewCell
            {
                StyleId = "assignedMoves",
                AutomationId = "CompletedMovesViewCell"
            };

            var outerLayout = new StackLayout
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                BackgroundColor = Color.White,
                VerticalOptions = LayoutOptions.StartAndExpand
            };

            var cardLayout = new StackLayout
            {
                Margin = new Thickness(7, 15, 7, 15),
                Padding = new Thickness(0),
                Orientation = StackOrientation.Vertical
            };

            // The negative top margin pulls the frame up by 5 units inside cardLayout's 15-unit
            // top margin, which leaves an effective gap of 10 above the card.
            var frameHolder = new StackLayout
            {
                Margin = new Thickness(0, -5, 0, 0),
                Padding = new Thickness(0)
            };

            var dashboardFrame = new DashboardFrame
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                AutomationId = "AssignedMovesListItem",
                BackgroundColor = Color.FromHex("#66BB6A"),
                CornerRadius = 0f
            };

            // This layout fills the frame and carries the tap gesture, so a tap anywhere on the
            // card body reaches the command, not just a tap on the chevron.
            var contentLayout = new StackLayout
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                BackgroundColor = Color.FromHex("#FFFFFF"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            // The command path resolves on the row's own bound object, and the parameter is that
            // same object. The handler therefore receives the tapped item directly.
            var tapGesture = new TapGestureRecognizer();
            tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, "GoToMoveDetails");
            tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("BindingContext", source: cell));
            contentLayout.GestureRecognizers.Add(tapGesture);

            // Row 0 sizes itself to the header's content and row 1 takes the remaining height.
            // There is a single star column, so every child spans the full card width.
            var mainGrid = new Grid();
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var backgroundBox = new BoxView
            {
                Margin = new Thickness(0),
                AutomationId = "LoadSearchResultsBestMatchCellBackgroundImage",
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.FromHex("#F5F5F5"),
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            // No row is set, so the box falls into row 0 by default and shades only the header
            // area, not the details row.
            mainGrid.Children.Add(backgroundBox);

            // End/End places this 24×24 frame in the bottom-right corner of row 0. The -15
            // translations then shift it left and up so it sits inset from the edges. It is added
            // before headerLayout, so the header content is drawn on top of it where they overlap.
            var chevronFrame = new Frame
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                BackgroundColor = Color.FromHex("#F5F5F5"),
                BorderColor = Color.FromHex("#BDBDBD"),
                CornerRadius = 5f,
                HasShadow = false,
                HeightRequest = 24,
                HorizontalOptions = LayoutOptions.End,
                TranslationX = -15,
                TranslationY = -15,
                VerticalOptions = LayoutOptions.End,
                WidthRequest = 24,
                Content = new SvgCachedImage
                {
                    AutomationId = "imgViewCompletedLoadDetails",
                    HeightRequest = 13,
                    HorizontalOptions = LayoutOptions.Center,
                    Source = SvgSource("resource://Briralix.DriverMobile.Resources.blue_right_chevron.svg"),
                    VerticalOptions = LayoutOptions.Center,
                    WidthRequest = 13
                }
            };
            // Grid children added later are layered above earlier ones. The order background,
            // chevron, header therefore sets the stacking of row 0.
            mainGrid.Children.Add(chevronFrame);

            var headerLayout = new StackLayout
            {
                Margin = new Thickness(10),
                Orientation = StackOrientation.Vertical
            };

            var orderLayout = new StackLayout
            {
                Margin = new Thickness(10, 10, 0, 0),
                Orientation = StackOrientation.Horizontal
            };

            // The -1 left margin nudges the order text one unit left of the layout's 10-unit
            // inset.
            var orderLabel = new Label
            {
                Margin = new Thickness(-1, 0, 0, 0),
                AutomationId = "ScheduledLoadOrderText",
                FontAttributes = FontAttributes.Bold,
                FontSize = 16,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Color.FromHex("#4B4B4B")
            };
            // The text comes from OrderNumberText on the bound item. Binding paths are
            // case-sensitive, so this one and the lowercase paths below must match the property
            // names exactly.
            orderLabel.SetBinding(Label.TextProperty, "OrderNumberText");
            orderLayout.Children.Add(orderLabel);

            var displayNumberLabel = new Label
            {
                AutomationId = "StartMoveDisplayNumber",
                FontAttributes = FontAttributes.Bold,
                FontSize = 16,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Color.FromHex("#4B4B4B")
            };
            displayNumberLabel.SetBinding(Label.TextProperty, "displayNumber");
            orderLayout.Children.Add(displayNumberLabel);
            headerLayout.Children.Add(orderLayout);

            var trailerLayout = new StackLayout
            {
                Margin = new Thickness(10, 4, 0, 0),
                Orientation = StackOrientation.Horizontal
            };
            // The whole trailer line is shown or hidden by the bound IsTrailerNumber value, so its
            // two labels never appear separately.
            trailerLayout.SetBinding(VisualElement.IsVisibleProperty, "IsTrailerNumber");

            var trailerTextLabel = new Label
            {
                FontAttributes = FontAttributes.Bold,
                FontSize = 14,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Color.FromHex("#333333")
            };
            trailerTextLabel.SetBinding(Label.TextProperty, "TrailerText");
            trailerLayout.Children.Add(trailerTextLabel);

            var trailerNumberLabel = new Label
            {
                FontAttributes = FontAttributes.Bold,
                FontSize = 14,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Color.FromHex("#333333")
            };
            trailerNumberLabel.SetBinding(Label.TextProperty, "trailerNumber");
            trailerLayout.Children.Add(trailerNumberLabel);
            headerLayout.Children.Add(trailerLayout);

            var routeGrid = new Grid();
            routeGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            // A 1:9 star ratio gives the indicator column a tenth of the width. On a 300-unit-wide
            // grid, for example, the columns are 30 and 270.
            routeGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            routeGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(9, GridUnitType.Star) });

            var indicatorLayout = new StackLayout
            {
                Margin = new Thickness(0, 10, 0, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            // The pickup icon, the connecting line and the drop icon stack vertically in column 0
            // and line up beside the pickup and delivery labels.
            indicatorLayout.Children.Add(new SvgCachedImage
            {
                HeightRequest = 18,
                HorizontalOptions = LayoutOptions.Center,
                Source = SvgSource("resource://Briralix.DriverMobile.Resources.pickup_indicator.svg"),
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 18
            });
            // This 2-unit-wide line uses -5 top and bottom margins to tuck under both icons so no
            // gap shows. FillAndExpand stretches it as the column grows taller.
            indicatorLayout.Children.Add(new BoxView
            {
                Margin = new Thickness(0, -5, 0, -5),
                BackgroundColor = Color.FromHex("#BDBDBD"),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.FillAndExpand,
                WidthRequest = 2
            });
            indicatorLayout.Children.Add(new SvgCachedImage
            {
                HeightRequest = 18,
                HorizontalOptions = LayoutOptions.Center,
                Source = SvgSource("resource://Briralix.DriverMobile.Resources.drop_indicator.svg"),
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 18
            });
            routeGrid.Children.Add(indicatorLayout);

            var locationLayout = new StackLayout
            {
                Margin = new Thickness(0, 10, 0, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Fill
            };
            // Grid.SetColumn is an attached property, so setting it before the layout is added
            // still places the layout in column 1 once it is added.
            Grid.SetColumn(locationLayout, 1);

            var pickupLabel = new Label
            {
                AutomationId = "ScheduledLoadPickupLocation",
                FontAttributes = FontAttributes.Bold,
                FontSize = 20,
                TextColor = Color.FromHex("#333333")
            };
            pickupLabel.SetBinding(Label.TextProperty, "PickupLocationText");
            locationLayout.Children.Add(pickupLabel);

            // EndAndExpand pushes the delivery text toward the bottom of the location layout,
            // opposite the drop icon.
            var deliveryLabel = new Label
            {
                Margin = new Thickness(0, 5, 0, 0),
                AutomationId = "ScheduledLoadDeliveryLocation",
                FontAttributes = FontAttributes.Bold,
                FontSize = 20,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                TextColor = Color.FromHex("#333333"),
                VerticalOptions = LayoutOptions.EndAndExpand
            };
            deliveryLabel.SetBinding(Label.TextProperty, "DeliveryLocationText");
            locationLayout.Children.Add(deliveryLabel);
            routeGrid.Children.Add(locationLayout);

            headerLayout.Children.Add(routeGrid);
            // The header is the last child of row 0, so it sits on top of the background box and
            // the chevron frame.
            mainGrid.Children.Add(headerLayout);

            var detailsLayout = new StackLayout
            {
                Margin = new Thickness(10, 0, 10, 10),
                Orientation = StackOrientation.Vertical
            };
            // Only this layout goes to row 1. The star row height lets it use whatever vertical
            // space the header leaves.
            Grid.SetRow(detailsLayout, 1);

            var assignedDriverLayout = new StackLayout
            {
                Margin = new Thickness(10, 5, 0, 0),
                AutomationId = "AssignedDriverDetailsLayout",
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal
            };
            // Visibility depends on the bound AssignedUserVisiblity value, so the icon, caption
            // and driver name show or hide together.
            assignedDriverLayout.SetBinding(VisualElement.IsVisibleProperty, "AssignedUserVisiblity");
            assignedDriverLayout.Children.Add(new SvgCachedImage
            {
                Margin = new Thickness(0, 5, 0, 0),
                AutomationId = "assigneddriverimage",
                HeightRequest = 20,
                HorizontalOptions = LayoutOptions.Start,
                Source = SvgSource("resource://Briralix.DriverMobile.Resources.manage_fleet.svg"),
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 20
            });

            // No text colour is set here, unlike most labels on the card, so this label uses the
            // default Label text colour.
            var assignedToLabel = new Label
            {
                Margin = new Thickness(0, 5, 0, 0),
                FontSize = 14,
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            assignedToLabel.SetBinding(Label.TextProperty, "AssignedToText");
            assignedDriverLayout.Children.Add(assignedToLabel);

            var driverNameLabel = new Label
            {
                Margin = new Thickness(0, 5, 0, 0),
                AutomationId = "AssignedDriverName",
                FontAttributes = FontAttributes.Bold,
                FontSize = 14,
                VerticalOptions = LayoutOptions.Center
            };
            driverNameLabel.SetBinding(Label.TextProperty, "DriverUsername");
            assignedDriverLayout.Children.Add(driverNameLabel);
            detailsLayout.Children.Add(assignedDriverLayout);

            var requirementsLayout = new StackLayout
            {
                Margin = new Thickness(10, 5, 0, 0),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Orientation = StackOrientation.Horizontal
            };
            // The warning icon and text appear only when ValidationRequiredLoads evaluates to true
            // on the bound item.
            requirementsLayout.SetBinding(VisualElement.IsVisibleProperty, "ValidationRequiredLoads");
            // A plain string Source is converted implicitly to a platform image named "warning".
            // It does not go through SvgSource, unlike the other icons on the card.
            requirementsLayout.Children.Add(new Image
            {
                Margin = new Thickness(0),
                AutomationId = "LoadRequirementsWarningImage",
                HeightRequest = 15,
                Source = "warning",
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 15
            });

            var requirementsLabel = new Label
            {
                Margin = new Thickness(0),
                AutomationId = "LoadRequirementsWarningText",
                FontAttributes = FontAttributes.Bold,
                FontSize = 14,
                TextColor = Color.FromHex("#D0021B"),
                VerticalOptions = LayoutOptions.Center
            };
            requirementsLabel.SetBinding(Label.TextProperty, "ConfirmLoadReqTexts");
            requirementsLayout.Children.Add(requirementsLabel);
            detailsLayout.Children.Add(requirementsLayout);

            var loyaltyLayout = new StackLayout
            {
                Margin = new Thickness(10, 5, 0, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal
            };
            // The loyalty star and rewards text are shown only when IsLoyaltyRedemption is true on
            // the bound item.
            loyaltyLayout.SetBinding(VisualElement.IsVisibleProperty, "IsLoyaltyRedemption");
            loyaltyLayout.Children.Add(new SvgCachedImage
            {
                AutomationId = "LoyaltyCreditsImage",
                HeightRequest = 25,
                HorizontalOptions = LayoutOptions.Center,
                Source = SvgSource("resource://Briralix.DriverMobile.Resources.loyalty_star.svg"),
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 25
            });

            var rewardsLabel = new Label
            {
                Margin = new Thickness(0),
                AutomationId = "LoadRequirementsWarningText",
                FontSize = 14,
                TextColor = Color.FromHex("#333333"),
                VerticalOptions = LayoutOptions.Center
            };
            rewardsLabel.SetBinding(Label.TextProperty, "RewardsText");
            loyaltyLayout.Children.Add(rewardsLabel);
            detailsLayout.Children.Add(loyaltyLayout);

            // The cast requires the "FrameBackground" resource to be a Color. Any other type
            // throws InvalidCastException while the cell is being built.
            var departedFrame = new Frame
            {
                Margin = new Thickness(10, 5, 0, 0),
                Padding = new Thickness(0),
                BackgroundColor = (Color)FindStaticResource("FrameBackground"),
                HasShadow = false,
                HeightRequest = 40,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            // The departed status frame, with its label and green tick, is visible only while
            // DepartedDateVisible is true.
            departedFrame.SetBinding(VisualElement.IsVisibleProperty, "DepartedDateVisible");

            // StartAndExpand on the label and End on the tick push the two to opposite sides of
            // this horizontal row.
            var departedLayout = new StackLayout
            {
                Padding = new Thickness(5),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            var departedLabel = new Label
            {
                Margin = new Thickness(5),
                AutomationId = "DeliveredCheckcallsTimeStampTextValue",
                FontSize = 14,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                TextColor = Color.FromHex("#333333"),
                VerticalOptions = LayoutOptions.Center
            };
            departedLabel.SetBinding(Label.TextProperty, "DepartedDetinationDetails");
            departedLayout.Children.Add(departedLabel);
            departedLayout.Children.Add(new SvgCachedImage
            {
                Margin = new Thickness(0, 0, 10, 0),
                HeightRequest = 18,
                HorizontalOptions = LayoutOptions.End,
                Source = SvgSource("resource://Briralix.DriverMobile.Resources.green_tick_mark.svg"),
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 18
            });
            departedFrame.Content = departedLayout;
            detailsLayout.Children.Add(departedFrame);

            // Background, text colour and style all come from resources, so a missing or wrongly
            // typed key fails the whole cell creation, not just this button.
            var addPaperworkButton = new Button
            {
                Margin = new Thickness(10),
                AutomationId = "AddPaperworkButton",
                BackgroundColor = (Color)FindStaticResource("TextBlue"),
                FontSize = 18,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                MinimumHeightRequest = 35,
                Style = (Style)FindStaticResource("CustomBoldFontButton"),
                TextColor = (Color)FindStaticResource("color_white")
            };
            // As with the card tap, the command path resolves on the bound item, and the item
            // itself is passed as the parameter. Visibility and caption also come from that same
            // item.
            addPaperworkButton.SetBinding(Button.CommandProperty, "SubmitPaperWorkClicked");
            addPaperworkButton.SetBinding(Button.CommandParameterProperty, new Binding("BindingContext", source: cell));
            addPaperworkButton.SetBinding(VisualElement.IsVisibleProperty, "IsAddPaperWorkIsVisible");
            addPaperworkButton.SetBinding(Button.TextProperty, "SubmitPaperworkText");
            detailsLayout.Children.Add(addPaperworkButton);

            // detailsLayout already carries row 1 from Grid.SetRow, so adding it here lands it
            // below the header.
            mainGrid.Children.Add(detailsLayout);
            // The remaining steps nest the tree from the inside out: grid into content, content
            // into the frame, then frameHolder, cardLayout and outerLayout, and finally the cell's
            // View.
            contentLayout.Children.Add(mainGrid);
            dashboardFrame.Content = contentLayout;
            frameHolder.Children.Add(dashboardFrame);
            cardLayout.Children.Add(frameHolder);
            outerLayout.Children.Add(cardLayout);
            // The cell's View is set only after the tree is complete.
            cell.View = outerLayout;
            return cell;
        }

        private static ImageSource SvgSource(string path)
        {
            return (ImageSource)new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString(path);
        }

        /// <summary>
        /// Keys are looked up first in the page's own Resources, when that dictionary exists. Only
        /// on a miss does the lookup fall through to the application dictionary.
        /// </summary>
        private object FindStaticResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }

            // The ResourceDictionary indexer throws KeyNotFoundException when the key is absent,
            // so a key missing from both dictionaries fails loudly rather than returning null.
            return Application.Current.Resources[key];
        }
    }
}
