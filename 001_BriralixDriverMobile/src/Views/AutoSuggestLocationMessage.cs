/*
 * Pairs an event name with an entry text in one settable object.
 */
namespace Briralix.DriverMobile.Views
{
    public class AutoSuggestLocationMessage
    {
        public string EventName { get; set; }
        public string EntryText { get; set; }
        /// <summary>
        /// Stores both arguments as given, event name first, then entry text.
        /// </summary>
        public AutoSuggestLocationMessage(string eventName, string entryText)
        {
            EventName = eventName;
            EntryText = entryText;
        }
    }
}
