/*
 * Builds the list cell for one finance item of a selected load: a horizontal row with a name label
 * and an amount label, followed by a thin divider line. Label styles are looked up by key, first
 * through the entries of parentValues in order and then in the application's resources.
 */
using Xamarin.Forms;
using Briralix.DriverMobile.Views.CustomPages;
using Briralix.DriverMobile.Services.Dto;
using Briralix.DriverMobile.Extensions;
using Briralix.DriverMobile.Services;
using Prism.Services;
using Prism.Ioc;
using Briralix.DriverMobile.Views.ControlTemplates;

namespace Briralix.DriverMobile.Views
{
    public partial class MoveDetailsPage : CustomContentPage
    {
        private sealed partial class SelectedLoadFinanceItemTemplate
        {
            /// <summary>
            /// Each call creates a new cell tree. The Name and Amount bindings are resolved against
            /// whatever binding context the cell receives.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var cell = new ViewCell
                {
                    AutomationId = "MoveDetailsSelectedLoadFinanceListItem"
                };

                var container = new StackLayout
                {
                    Margin = new Thickness(0),
                    Padding = new Thickness(0, 5, 0, 0),
                    Orientation = StackOrientation.Vertical
                };

                var row = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal
                };

                var nameLabel = new Label
                {
                    AutomationId = "MoveDetailsSelectedLoadFinanceItemName",
                    Style = FindStyle("MoveDetailsTabRowKeyLabel")
                };
                nameLabel.SetBinding(Label.TextProperty, new Binding("Name"));
                row.Children.Add(nameLabel);

                var amountLabel = new Label
                {
                    AutomationId = "MoveDetailsSelectedLoadFinanceItemAmount",
                    Style = FindStyle("MoveDetailsTabRowValueLabel")
                };
                amountLabel.SetBinding(Label.TextProperty, new Binding("Amount"));
                row.Children.Add(amountLabel);

                container.Children.Add(row);

                // A grey line, one unit high, drawn under the row to separate consecutive items.
                var divider = new BoxView
                {
                    BackgroundColor = Color.FromRgb(236, 236, 236),
                    HeightRequest = 1
                };
                container.Children.Add(divider);

                cell.View = container;
                return cell;
            }

            /// <summary>
            /// The first match wins, so a key defined on an earlier parent hides the same key
            /// further along. If a matching value is not a Style, the as-cast yields null and the
            /// search stops there instead of continuing. With no match anywhere, null is returned
            /// and the label keeps its default style.
            /// </summary>
            private Style FindStyle(string key)
            {
                object value;

                foreach (var parent in parentValues)
                {
                    // The null check on Resources matters because an element may have no resource
                    // dictionary of its own.
                    if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out value))
                        return value as Style;

                    if (parent is ResourceDictionary dictionary && dictionary.TryGetValue(key, out value))
                        return value as Style;
                }

                // Application.Current may be null, and the null-conditional access covers that
                // case.
                if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                    return value as Style;

                return null;
            }
        }
    }
}
