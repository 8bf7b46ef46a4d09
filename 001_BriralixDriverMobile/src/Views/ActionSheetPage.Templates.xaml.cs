using Xamarin.Forms;
using Briralix.DriverMobile.Views.CustomPages;

namespace Briralix.DriverMobile.Views
{
    /// <summary>
    /// The row loaders the sheet's lists use (InitializeComponent sets each one's LoadDataTemplate
    /// as the list's template): each builds one row with the page's cell builders.
    /// </summary>
    public partial class ActionSheetPage : CustomPopupPage
    {
        /// <summary>
        /// Base for the row loaders. root must be set before any LoadDataTemplate runs, since the
        /// distance, sort-by and order loaders call through it; parentValues is not read here.
        /// </summary>
        private abstract class ItemTemplate
        {
            internal object[] parentValues;
            internal ActionSheetPage root;
        }

        private sealed class DistanceItemTemplate : ItemTemplate
        {
            /// <summary>
            /// Builds a new template on every call, so each row gets its own view tree rather than
            /// a shared one.
            /// </summary>
            internal object LoadDataTemplate() => root.CreateDistanceItemTemplate().CreateContent();
        }

        private sealed class TimeRangeItemTemplate : ItemTemplate
        {
            /// <summary>
            /// Calls CreateServiceCell unqualified, so it is a static member of the page and this
            /// loader never touches root.
            /// </summary>
            internal object LoadDataTemplate() => CreateServiceCell("TimeRangeValueText", true);
        }

        private sealed class SortByItemTemplate : ItemTemplate
        {
            internal object LoadDataTemplate() => root.CreateServiceCellTemplate().CreateContent();
        }

        private sealed class OrderItemTemplate : ItemTemplate
        {
            internal object LoadDataTemplate() => root.CreateOrderCellTemplate().CreateContent();
        }

        /// <summary>A reason row: the check image and the reason text.</summary>
        private sealed class DriverStatusItemTemplate : ItemTemplate
        {
            internal object LoadDataTemplate()
            {
                var checkImage = new Image { HeightRequest = 25, WidthRequest = 25, VerticalOptions = LayoutOptions.Center, AutomationId = "CheckDelayDropdown" };
                // Binding paths resolve against the row's item; a property the item lacks leaves
                // the value unset without an error.
                checkImage.SetBinding(Image.SourceProperty, "RememberMeImageSource");
                var reasonLabel = new Label { LineBreakMode = LineBreakMode.TailTruncation, Margin = new Thickness(10, 7, 0, 0), TextColor = Color.FromHex("#4B4B4B"), FontSize = 16, HorizontalOptions = LayoutOptions.FillAndExpand, AutomationId = "DropdownText" };
                reasonLabel.SetBinding(Label.TextProperty, "ReasonText");
                reasonLabel.SetBinding(Label.FontAttributesProperty, "FontWeight");
                var row = new StackLayout { Orientation = StackOrientation.Horizontal, Margin = new Thickness(20, 10, 10, 10), BackgroundColor = Color.White };
                row.Children.Add(checkImage);
                row.Children.Add(reasonLabel);
                return new ViewCell { AutomationId = "DelayDropdownViewCell", View = row };
            }
        }

        /// <summary>A language row: the language's own name, bold for the one in use, over a line.</summary>
        private sealed class LanguageItemTemplate : ItemTemplate
        {
            internal object LoadDataTemplate()
            {
                var nameLabel = new Label { LineBreakMode = LineBreakMode.TailTruncation, Margin = new Thickness(20, 17, 10, 10), TextColor = Color.FromHex("#4B4B4B"), FontSize = 16, AutomationId = "LanguageNameText" };
                nameLabel.SetBinding(Label.TextProperty, "LanguageName");
                nameLabel.SetBinding(Label.FontAttributesProperty, "FontWeight");
                var cell = new StackLayout { BackgroundColor = Color.White };
                cell.Children.Add(nameLabel);
                // A one-unit line, inset 10 on each side, serves as the row divider.
                cell.Children.Add(new BoxView { HeightRequest = 1, BackgroundColor = Color.FromHex("#ECECEC"), Margin = new Thickness(10, 0) });
                return new ViewCell { AutomationId = "LanguageiewCell", View = cell };
            }
        }
    }
}
