/*
 * Builds the visual tree for a single offer card in code and returns it wrapped in a new ViewCell.
 * LoadDataTemplate assembles two parts: an "expired" banner, and a framed card. The card holds a
 * header (a background image overlaid with order number, route and distance details), an equipment
 * and rate row, a requirements warning, and bid and buy actions. Three static helpers build the
 * repeated pieces and set their Grid row and column before LoadDataTemplate adds them to a grid.
 * No data is read here: every text, image, command and visibility is a binding on a property path,
 * resolved later against the cell's BindingContext.
 */
using FFImageLoading.Svg.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Briralix.DriverMobile.CustomElements;

namespace Briralix.DriverMobile.Views
{
    public partial class MyOffersPage : Briralix.DriverMobile.Views.CustomPages.NavigableContentPage
    {
        private sealed partial class OfferCardTemplate
        {
            /// <summary>
            /// Every call constructs new elements, so no cell shares views with another. The
            /// bindings stay unresolved until the ViewCell gets a BindingContext, which
            /// Xamarin.Forms passes down to every child. The cell is returned typed as object.
            /// </summary>
            internal object LoadDataTemplate()
            {
                // Bold red text shown beside the timer icon in the banner. GetBoldFontFamily
                // returns null on platforms other than iOS and Android, which leaves the default
                // font in place.
                var expiredLabel = new Label
                {
                    Text = "EXPIRED",
                    AutomationId = "StarIconLabel",
                    FontSize = 12,
                    Margin = new Thickness(5, 0, 0, 0),
                    VerticalOptions = LayoutOptions.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    TextColor = Color.FromHex("#D50000"),
                    HorizontalTextAlignment = TextAlignment.Center,
                    FontFamily = GetBoldFontFamily()
                };

                // Banner stacked above the offer card. Zero corner radius and zero padding keep it
                // flush with the card below.
                var expiredFrame = new DashboardFrame
                {
                    CornerRadius = 0,
                    Padding = new Thickness(0),
                    BackgroundColor = Color.White,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Content = new StackLayout
                    {
                        HorizontalOptions = LayoutOptions.StartAndExpand,
                        Orientation = StackOrientation.Horizontal,
                        Children =
                        {
                            new SvgCachedImage
                            {
                                Source = (ImageSource)new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("resource://Briralix.DriverMobile.Resources.expired_timer.svg"),
                                HeightRequest = 25,
                                WidthRequest = 25,
                                AutomationId = "Expired Icon",
                                HorizontalOptions = LayoutOptions.Center
                            },
                            expiredLabel
                        }
                    }
                };
                // The banner is shown only while IsOfferExpired is true. When hidden, the stack
                // lays out only offerFrame.
                expiredFrame.SetBinding(VisualElement.IsVisibleProperty, "IsOfferExpired");

                // Stretched to fill the header grid's single cell, behind offerDetails. Both are
                // placed in cell 0,0, and the one added later (offerDetails) draws on top.
                var backgroundImage = new Image
                {
                    Aspect = Aspect.Fill,
                    Margin = new Thickness(0),
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    AutomationId = "OffersBackgroundImage"
                };
                // Row 0 and column 0 equal the defaults, so this just makes the overlap with
                // offerDetails explicit.
                Grid.SetRow(backgroundImage, 0);
                Grid.SetColumn(backgroundImage, 0);
                // The header background comes from ViewedImageSource on the bound item, so it can
                // differ per offer.
                backgroundImage.SetBinding(Image.SourceProperty, "ViewedImageSource");

                var orderNumberLabel = new Label
                {
                    FontSize = 14,
                    AutomationId = "OffersOrderText",
                    TextColor = Color.FromHex("#858585"),
                    FontAttributes = FontAttributes.Bold,
                    HorizontalTextAlignment = TextAlignment.Center,
                    Margin = new Thickness(-1, 0, 0, 0)
                };
                // Sits left of displayNumberLabel in the first row of offerDetails, in grey, while
                // the number beside it is blue.
                orderNumberLabel.SetBinding(Label.TextProperty, "OrderNumberText");

                var displayNumberLabel = new Label
                {
                    FontAttributes = FontAttributes.Bold,
                    AutomationId = "OffersDisplayNumber",
                    FontSize = 14,
                    TextColor = Color.FromHex("#0091EA"),
                    HorizontalTextAlignment = TextAlignment.Center
                };
                displayNumberLabel.SetBinding(Label.TextProperty, "DisplayNumber");

