// Part of the phone stand-in: prints what the screen shows, the page on top (or the popup above
// it) with its title, texts, fields, buttons, switches, list rows (or what an empty list shows),
// maps (their centre and pins) and carousels (the page shown), then any open alert.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Briralix.DriverMobile.CustomElements;
using CarouselView.FormsPlugin.Abstractions;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;

namespace Phone
{
    public static class ScreenPrinter
    {
        /// <summary>The page the user sees and touches: the top popup, else the page on top.</summary>
        public static Page TopPage =>
            (Page)PopupNavigation.Instance.PopupStack.LastOrDefault() ?? Screen.TopPage;

        public static string Print()
        {
            Screen.Refresh();
            var text = new StringBuilder();
            var page = TopPage;
            if (page == null)
                return "(no page)";
            var kind = PopupNavigation.Instance.PopupStack.Count > 0 ? "popup " : "";
            text.AppendLine($"==== {kind}{page.GetType().Name}{(string.IsNullOrEmpty(page.Title) ? "" : ": " + page.Title)} ====");
            var tabs = Screen.Shown.OfType<TabbedPage>().LastOrDefault();
            if (tabs != null && kind.Length == 0)
                text.AppendLine("tabs: " + string.Join(" | ", tabs.Children.Select(c => c == tabs.CurrentPage ? "[" + c.Title + "]" : c.Title)));
            foreach (var line in Tree.Lines(page))
                text.AppendLine(line);
            if (Briralix.DriverMobile.Droid.LoadingPageService.IsShowing)
                text.AppendLine("(loading)");
            switch (Dialogs.Current)
            {
                case AlertArguments alert:
                    text.AppendLine($"!! alert: {alert.Title} | {alert.Message} |{(alert.Accept == null ? "" : " [" + alert.Accept + "]")}{(alert.Cancel == null ? "" : " [" + alert.Cancel + "]")}");
                    break;
                case ActionSheetArguments sheet:
                    text.AppendLine($"!! choose: {sheet.Title} | {string.Join(" ", sheet.Buttons.Select(b => "[" + b + "]"))}{(sheet.Cancel == null ? "" : " [" + sheet.Cancel + "]")}");
                    break;
                case PromptArguments prompt:
                    text.AppendLine($"!! prompt: {prompt.Title} | {prompt.Message} | [{prompt.Accept}] [{prompt.Cancel}]");
                    break;
            }
            return text.ToString().TrimEnd();
        }
    }

    /// <summary>The visible elements of a page, as the phone prints and touches them.</summary>
    public static class Tree
    {
        public static IEnumerable<string> Lines(Element root)
        {
            foreach (var element in Visible(root))
            {
                var line = Describe(element);
                if (line != null)
                    yield return line;
            }
        }

        /// <summary>Each visible element, in order, list rows included.</summary>
        public static IEnumerable<Element> Visible(Element root)
        {
            if (root is VisualElement visual && !visual.IsVisible)
                yield break;
            yield return root;
            IEnumerable<Element> children = root.LogicalChildren;
            if (root is ListView list)
                children = Rows(list).Select(cell => cell is ViewCell viewCell ? (Element)viewCell.View : cell);
            else if (root is ItemsView items)
                children = Rows(items);
            foreach (var child in children.Where(c => c != null).ToList())
                foreach (var element in Visible(child))
                    yield return element;
        }

        public static IList<Cell> Rows(ListView list) =>
            ((ITemplatedItemsView<Cell>)list).TemplatedItems.Cast<Cell>().ToList();

        /// <summary>A collection view has no renderer here, so its rows are made from its template; with no items, its EmptyView.</summary>
        public static IList<Element> Rows(ItemsView items)
        {
            var rows = new List<Element>();
            if (items.ItemsSource?.Cast<object>().Any() != true)
            {
                var empty = items.EmptyViewTemplate?.CreateContent() as View ?? items.EmptyView as View
                    ?? (items.EmptyView is string text ? new Label { Text = text } : null);
                if (empty != null)
                {
                    if (items.EmptyViewTemplate != null)
                        empty.BindingContext = items.EmptyView;
                    empty.Parent = items;
                    rows.Add(empty);
                }
                return rows;
            }
            if (items.ItemTemplate == null)
                return rows;
            foreach (var item in items.ItemsSource)
            {
                var template = items.ItemTemplate is DataTemplateSelector selector ? selector.SelectTemplate(item, items) : items.ItemTemplate;
                if (template.CreateContent() is View view)
                {
                    view.BindingContext = item;
                    view.Parent = items;
                    rows.Add(view);
                }
            }
            return rows;
        }

