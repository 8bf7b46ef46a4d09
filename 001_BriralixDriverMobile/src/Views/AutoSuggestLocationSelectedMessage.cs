/*
 * Holds an event name and an entry text, with the same shape as AutoSuggestLocationMessage.
 */
namespace Briralix.DriverMobile.Views
{
    public class AutoSuggestLocationSelectedMessage
    {
        public string EventName { get; set; }
        public string EntryText { get; set; }
        /// <summary>
        /// Assigns both arguments directly without checks, so null or empty strings are kept as
        /// passed.
        /// </summary>
        public AutoSuggestLocationSelectedMessage(string eventName, string entryText)
        {
            EventName = eventName;
            EntryText = entryText;
        }
    }
}