                // Pickup and delivery names use tail truncation, so a long name is shortened with
                // an ellipsis rather than wrapping. Start and End place them on either side of the
                // connector image.
                var pickupLocationLabel = new Label
                {
                    TextColor = Color.FromHex("#333333"),
                    LineBreakMode = LineBreakMode.TailTruncation,
                    AutomationId = "OffersPickupLocation",
                    FontAttributes = FontAttributes.Bold,
                    FontSize = 18,
                    Margin = new Thickness(0),
                    HorizontalOptions = LayoutOptions.Start
                };
                // The pickup name comes from PickupLocationText on the bound item.
                pickupLocationLabel.SetBinding(Label.TextProperty, "PickupLocationText");

                var separatorImage = new Image
                {
                    AutomationId = "OffersSeparatorImage",
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Start,
                    Margin = new Thickness(0, 7, 0, 0)
                };
                // SetDynamicResource looks up the ConnectIcon key in the resource dictionaries and
                // keeps tracking it. If that resource is replaced later, the separator image
                // updates.
                separatorImage.SetDynamicResource(Image.SourceProperty, "ConnectIcon");

                var deliveryLocationLabel = new Label
                {
                    TextColor = Color.FromHex("#333333"),
                    LineBreakMode = LineBreakMode.TailTruncation,
                    AutomationId = "OffersDeliveryLocation",
                    FontAttributes = FontAttributes.Bold,
                    FontSize = 18,
                    Margin = new Thickness(0),
                    HorizontalOptions = LayoutOptions.End
                };
                // Delivery counterpart of the pickup binding above, using DeliveryLocationText.
                deliveryLocationLabel.SetBinding(Label.TextProperty, "DeliveryLocationText");

                // Three star columns in a 3:3:4 ratio share the width left after two 5-unit
                // spacings. For example, a 310-unit grid leaves 300, split into 90, 90 and 120.
                var routeInfoGrid = new Grid
                {
                    ColumnSpacing = 5,
                    RowSpacing = 0,
                    Margin = new Thickness(0, 5, 0, 0),
                    Padding = new Thickness(5, 3, 0, 0),
                    BackgroundColor = Color.Transparent,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength(4, GridUnitType.Star) }
                    },
                    RowDefinitions =
                    {
                        new RowDefinition { Height = GridLength.Star }
                    }
                };
                // Each CreateInfoColumn call returns a title/value stack already assigned to its
                // column, so it only needs to be added. This first one binds PickupText and Pickup
                // into column 0.
                routeInfoGrid.Children.Add(CreateInfoColumn("PickupText", "OffersPickupText", "Pickup", "OffersPickUpValue", new Thickness(0), 0));
                // The deadhead column binds its title to DeadheadText and its value to
                // DeadheadMilesDescriptionText.
                routeInfoGrid.Children.Add(CreateInfoColumn("DeadheadText", "OffersDeadheadText", "DeadheadMilesDescriptionText", "OffersDeadHeadValue", new Thickness(0), 1));
                // The distance column, in the widest column, gets a 10-unit left margin to set it
                // apart from the deadhead column.
                routeInfoGrid.Children.Add(CreateInfoColumn("DistanceText", "OffersDistanceText", "RouteDistanceDescriptionText", "OffersDistanceValue", new Thickness(10, 0, 0, 0), 2));

                // Three rows stacked over the background image: order and display numbers, the
                // pickup-to-delivery route, and the three-column info grid. Each row is inset 10
                // on the left and 20 on the right.
                var offerDetails = new StackLayout
                {
                    Margin = new Thickness(0, 10, 0, 0),
                    Padding = new Thickness(0),
                    Orientation = StackOrientation.Vertical,
                    BackgroundColor = Color.Transparent,
                    Children =
                    {
                        new StackLayout
                        {
                            Orientation = StackOrientation.Horizontal,
                            Margin = new Thickness(10, 0, 20, 0),
                            Children = { orderNumberLabel, displayNumberLabel }
                        },
                        new StackLayout
                        {
                            Orientation = StackOrientation.Horizontal,
                            HorizontalOptions = LayoutOptions.StartAndExpand,
                            Margin = new Thickness(10, 0, 20, 0),
                            BackgroundColor = Color.Transparent,
                            Children = { pickupLocationLabel, separatorImage, deliveryLocationLabel }
                        },
                        new StackLayout
                        {
                            Orientation = StackOrientation.Horizontal,
                            HorizontalOptions = LayoutOptions.StartAndExpand,
                            Margin = new Thickness(10, 0, 20, 0),
                            Children = { routeInfoGrid }
                        }
                    }
                };
                // Same cell as backgroundImage, so these details are drawn over it.
                Grid.SetRow(offerDetails, 0);
                Grid.SetColumn(offerDetails, 0);
                RelativeLayout.SetWidthConstraint(offerDetails, Constraint.RelativeToParent(parent => parent.Width * 1));

