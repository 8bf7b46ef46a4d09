/*
 * Builds, in code rather than XAML, the row template for the page's list of saved load searches.
 * Each row shows the search name, a pickup-to-delivery route line and an equipment line, all bound
 * to properties of the row's item, plus an edit icon at the right. A tap on the row runs
 * SaveSearchCommand and a tap on the edit icon runs EditSaveSearchCommand, both taken from the
 * BindingContext of loadSearchView with the row item as parameter. Styles come from FindStyle, and
 * SVG icons come from SvgSource.
 */
using System.Runtime.CompilerServices;
using FFImageLoading.Svg.Forms;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Briralix.DriverMobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoadSearchResultsPage : CustomPages.CustomContentPage
    {
        /// <summary>
        /// Static, so every row built by the template shares the same two color values.
        /// </summary>
        private static readonly Color SavedSearchTextColor = Color.FromHex("#333333");
        private static readonly Color SavedSearchSeparatorColor = Color.FromHex("#DDDDDD");

        /// <summary>
        /// The returned template runs its factory once per displayed row, so each row gets its own
        /// view tree and gesture recognizers. Bindings without a source resolve against that row's
        /// item.
        /// </summary>
        private DataTemplate CreateSavedSearchTemplate()
        {
            return new DataTemplate(() =>
            {
                // The fixed height of 90 matches the single 90-unit grid row below, so the content
                // fills the cell exactly.
                var container = new StackLayout
                {
                    HeightRequest = 90,
                    Spacing = 0
                };

                var saveSearchTap = new TapGestureRecognizer();
                // The row's own BindingContext is the item, so the command is looked up on
                // loadSearchView's BindingContext through the explicit source instead.
                saveSearchTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.SaveSearchCommand", source: loadSearchView));
                // The path "." passes the whole row item as the command parameter, so the command
                // knows which saved search was tapped.
                saveSearchTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                container.GestureRecognizers.Add(saveSearchTap);

                // The left and right margins of 13 inset the text and the icon. The separator,
                // which also lives in this grid, is inset by the same amount.
                var grid = new Grid
                {
                    Margin = new Thickness(13, 0, 13, 0),
                    ColumnSpacing = 1,
                    RowSpacing = 0,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                // There are three columns: an auto-sized column 0 that only the separator uses, a
                // star column 1 that takes the remaining width for the text, and an auto-sized
                // column 2 sized to the edit icon.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(90) });

                // The three lines stack vertically in column 1 with 1 unit between them. Tail
                // truncation on each label keeps long text to one line within the star column.
                var details = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    Orientation = StackOrientation.Vertical,
                    Spacing = 1,
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetRow(details, 0);
                Grid.SetColumn(details, 1);

                // If FindStyle finds no Style for the key, this property is assigned null.
                var searchNameLabel = new Label
                {
                    AutomationId = "EquipmentTypesFilter",
                    FontSize = 16,
                    HorizontalOptions = LayoutOptions.Start,
                    LineBreakMode = LineBreakMode.TailTruncation,
                    Style = FindStyle("CustomBoldFontLabel"),
                    TextColor = SavedSearchTextColor
                };
                searchNameLabel.SetBinding(Label.TextProperty, "SaveSearchName");
                details.Children.Add(searchNameLabel);

                // The route line is a horizontal run of pickup text, arrow icon and delivery text,
                // pushed 3 units below the name.
                var route = new StackLayout
                {
                    Margin = new Thickness(0, 3, 0, 0),
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 3
                };

                var pickupLabel = new Label
                {
                    AutomationId = "PickupLocationInList",
                    FontAttributes = FontAttributes.Bold,
                    FontSize = 16,
                    HeightRequest = 20,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    LineBreakMode = LineBreakMode.TailTruncation,
                    Style = FindStyle("CustomBoldFontLabel"),
                    TextColor = SavedSearchTextColor
                };
                pickupLabel.SetBinding(Label.TextProperty, "PickupCityStateFilterText");
                route.Children.Add(pickupLabel);

                // The arrow is fixed at 25 by 10 with 4 units of horizontal margin, so the two
                // labels share the rest of the line.
                var arrowImage = new SvgCachedImage
                {
                    Margin = new Thickness(4, 0),
                    AutomationId = "StartMoveSeparatorImage1",
                    HeightRequest = 10,
                    HorizontalOptions = LayoutOptions.Start,
                    Source = SvgSource("resource://Briralix.DriverMobile.Resources.right_arrow.svg"),
                    VerticalOptions = LayoutOptions.Center,
                    WidthRequest = 25
                };
                Grid.SetColumn(arrowImage, 1);
                route.Children.Add(arrowImage);

                var deliverLabel = new Label
                {
                    Margin = new Thickness(0),
                    AutomationId = "EquipmentTypesInList",
                    FontAttributes = FontAttributes.Bold,
                    FontSize = 16,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    LineBreakMode = LineBreakMode.TailTruncation,
                    Style = FindStyle("CustomBoldFontLabel"),
                    TextColor = SavedSearchTextColor
                };
                Grid.SetColumn(deliverLabel, 2);
                deliverLabel.SetBinding(Label.TextProperty, "DeliverCityStateFilterText");
                route.Children.Add(deliverLabel);

                details.Children.Add(route);

                // Unlike the name and route, this line uses the regular-weight style.
                var equipmentLabel = new Label
                {
                    AutomationId = "EquipmentTypesFilter",
                    FontSize = 16,
                    HorizontalOptions = LayoutOptions.Start,
                    LineBreakMode = LineBreakMode.TailTruncation,
                    Style = FindStyle("CustomRegularFontLabel"),
                    TextColor = SavedSearchTextColor
                };
                equipmentLabel.SetBinding(Label.TextProperty, "EquipmentName");
                details.Children.Add(equipmentLabel);

                grid.Children.Add(details);

                // The top margin of 20 moves the icon's container down inside the 90-high row. The
                // icon itself is centered within what is left.
                var editContainer = new StackLayout
                {
                    Margin = new Thickness(0, 20, 0, 0)
                };
                Grid.SetRow(editContainer, 0);
                Grid.SetColumn(editContainer, 2);

                var editTap = new TapGestureRecognizer();
                // The binding works like the row tap binding, but the gesture is attached only to
                // the edit icon's container.
                editTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.EditSaveSearchCommand", source: loadSearchView));
                editTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                editContainer.GestureRecognizers.Add(editTap);

                var editImage = new SvgCachedImage
                {
                    Aspect = Aspect.AspectFit,
                    AutomationId = "editImage",
                    HeightRequest = 30,
                    HorizontalOptions = LayoutOptions.Center,
                    Source = SvgSource("resource://Briralix.DriverMobile.Resources.edit.svg"),
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    WidthRequest = 20
                };
                editContainer.Children.Add(editImage);

                grid.Children.Add(editContainer);

                // VerticalOptions End pins the 1-unit line to the bottom of the 90-high row, so it
                // draws under the content rather than between rows.
                var separator = new BoxView
                {
                    HeightRequest = 1,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.End,
                    Color = SavedSearchSeparatorColor
                };
                Grid.SetRow(separator, 0);
                Grid.SetColumn(separator, 0);
                // Spanning all three columns makes the line run under both the text and the icon,
                // inside the grid margins.
                Grid.SetColumnSpan(separator, 3);
                grid.Children.Add(separator);

                container.Children.Add(grid);
                return container;
            });
        }

        /// <summary>
        /// Looks up a resource by key, first in the page's own Resources and then in the
        /// application's. It returns null when the key exists in neither place, or when the value
        /// it finds is not a Style.
        /// </summary>
        private Style FindStyle(string key)
        {
            object value;
            // The page-level resources are checked first, so a page entry overrides an application
            // entry with the same key.
            if (Resources != null && Resources.TryGetValue(key, out value))
                return value as Style;
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
                return value as Style;
            return null;
        }

        /// <summary>
        /// Turns a resource URI string into an ImageSource that SvgCachedImage can load, using
        /// FFImageLoading's own converter.
        /// </summary>
        private static ImageSource SvgSource(string source)
        {
            // The converter's result is cast directly, so a non-null result of another type would
            // throw InvalidCastException here.
            return (ImageSource)new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString(source);
        }
    }
}
