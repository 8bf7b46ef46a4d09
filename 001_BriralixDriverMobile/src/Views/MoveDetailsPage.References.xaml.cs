/*
 * Builds, in code rather than markup, the item templates for the move details page's references
 * list. Each item shows a bold reference type beside a stacked list of that type's numbers, with a
 * one-unit grey separator below. The outer template binds an item's ReferenceNumberType and
 * ReferenceNumbers and passes each number to the inner template, which binds the number itself.
 * Both templates get their label styles through FindStyle, which looks in the page's resources
 * before the application's.
 */
using Prism.Navigation;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.CommunityToolkit.UI.Views.Options;
using Xamarin.Essentials;
using Xamarin.Forms;
using Briralix.DriverMobile.CustomElements;
using Briralix.DriverMobile.ViewModels;
using Briralix.DriverMobile.Views.CustomPages;

namespace Briralix.DriverMobile.Views
{
    public partial class MoveDetailsPage : CustomContentPage
    {
        private DataTemplate CreateReferencesItemTemplate()
        {
            // The factory runs for each realized item, so every item gets its own new controls and
            // none are shared.
            return new DataTemplate(() =>
            {
                var itemLayout = new StackLayout
                {
                    Margin = new Thickness(0),
                    AutomationId = "ReferencesContentItem",
                    BackgroundColor = Color.Transparent,
                    Orientation = StackOrientation.Vertical
                };

                var grid = new Grid
                {
                    Margin = new Thickness(15, 5),
                    BackgroundColor = Color.Transparent,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                // Both columns are Auto, so the number list sits right after the type label and
                // takes only the width its content needs instead of stretching across the row.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

                var typeLabel = new Label
                {
                    AutomationId = "MoveDetailsSelectedLoadReferenceNumberType",
                    FontSize = 16,
                    HorizontalOptions = LayoutOptions.Start,
                    HorizontalTextAlignment = TextAlignment.Start,
                    LineBreakMode = LineBreakMode.MiddleTruncation,
                    Style = FindStyle("CustomBoldFontLabel"),
                    TextColor = Color.FromHex("#333333")
                };
                Grid.SetColumn(typeLabel, 0);
                typeLabel.SetBinding(Label.TextProperty, "ReferenceNumberType");
                grid.Children.Add(typeLabel);

                var numbersLayout = new CustomListLayout
                {
                    BackgroundColor = Color.Transparent,
                    HorizontalOptions = LayoutOptions.End
                };
                Grid.SetColumn(numbersLayout, 1);
                numbersLayout.SetBinding(CustomListLayout.ItemsSourceProperty, "ReferenceNumbers");
                // With zero spacing and one uniform column, the numbers stack one per row with no
                // gap between them.
                numbersLayout.SetValue(WrapLayout.SpacingProperty, 0d);
                numbersLayout.SetValue(WrapLayout.UniformColumnsProperty, 1);
                // Each item gets a new inner template, so the number labels it creates are not
                // shared with other items.
                numbersLayout.SetValue(CustomListLayout.ItemTemplateProperty, CreateReferenceNumberTemplate());
                grid.Children.Add(numbersLayout);

                itemLayout.Children.Add(grid);

                var separator = new BoxView
                {
                    Margin = new Thickness(0),
                    BackgroundColor = Color.FromHex("#DDDDDD"),
                    HeightRequest = 1,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                itemLayout.Children.Add(separator);

                return itemLayout;
            });
        }

        private DataTemplate CreateReferenceNumberTemplate()
        {
            return new DataTemplate(() =>
            {
                var numberLabel = new Label
                {
                    AutomationId = "MoveDetailsSelectedLoadReferenceNumber",
                    FontSize = 16,
                    HorizontalOptions = LayoutOptions.End,
                    HorizontalTextAlignment = TextAlignment.End,
                    Style = FindStyle("CustomRegularFontLabel"),
                    TextColor = Color.FromHex("#333333")
                };
                // The path "." binds to the item itself, so each element of ReferenceNumbers
                // becomes the label's text.
                numberLabel.SetBinding(Label.TextProperty, ".");
                return numberLabel;
            });
        }

        /// <summary>
        /// Page resources are checked first, so a page-level style wins over an application style
        /// with the same key. If a key is found but does not hold a Style, "as" gives null and the
        /// application resources are not checked. A missing key gives null, and the label keeps its
        /// default look.
        /// </summary>
        private Style FindStyle(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value as Style;
            }

            // The null-conditional means a missing Application.Current gives null here instead of
            // throwing.
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
            {
                return value as Style;
            }

            return null;
        }
    }
}