                // A one-cell grid used purely for layering. Children added later are drawn above
                // earlier ones, so the image must be added first.
                var headerGrid = new Grid
                {
                    RowDefinitions = { new RowDefinition { Height = GridLength.Star } },
                    ColumnDefinitions = { new ColumnDefinition { Width = GridLength.Star } }
                };
                headerGrid.Children.Add(backgroundImage);
                headerGrid.Children.Add(offerDetails);

                var equipmentLabel = new Label
                {
                    TextColor = Color.FromHex("#424242"),
                    FontSize = 14,
                    Margin = new Thickness(0),
                    AutomationId = "OffersEquipmentValue"
                };
                // First line of the equipment column, bound to Equipment.
                equipmentLabel.SetBinding(Label.TextProperty, "Equipment");

                var freightLabel = new Label
                {
                    TextColor = Color.FromHex("#424242"),
                    FontSize = 14,
                    Margin = new Thickness(0),
                    AutomationId = "OffersEquipmentValue"
                };
                // Second line of the equipment column, bound to FreightAndWeightDescription.
                freightLabel.SetBinding(Label.TextProperty, "FreightAndWeightDescription");

                // Left column of loadInfoGrid, stacking equipment over freight and weight.
                var equipmentColumn = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    Padding = new Thickness(0, 8, 0, 5),
                    Margin = new Thickness(0),
                    Children = { equipmentLabel, freightLabel }
                };
                Grid.SetRow(equipmentColumn, 0);
                Grid.SetColumn(equipmentColumn, 0);

                // The largest text on the card, at size 27, showing DMPRateText. Tail truncation
                // keeps it on one line.
                var rateLabel = new Label
                {
                    TextColor = Color.FromHex("#333333"),
                    LineBreakMode = LineBreakMode.TailTruncation,
                    FontSize = 27,
                    Margin = new Thickness(0),
                    HorizontalOptions = LayoutOptions.Start,
                    AutomationId = "OffersDMPPriceValue"
                };
                rateLabel.SetBinding(Label.TextProperty, "DMPRateText");

                // Right column of loadInfoGrid, with the same vertical padding as equipmentColumn
                // so both texts start at the same height.
                var rateColumn = new StackLayout
                {
                    Padding = new Thickness(0, 8, 0, 5),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Margin = new Thickness(0),
                    Children = { rateLabel }
                };
                Grid.SetRow(rateColumn, 0);
                Grid.SetColumn(rateColumn, 1);