        public static string Text(Element element)
        {
            switch (element)
            {
                case Label label: return label.FormattedText?.ToString() ?? label.Text;
                case Button button: return button.Text;
                case TextCell cell: return cell.Text + (string.IsNullOrEmpty(cell.Detail) ? "" : " " + cell.Detail);
                case Span span: return span.Text;
                case Image image when Tappable(image): return Name(image.Source);
                default: return null;
            }
        }

        public static bool Tappable(Element element) =>
            element is Button || element is ImageButton ||
            (element is View view && view.GestureRecognizers.OfType<TapGestureRecognizer>().Any());

        static string Describe(Element element)
        {
            var tap = Tappable(element) && !(element is Button) ? "[tap] " : "";
            switch (element)
            {
                case Button button: return $"[button] {button.Text}";
                case ImageButton image: return $"[button] {Name(image.Source)}";
                case Label label when !string.IsNullOrWhiteSpace(Text(label)): return tap + Text(label);
                case Entry entry: return $"[field {entry.Placeholder}] {(entry.IsPassword ? new string('*', entry.Text?.Length ?? 0) : entry.Text)}";
                case Editor editor: return $"[field {editor.Placeholder}] {editor.Text}";
                case SearchBar search: return $"[field {search.Placeholder}] {search.Text}";
                case Switch toggle: return $"[switch] {(toggle.IsToggled ? "on" : "off")}";
                case CheckBox check: return $"[check] {(check.IsChecked ? "x" : " ")}";
                case Picker picker: return $"[picker {picker.Title}] {(picker.SelectedIndex >= 0 && picker.SelectedIndex < picker.Items.Count ? picker.Items[picker.SelectedIndex] : "")}";
                case DatePicker date: return $"[date] {date.Date:yyyy-MM-dd}";
                case TimePicker time: return $"[time] {time.Time}";
                case TextCell cell: return "- " + Text(cell);
                case Xamarin.Forms.Maps.Map map:
                    return $"[map] centre {At(map.VisibleRegion?.Center.Latitude, map.VisibleRegion?.Center.Longitude)}"
                        + string.Concat(Markers(map).Select(p => $"\n  pin {p.Label}{(string.IsNullOrEmpty(p.Label) ? "" : " ")}at {At(p.Position.Latitude, p.Position.Longitude)}"));
                case Xamarin.Forms.GoogleMaps.Map map:
                    return $"[map] centre {At(map.CameraPosition?.Target.Latitude, map.CameraPosition?.Target.Longitude)}"
                        + string.Concat(map.Pins.Where(p => p.IsVisible).Select(p => $"\n  pin {p.Label}{(string.IsNullOrEmpty(p.Label) ? "" : " ")}at {At(p.Position.Latitude, p.Position.Longitude)}"));
                case CarouselViewControl carousel when carousel.ItemsSource != null:
                    return $"[carousel] page {carousel.Position + 1} of {carousel.ItemsSource.Cast<object>().Count()}";
                case Image image when tap.Length > 0: return $"{tap}image {Name(image.Source)}";
                default: return tap.Length > 0 && !Visible(element).Skip(1).Any(e => Text(e) != null) ? tap + element.GetType().Name : null;
            }
        }

        /// <summary>A map's pins, and the markers the app's own maps keep beside them for their Android renderers to draw.</summary>
        static IEnumerable<Xamarin.Forms.Maps.Pin> Markers(Xamarin.Forms.Maps.Map map) =>
            map.Pins.Union(((map as CustomMap)?.CustomPins?.Select(p => p.Pin)
                ?? (map as CustomAmenitiesMap)?.CustomAmenitiesPins?.Select(p => p.Pin)
                ?? (map as CustomFuelDetailMap)?.CustomFuelPins?.Select(p => p.Pin)
                ?? Enumerable.Empty<Xamarin.Forms.Maps.Pin>()).Where(p => p != null));

        static string At(double? latitude, double? longitude) =>
            latitude == null ? "none" : string.Format(CultureInfo.InvariantCulture, "{0:0.####}, {1:0.####}", latitude, longitude);

        static string Name(ImageSource source) => (source as FileImageSource)?.File ?? source?.ToString();
    }
}
