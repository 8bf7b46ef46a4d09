/*
 * Wraps one entry text string in an object whose property stays settable after construction.
 */
namespace Briralix.DriverMobile.Views
{
    public class AutoSuggestInvokeCall
    {
        public string EntryText { get; set; }

        public AutoSuggestInvokeCall(string entryText)
        {
            EntryText = entryText;
        }
    }
}