                // A 6:4 star split after one 5-unit spacing. For example, a 305-unit grid gives
                // the equipment side 180 and the rate side 120.
                var loadInfoGrid = new Grid
                {
                    ColumnSpacing = 5,
                    RowSpacing = 0,
                    Margin = new Thickness(10, 5, 0, 0),
                    Padding = new Thickness(5, 3, 0, 0),
                    BackgroundColor = Color.Transparent,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = new GridLength(6, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength(4, GridUnitType.Star) }
                    },
                    RowDefinitions =
                    {
                        new RowDefinition { Height = GridLength.Star }
                    }
                };
                loadInfoGrid.Children.Add(equipmentColumn);
                loadInfoGrid.Children.Add(rateColumn);

                var requirementsWarningLabel = new Label
                {
                    Margin = new Thickness(0),
                    VerticalOptions = LayoutOptions.Center,
                    FontSize = 14,
                    FontAttributes = FontAttributes.Bold,
                    TextColor = Color.FromHex("#D0021B"),
                    AutomationId = "OffersRequirementsWarningText"
                };
                // Warning text comes from ConfirmLoadReqTexts on the bound item.
                requirementsWarningLabel.SetBinding(Label.TextProperty, "ConfirmLoadReqTexts");

                var requirementsWarning = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    Margin = new Thickness(15, 5, 0, 0),
                    Children =
                    {
                        new Image
                        {
                            // Assigning a string converts it to a file image source, resolved by
                            // name from the platform's bundled resources.
                            Source = "warning",
                            WidthRequest = 15,
                            HeightRequest = 15,
                            AutomationId = "OffersRequirementsWarningImage",
                            Margin = new Thickness(0),
                            VerticalOptions = LayoutOptions.Center
                        },
                        requirementsWarningLabel
                    }
                };
                // The icon and text are hidden together unless IsValidationRequired is true.
                requirementsWarning.SetBinding(VisualElement.IsVisibleProperty, "IsValidationRequired");

                // Left action. The 7-unit right margin here plus the 7-unit left margin on
                // buyNowButton leave a 14-unit gap between the two equal columns of bidBuyGrid.
                var placeBidButton = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Margin = new Thickness(0, 0, 7, 0),
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    AutomationId = "OffersPlaceBid",
                    Children = { CreateActionFrame(Color.FromHex("#424242"), "LoadboardBiddingCommand", "PlaceBidText") }
                };
                // Row 0, column 0 of bidBuyGrid.
                Grid.SetRow(placeBidButton, 0);
                Grid.SetColumn(placeBidButton, 0);

                // Right action, built the same way but in blue and bound to LoadBoardBuyCommand
                // and BuyNowText.
                var buyNowButton = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Margin = new Thickness(7, 0, 0, 0),
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    AutomationId = "OffersBuyNow",
                    Children = { CreateActionFrame(Color.FromHex("#0091EA"), "LoadBoardBuyCommand", "BuyNowText") }
                };
                // Row 0, column 1 of bidBuyGrid.
                Grid.SetRow(buyNowButton, 0);
                Grid.SetColumn(buyNowButton, 1);

                // Two equal star columns hold the bid and buy buttons side by side. The Auto row
                // sizes to the buttons' height, and the -5 top margin pulls the pair up toward the
                // content above.
                var bidBuyGrid = new Grid
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Padding = new Thickness(10, 5, 10, 5),
                    Margin = new Thickness(0, -5, 0, 0),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    BackgroundColor = Color.White,
                    RowDefinitions = { new RowDefinition { Height = GridLength.Auto } },
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = GridLength.Star },
                        new ColumnDefinition { Width = GridLength.Star }
                    }
                };
                Grid.SetRow(bidBuyGrid, 0);
                Grid.SetColumn(bidBuyGrid, 0);
                // The paired buttons appear only when IsEligilbleForBidBuy is true.
                bidBuyGrid.SetBinding(VisualElement.IsVisibleProperty, "IsEligilbleForBidBuy");
                bidBuyGrid.Children.Add(placeBidButton);
                bidBuyGrid.Children.Add(buyNowButton);

                // Three Auto rows: row 0 holds the side-by-side pair, and rows 1 and 2 hold the
                // single bid and single buy buttons. Each of these has its own visibility binding.
                var loadBoardGrid = new Grid
                {
                    Margin = new Thickness(10, 0, 10, 0),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    ColumnDefinitions = { new ColumnDefinition { Width = GridLength.Star } },
                    RowDefinitions =
                    {
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Auto }
                    }
                };
                // When HasLoadBoardAccess is false, the whole action area is hidden, whatever the
                // inner flags say.
                loadBoardGrid.SetBinding(VisualElement.IsVisibleProperty, "HasLoadBoardAccess");
                loadBoardGrid.Children.Add(bidBuyGrid);
                // New frames are built for these single buttons because a view can have only one
                // parent. They bind to the same commands and texts as the pair in bidBuyGrid, and
                // show when IsShowBid or IsShowBuy is true.
                loadBoardGrid.Children.Add(CreateClosestButton("ClosestBidButton", 1, "IsShowBid", CreateActionFrame(Color.FromHex("#424242"), "LoadboardBiddingCommand", "PlaceBidText")));
                loadBoardGrid.Children.Add(CreateClosestButton("ClosestBuyButton", 2, "IsShowBuy", CreateActionFrame(Color.FromHex("#0091EA"), "LoadBoardBuyCommand", "BuyNowText")));

                // The card with the shadow. Its -5 top margin pulls it up toward the expired
                // banner when that banner is visible.
                var offerFrame = new DashboardFrame
                {
                    Margin = new Thickness(0, -5, 0, 0),
                    Padding = new Thickness(0),
                    HasShadow = true,
                    AutomationId = "SearchResultsListItem",
                    Content = new StackLayout
                    {
                        Orientation = StackOrientation.Vertical,
                        BackgroundColor = Color.White,
                        Children =
                        {
                            headerGrid,
                            new StackLayout
                            {
                                Children = { loadInfoGrid, requirementsWarning, loadBoardGrid }
                            }
                        }
                    }
                };

                // White root that fills the cell's height. The inner stack insets the banner and
                // card by 15 on every side.
                var root = new StackLayout
                {
                    Margin = new Thickness(0),
                    Padding = new Thickness(0),
                    BackgroundColor = Color.White,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Children =
                    {
                        new StackLayout
                        {
                            Margin = new Thickness(15, 15, 15, 15),
                            Padding = new Thickness(0),
                            Children = { expiredFrame, offerFrame }
                        }
                    }
                };

                // The cell whose View is the whole tree built above.
                return new ViewCell
                {
                    AutomationId = "SearchResultsViewCell",
                    View = root
                };
            }

            /// <summary>
            /// Returns the bold Roboto family name in each platform's form: the font name on iOS,
            /// and the "file#family" form Xamarin.Forms uses for bundled fonts on Android. Other
            /// platforms get null, which keeps the default font.
            /// </summary>
            private static string GetBoldFontFamily()
            {
                switch (Device.RuntimePlatform)
                {
                    case Device.iOS:
                        return "Roboto-Bold";
                    case Device.Android:
                        return "Roboto-Bold.ttf#Roboto Bold";
                    default:
                        return null;
                }
            }

            /// <summary>
            /// Builds a bold grey title label over a value label, bound to titlePath and valuePath,
            /// and returns them in a stack. The stack's Grid row is always 0 and its column is the
            /// given column. For example, ("DistanceText", …, "RouteDistanceDescriptionText", …,
            /// left margin 10, 2) yields a stack set to row 0, column 2.
            /// </summary>
            private static StackLayout CreateInfoColumn(string titlePath, string titleAutomationId, string valuePath, string valueAutomationId, Thickness margin, int column)
            {
                // HeightRequest 15 fixes the title line's height, so values start at the same
                // height across columns.
                var title = new Label
                {
                    TextColor = Color.FromHex("#858585"),
                    LineBreakMode = LineBreakMode.TailTruncation,
                    FontAttributes = FontAttributes.Bold,
                    FontSize = 14,
                    Margin = new Thickness(0),
                    HorizontalOptions = LayoutOptions.Start,
                    HeightRequest = 15,
                    AutomationId = titleAutomationId
                };
                title.SetBinding(Label.TextProperty, titlePath);

                var value = new Label
                {
                    TextColor = Color.FromHex("#424242"),
                    LineBreakMode = LineBreakMode.TailTruncation,
                    FontSize = 14,
                    Margin = new Thickness(0),
                    HorizontalOptions = LayoutOptions.Start,
                    AutomationId = valueAutomationId
                };
                value.SetBinding(Label.TextProperty, valuePath);

                var layout = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Margin = margin,
                    Children = { title, value }
                };
                Grid.SetRow(layout, 0);
                Grid.SetColumn(layout, column);
                return layout;
            }

            /// <summary>
            /// Returns a filled, shadowed MaterialFrame holding a centred white label bound to
            /// textPath. A tap recognizer on the frame has its Command bound to commandPath. The
            /// recognizer takes its BindingContext from the frame, so the command resolves on the
            /// bound item. No CommandParameter is set, so the command runs with null.
            /// </summary>
            private static MaterialFrame CreateActionFrame(Color backgroundColor, string commandPath, string textPath)
            {
                var text = new Label
                {
                    FontSize = 18,
                    FontAttributes = FontAttributes.Bold,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    TextColor = Color.White
                };
                text.SetBinding(Label.TextProperty, textPath);

                // The recognizer is attached to the frame, not the label, so the whole padded
                // frame is the tap target.
                var tap = new TapGestureRecognizer();
                tap.SetBinding(TapGestureRecognizer.CommandProperty, commandPath);

                var frame = new MaterialFrame
                {
                    BorderColor = Color.Transparent,
                    HasShadow = true,
                    Padding = new Thickness(10),
                    BackgroundColor = backgroundColor,
                    Content = text
                };
                frame.GestureRecognizers.Add(tap);
                return frame;
            }

            /// <summary>
            /// Wraps a frame in a padded stack placed at the given row in column 0, shown only
            /// while visiblePath is true. For example, ("ClosestBidButton", 1, "IsShowBid", frame)
            /// puts the bid button in row 1 of loadBoardGrid, visible when IsShowBid is true.
            /// </summary>
            private static StackLayout CreateClosestButton(string automationId, int row, string visiblePath, MaterialFrame frame)
            {
                var layout = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Padding = new Thickness(10, 5, 0, 5),
                    AutomationId = automationId,
                    Margin = new Thickness(0, 0, 5, 0),
                    Children = { frame }
                };
                Grid.SetRow(layout, row);
                Grid.SetColumn(layout, 0);
                // Visibility is bound on the wrapper rather than the frame, so the padding and
                // margin disappear along with the button.
                layout.SetBinding(VisualElement.IsVisibleProperty, visiblePath);
                return layout;
            }
        }
    }
}
