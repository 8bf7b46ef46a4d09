/*
 * Builds, in code, the item template for a move's reference rows. Each row is a vertical stack
 * holding a bold label bound to ReferenceNumberType, a custom list layout bound to
 * ReferenceNumbers, and a thin grey separator. The list's items come from a nested template that
 * makes one right-aligned label per reference number. Both templates resolve their label styles
 * through FindStyle, against the same root page. Each factory call builds fresh views, so no view
 * is shared between rows.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using Briralix.DriverMobile.CustomElements;

namespace Briralix.DriverMobile.Views
{
    public partial class MoveDetailsPage : global::Briralix.DriverMobile.Views.CustomPages.CustomContentPage
    {
        private sealed partial class ReferenceTypeTemplate
        {
            /// <summary>
            /// Looks in the page's resources first, so a page-level style wins over an application
            /// style with the same key. A null page skips straight to the application resources. A
            /// key found in neither place throws KeyNotFoundException, and a resource under the key
            /// that is not a Style fails the cast.
            /// </summary>
            internal static Style FindStyle(MoveDetailsPage page, string key)
            {
                if (page != null && page.Resources.TryGetValue(key, out object value))
                {
                    return (Style)value;
                }

                if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
                {
                    return (Style)value;
                }

                throw new KeyNotFoundException($"StaticResource not found for key {key}");
            }

            /// <summary>
            /// Used as a DataTemplate factory: every call returns a new row tree, and its bindings
            /// resolve against the BindingContext of whichever item the row is given.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var referenceItem = new StackLayout
                {
                    Margin = new Thickness(0),
                    AutomationId = "ReferencesContentItem",
                    BackgroundColor = Color.Transparent,
                    Orientation = StackOrientation.Vertical
                };

                var referenceTypeLabel = new Label();
                Grid.SetColumn(referenceTypeLabel, 0);
                referenceTypeLabel.Margin = new Thickness(5, 0, 0, 0);
                referenceTypeLabel.AutomationId = "MoveDetailsSelectedLoadReferenceNumberType";
                referenceTypeLabel.FontSize = 16;
                referenceTypeLabel.HorizontalOptions = LayoutOptions.Start;
                referenceTypeLabel.HorizontalTextAlignment = TextAlignment.Start;
                referenceTypeLabel.LineBreakMode = LineBreakMode.MiddleTruncation;
                // Passes root, which has to be set before this runs; if it is null, only
                // application-level resources are searched.
                referenceTypeLabel.Style = FindStyle(root, "CustomBoldFontLabel");
                referenceTypeLabel.SetBinding(Label.TextProperty, new Binding("ReferenceNumberType"));
                referenceTypeLabel.TextColor = Color.FromHex("#333333");
                referenceItem.Children.Add(referenceTypeLabel);

                var referenceNumbersList = new CustomListLayout();
                Grid.SetColumn(referenceNumbersList, 1);
                referenceNumbersList.Margin = new Thickness(0, 0, 5, 0);
                referenceNumbersList.BackgroundColor = Color.Transparent;
                referenceNumbersList.HorizontalOptions = LayoutOptions.End;
                // Binds the list to the item's ReferenceNumbers, so each element in that
                // collection gets its own child label from the nested template.
                referenceNumbersList.SetBinding(CustomListLayout.ItemsSourceProperty, new Binding("ReferenceNumbers"));
                referenceNumbersList.SetValue(WrapLayout.SpacingProperty, 0D);
                referenceNumbersList.SetValue(WrapLayout.UniformColumnsProperty, 1);
                // Hands the same root page to the nested template, so its style lookups search the
                // same page resources as this row.
                var referenceNumberTemplate = new ReferenceNumberTemplate { root = root };
                // Passes the method itself as a factory, so a new label is built for each
                // reference number.
                referenceNumbersList.SetValue(CustomListLayout.ItemTemplateProperty, new DataTemplate(referenceNumberTemplate.LoadDataTemplate));
                referenceItem.Children.Add(referenceNumbersList);

                // Drawn after the label and list, giving a one-unit grey line that spans the full
                // width at the bottom of each row.
                var separator = new BoxView
                {
                    Margin = new Thickness(0),
                    BackgroundColor = Color.FromHex("#DDDDDD"),
                    HeightRequest = 1D,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                referenceItem.Children.Add(separator);

                return referenceItem;
            }

            internal sealed class ReferenceNumberTemplate
            {
                internal object[] parentValues;
                internal MoveDetailsPage root;

                public ReferenceNumberTemplate()
                {
                }

                internal object LoadDataTemplate()
                {
                    var referenceNumberLabel = new Label
                    {
                        AutomationId = "MoveDetailsSelectedLoadReferenceNumber",
                        FontSize = 16,
                        HorizontalOptions = LayoutOptions.End,
                        HorizontalTextAlignment = TextAlignment.End
                    };
                    // Uses the same lookup order as the row label, with regular weight in place of
                    // bold.
                    referenceNumberLabel.Style = FindStyle(root, "CustomRegularFontLabel");
                    // The "." path binds to the item itself, so each reference number is shown as
                    // its own text.
                    referenceNumberLabel.SetBinding(Label.TextProperty, new Binding("."));
                    referenceNumberLabel.TextColor = Color.FromHex("#333333");
                    return referenceNumberLabel;
                }
            }
        }

        private sealed partial class dw
        {
            internal object[] parentValues;

            internal MoveDetailsPage root;

            public dw()
            {
            }
        }
    }
}
