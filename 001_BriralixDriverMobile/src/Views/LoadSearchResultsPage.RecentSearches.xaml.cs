/*
 * Builds in code the visual row shown for each recent search in the load search results list.
 * LoadDataTemplate makes a tappable 75-unit-high StackLayout around a three-column grid. The
 * middle column holds the route (pickup, arrow, deliver) above the equipment types, the right
 * column holds an edit icon, and a separator line spans all three columns. Labels bind to the row
 * item, while both tap recognizers take their commands from the page element named
 * "loadSearchView" and pass the row item as parameter. Named elements and styles are resolved
 * through parentValues, so it must be set before LoadDataTemplate is called.
 */
using System;
using System.Linq;
using FFImageLoading.Svg.Forms;
using Prism.Navigation;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Briralix.DriverMobile.Views.CustomPages;

namespace Briralix.DriverMobile.Views
{
    public partial class LoadSearchResultsPage : CustomContentPage
    {
        private sealed partial class RecentSearchRowTemplate
        {
            /// <summary>
            /// The row's ancestors, nearest first (the template, its list, ..., the page).
            /// </summary>
            internal object[] parentValues;

            /// <summary>
            /// Nothing is cached, so each call returns a new, independent row tree as the outer
            /// StackLayout.
            /// </summary>
            internal object LoadDataTemplate()
            {
                // One colour shared by the pickup, deliver and equipment labels.
                var textColor = Color.FromHex("#333333");

                // The 75-unit height matches the grid's single 75-unit row defined below.
                var rowLayout = new StackLayout
                {
                    Margin = new Thickness(0),
                    HeightRequest = 75,
                    Spacing = 0
                };

                var recentSearchTap = new TapGestureRecognizer();
                // The binding source is the named page element, so the path reads the command from
                // that element's binding context instead of from the row item. An unresolved name
                // throws here, while the row is being built.
                recentSearchTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.RecentSearchCommand", source: FindReference("loadSearchView")));
                // The path "." passes the row's own binding context, the recent search item, as
                // the command parameter.
                recentSearchTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                rowLayout.GestureRecognizers.Add(recentSearchTap);

                var rowGrid = new Grid
                {
                    Margin = new Thickness(9, 0, 13, 0),
                    ColumnSpacing = 1,
                    RowSpacing = 0,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                // Columns are auto, star and auto. The star column takes the details, and the auto
                // column on the right takes the edit icon.
                rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                rowGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(75) });

                var detailsLayout = new StackLayout
                {
                    Margin = new Thickness(5, 0),
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    Orientation = StackOrientation.Vertical,
                    Spacing = 1,
                    VerticalOptions = LayoutOptions.Center
                };
                // The details go in row 0 of the star column, so they get whatever width the edit
                // icon leaves.
                Grid.SetRow(detailsLayout, 0);
                Grid.SetColumn(detailsLayout, 1);

                var routeGrid = new Grid
                {
                    ColumnSpacing = 0
                };
                // The columns hold pickup, arrow and deliver. The third has the default star
                // width, so the deliver label absorbs the leftover space.
                routeGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                routeGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                routeGrid.ColumnDefinitions.Add(new ColumnDefinition());

                // No column is set, so the pickup label lands in column 0 by default.
                var pickupLabel = new Label
                {
                    AutomationId = "PickupLocationInList",
                    FontAttributes = FontAttributes.Bold,
                    FontSize = 16,
                    HeightRequest = 20,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center,
                    Style = (Style)FindResource("CustomBoldFontLabel"),
                    TextColor = textColor
                };
                pickupLabel.SetBinding(Label.TextProperty, new Binding("PickupCityStateFilterText"));
                routeGrid.Children.Add(pickupLabel);

                // The arrow is drawn from the right_arrow.svg embedded resource, converted to an
                // ImageSource by FFImageLoading's ImageSourceConverter.
                var arrowImage = new SvgCachedImage
                {
                    Margin = new Thickness(4, 0),
                    AutomationId = "StartMoveSeparatorImage1",
                    HeightRequest = 10,
                    HorizontalOptions = LayoutOptions.Start,
                    Source = (FFImageLoading.Forms.ImageSourceConverter)null == null
                        ? (Xamarin.Forms.ImageSource)new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("resource://Briralix.DriverMobile.Resources.right_arrow.svg")
                        : null,
                    VerticalOptions = LayoutOptions.Center,
                    WidthRequest = 25
                };
                Grid.SetColumn(arrowImage, 1);
                routeGrid.Children.Add(arrowImage);

