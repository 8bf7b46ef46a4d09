// Stand-in for how Xamarin.Forms.Platform.Android shows a page's alerts, action sheets and
// prompts: they are kept open here, newest last, until the phone answers them.
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Android
{
    public static class Dialogs
    {
        private static readonly List<object> open = new List<object>();

        /// <summary>The dialog on top: an AlertArguments, ActionSheetArguments or PromptArguments.</summary>
        public static object Current => open.LastOrDefault();

        /// <summary>A newly loaded app shows none of the alerts its predecessor's pages left open.</summary>
        internal static void Clear() => open.Clear();

        internal static void Listen()
        {
            MessagingCenter.Subscribe<Page, AlertArguments>(open, Page.AlertSignalName, (page, args) => open.Add(args));
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(open, Page.ActionSheetSignalName, (page, args) => open.Add(args));
            MessagingCenter.Subscribe<Page, PromptArguments>(open, Page.PromptSignalName, (page, args) => open.Add(args));
        }

        /// <summary>
        /// Answers the dialog on top with one of its buttons (a prompt takes the text typed, or its
        /// cancel button); false when that is not one of its answers.
        /// </summary>
        public static bool Answer(string answer)
        {
            switch (Current)
            {
                case AlertArguments alert when answer == alert.Accept || answer == alert.Cancel:
                    open.Remove(alert);
                    alert.SetResult(answer == alert.Accept);
                    return true;
                case ActionSheetArguments sheet when sheet.Buttons.Contains(answer) || answer == sheet.Cancel || answer == sheet.Destruction:
                    open.Remove(sheet);
                    sheet.SetResult(answer);
                    return true;
                case PromptArguments prompt:
                    open.Remove(prompt);
                    prompt.SetResult(answer == prompt.Cancel ? null : answer);
                    return true;
                default:
                    return false;
            }
        }
    }
}
