// Part of the phone stand-in: the commands a user (or a script) gives the phone, done on the UI
// loop as touches and typing would be, and the device settings the stand-ins read.
using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using Briralix.DriverMobile.Droid;
using Briralix.DriverMobile.Services.Contracts;
using CarouselView.FormsPlugin.Abstractions;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace Phone
{
    public static class Commands
    {
        public const string Help = "commands: tap <text or image file> | type <field> <text> | type date|time [n] <value> | row <n> | tab <title> | pick [n] <item> | swipe left|right | answer <button> | back | location <lat> <lon> | network on|off | picture <file> | say <words> | quit";

        public static string Run(string command)
        {
            var parts = command.Split(new[] { ' ' }, 2);
            var rest = parts.Length > 1 ? parts[1].Trim() : "";
            try
            {
                switch (parts[0])
                {
                    case "tap": return Tap(rest);
                    case "type": return Type(rest);
                    case "row": return Row(rest);
                    case "tab": return Tab(rest);
                    case "pick": return Pick(rest);
                    case "swipe": return Swipe(rest);
                    case "answer": return Dialogs.Answer(rest) ? "" : "no such answer: " + rest;
                    case "back": return Back();
                    case "location": return Location(rest);
                    case "network": return SetDevice("online", rest == "on") + "network " + rest;
                    case "picture": return SetDevice("picture", Path.GetFullPath(rest)) + "picture " + rest;
                    case "say": return Say(rest);
                    default: return Help;
                }
            }
            catch (Exception ex)
            {
                return "error: " + ex.Message;
            }
        }

        static Page Top => ScreenPrinter.TopPage;

        /// <summary>Touches the first visible button, tappable view or switch whose text (or x:Name) is the one given.</summary>
        static string Tap(string text)
        {
            var elements = Tree.Visible(Top).ToList();
            bool Matches(Element e) => string.Equals(Tree.Text(e)?.Trim(), text, StringComparison.OrdinalIgnoreCase);
            var target = elements.FirstOrDefault(e => e is Button && Matches(e))
                ?? elements.FirstOrDefault(e => Tree.Tappable(e) && Tree.Visible(e).Any(Matches))
                ?? elements.LastOrDefault(e => Tree.Tappable(e) && Tree.Visible(e).Any(x => Tree.Text(x)?.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0))
                // A tappable view with no text (an edit pencil in a frame), by the kind the screen shows ("[tap] Frame").
                ?? elements.LastOrDefault(e => Tree.Tappable(e) && e.GetType().Name == text)
                // A text-less button laid over a row, by the page's name for it (x:Name), also one of a control's template.
                ?? elements.FirstOrDefault(e => Tree.Tappable(e) && (e == Top.FindByName(text) || e.StyleId == text));
            switch (target)
            {
                case Button button:
                    ((IButtonController)button).SendClicked();
                    return "";
                case ImageButton image:
                    ((IButtonController)image).SendClicked();
                    return "";
                case View view:
                    foreach (var gesture in view.GestureRecognizers.OfType<TapGestureRecognizer>().ToList())
                        gesture.SendTapped(view);
                    return "";
            }
            var toggle = elements.OfType<Switch>().FirstOrDefault();
            if (text == "switch" && toggle != null)
            {
                toggle.IsToggled = !toggle.IsToggled;
                return "";
            }
            return "nothing to tap: " + text;
        }

        /// <summary>Types into the field whose placeholder is given, or into the field with that number.</summary>
        static string Type(string rest)
        {
            // "type date 2026-12-13" and "type time 14:30" set the first date or time picker shown;
            // "type date 2 2026-12-15" the second one.
            if (rest.StartsWith("date ") && Numbered<DatePicker>(rest.Substring(5), out var date) is DatePicker datePicker)
            {
                datePicker.Date = DateTime.Parse(date, System.Globalization.CultureInfo.InvariantCulture);
                return "";
            }
            if (rest.StartsWith("time ") && Numbered<TimePicker>(rest.Substring(5), out var time) is TimePicker timePicker)
            {
                timePicker.Time = TimeSpan.Parse(time, System.Globalization.CultureInfo.InvariantCulture);
                return "";
            }
            var fields = Tree.Visible(Top).OfType<InputView>().ToList();
            var field = fields.FirstOrDefault(f => rest.StartsWith(Placeholder(f) + " ", StringComparison.OrdinalIgnoreCase) && Placeholder(f).Length > 0);
            string text;
            if (field != null)
                text = rest.Substring(Placeholder(field).Length + 1);
            else
            {
                var split = rest.Split(new[] { ' ' }, 2);
                if (!int.TryParse(split[0], out var number) || number < 1 || number > fields.Count)
                    return "no such field: " + rest;
                field = fields[number - 1];
                text = split.Length > 1 ? split[1] : "";
            }
            field.Text = text;
            if (field is Entry entry)
                ((IEntryController)entry).SendCompleted();
            return "";
        }

        /// <summary>The picker of that number (from 1) when the text starts with one, else the first; value is what follows.</summary>
        static T Numbered<T>(string rest, out string value) where T : View
        {
            var split = rest.Split(new[] { ' ' }, 2);
            var number = split.Length > 1 && int.TryParse(split[0], out var n) ? n : 0;
            value = number > 0 ? split[1] : rest;
            return Tree.Visible(Top).OfType<T>().Skip(Math.Max(number - 1, 0)).FirstOrDefault();
        }

        static string Placeholder(InputView field) => (field as Entry)?.Placeholder ?? (field as Editor)?.Placeholder ?? (field as SearchBar)?.Placeholder ?? "";

        /// <summary>Switches the tabs shown to the one with that title.</summary>
        static string Tab(string title)
        {
            var tabs = Screen.Shown.OfType<TabbedPage>().LastOrDefault();
            var page = tabs?.Children.FirstOrDefault(c => string.Equals(c.Title, title, StringComparison.OrdinalIgnoreCase));
            if (page == null)
                return "no tab " + title;
            tabs.CurrentPage = page;
            return "";
        }

        /// <summary>Chooses the item shown with that text in the first picker on the page ("pick 2 4": item 4 of the second).</summary>
        static string Pick(string rest)
        {
            // A picker's Items are the texts it shows, its ItemDisplayBinding's for an ItemsSource.
            var picker = Numbered<Picker>(rest, out var item);
            var index = picker?.Items.ToList().FindIndex(i => string.Equals(i, item, StringComparison.OrdinalIgnoreCase)) ?? -1;
            if (index < 0)
                return "nothing to pick: " + item;
            picker.SelectedIndex = index;
            return "";
        }

        /// <summary>Swipes the first carousel on the page: left to its next page, right to the one before.</summary>
        static string Swipe(string direction)
        {
            var carousel = Tree.Visible(Top).OfType<CarouselViewControl>().FirstOrDefault();
            var position = (carousel?.Position ?? -1) + (direction == "left" ? 1 : direction == "right" ? -1 : 0);
            if (carousel == null || position == carousel.Position || position < 0 || position >= carousel.ItemsSource.Cast<object>().Count())
                return "nothing to swipe " + direction;
            carousel.Position = position;
            return "";
        }

        /// <summary>Picks row n (from 1) of the first list on the page.</summary>
        static string Row(string rest)
        {
            if (!int.TryParse(rest, out var n) || n < 1)
                return "row <n>";
            var list = Tree.Visible(Top).FirstOrDefault(e => e is ListView || e is CollectionView);
            switch (list)
            {
                case ListView listView:
                    var cells = Tree.Rows(listView);
                    if (n > cells.Count) return "no row " + n;
                    listView.NotifyRowTapped(0, n - 1, cells[n - 1]);
                    return "";
                case CollectionView collection:
                    var item = collection.ItemsSource?.Cast<object>().Skip(n - 1).FirstOrDefault();
                    if (item == null) return "no row " + n;
                    collection.SelectedItem = item;
                    return "";
                default:
                    return "no list on this page";
            }
        }

        /// <summary>The back button: the page may handle it; else the popup, modal page or pushed page goes.</summary>
        static string Back()
        {
            var popup = PopupNavigation.Instance.PopupStack.LastOrDefault();
            if (popup != null)
            {
                if (!popup.SendBackButtonPressed())
                    PopupNavigation.Instance.PopAsync();
                return "";
            }
            var application = Screen.Application;
            var modal = application.MainPage.Navigation.ModalStack.LastOrDefault();
            if (modal != null)
            {
                if (!modal.SendBackButtonPressed())
                    application.MainPage.Navigation.PopModalAsync();
                return "";
            }
            return application.MainPage.SendBackButtonPressed() ? "" : "(the app would close)";
        }

        /// <summary>Speaks the words to the device's speech recognizer, which hears them while it listens.</summary>
        static string Say(string words)
        {
            return DependencyService.Get<ISpeechToText>() is SpeechToText speech && speech.Hear(words) ? "" : "nobody is listening";
        }

        static string Location(string rest)
        {
            var split = rest.Split(' ');
            if (split.Length != 2 || !double.TryParse(split[0], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var latitude)
                || !double.TryParse(split[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var longitude))
                return "location <lat> <lon>";
            SetDevice("latitude", latitude);
            return SetDevice("longitude", longitude) + $"location {latitude} {longitude}";
        }

        /// <summary>Writes one value of device.json, which the device stand-ins read.</summary>
        static string SetDevice(string key, JToken value)
        {
            var path = Path.Combine(FileSystem.AppDataDirectory, "device.json");
            var state = File.Exists(path) ? JObject.Parse(File.ReadAllText(path)) : new JObject();
            state[key] = value;
            File.WriteAllText(path + ".tmp", state.ToString());
            File.Move(path + ".tmp", path, true);
            return "";
        }
    }
}