                // Tail truncation keeps a long deliver text inside the star column instead of
                // pushing the grid wider.
                var deliverLabel = new Label
                {
                    Margin = new Thickness(0),
                    AutomationId = "EquipmentTypesInList",
                    FontAttributes = FontAttributes.Bold,
                    FontSize = 16,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    LineBreakMode = LineBreakMode.TailTruncation,
                    Style = (Style)FindResource("CustomBoldFontLabel"),
                    TextColor = textColor
                };
                deliverLabel.SetBinding(Label.TextProperty, new Binding("DeliverCityStateFilterText"));
                Grid.SetColumn(deliverLabel, 2);
                routeGrid.Children.Add(deliverLabel);

                detailsLayout.Children.Add(routeGrid);

                // Added to detailsLayout after routeGrid, so it sits on the second line under the
                // route.
                var equipmentLabel = new Label
                {
                    AutomationId = "EquipmentTypesFilter",
                    FontSize = 16,
                    HorizontalOptions = LayoutOptions.Start,
                    LineBreakMode = LineBreakMode.TailTruncation,
                    Style = (Style)FindResource("CustomRegularFontLabel"),
                    TextColor = textColor
                };
                equipmentLabel.SetBinding(Label.TextProperty, new Binding("EquipmentTypes"));
                detailsLayout.Children.Add(equipmentLabel);

                rowGrid.Children.Add(detailsLayout);

                // The edit icon gets its own tap recognizer, bound to a different command from the
                // one on the whole row.
                var editLayout = new StackLayout();
                Grid.SetRow(editLayout, 0);
                Grid.SetColumn(editLayout, 2);

                var editSearchTap = new TapGestureRecognizer();
                editSearchTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.EditSearchCommand", source: FindReference("loadSearchView")));
                editSearchTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                editLayout.GestureRecognizers.Add(editSearchTap);

                // The icon is the edit.svg embedded resource, converted the same way as the arrow.
                var editImage = new SvgCachedImage
                {
                    Aspect = Aspect.AspectFit,
                    AutomationId = "editImage",
                    HeightRequest = 30,
                    HorizontalOptions = LayoutOptions.Center,
                    Source = (Xamarin.Forms.ImageSource)new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("resource://Briralix.DriverMobile.Resources.edit.svg"),
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    WidthRequest = 20
                };
                editLayout.Children.Add(editImage);

                rowGrid.Children.Add(editLayout);

                // VerticalOptions End pins the one-unit line to the bottom of the 75-unit row it
                // shares with the other content.
                var separator = new BoxView
                {
                    Margin = new Thickness(5, 2, 5, 0),
                    HeightRequest = 1,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.End,
                    Color = Color.FromHex("#DDDDDD")
                };
                Grid.SetRow(separator, 0);
                Grid.SetColumn(separator, 0);
                // Spanning all three columns makes the line run under the details and the edit
                // icon alike.
                Grid.SetColumnSpan(separator, 3);
                rowGrid.Children.Add(separator);

                rowLayout.Children.Add(rowGrid);
                return rowLayout;
            }

            /// <summary>
            /// Takes the first LoadSearchResultsPage among the ancestors and looks the name up in
            /// that page's name scope. It throws when there is no such page or the name is not
            /// registered, instead of returning null.
            /// </summary>
            private object FindReference(string name)
            {
                var page = parentValues.OfType<LoadSearchResultsPage>().FirstOrDefault();
                var found = page?.FindByName<object>(name);
                if (found == null)
                    throw new InvalidOperationException($"Can not find the object referenced by `{name}`");
                return found;
            }

            /// <summary>
            /// Walks the ancestors nearest first, so a key in a closer resource dictionary wins
            /// over the same key further up. Ancestors that are not VisualElements are skipped.
            /// </summary>
            private object FindResource(string key)
            {
                foreach (var parent in parentValues)
                {
                    if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out var value))
                        return value;
                }

                // Application resources are the last fallback and are skipped when there is no
                // current Application.
                if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out var appValue))
                    return appValue;

                // Throws when the key is found nowhere, so a misspelt style key fails while the
                // row is being built.
                throw new InvalidOperationException($"StaticResource not found for key {key}");
            }
        }
    }
}
