// Stand-in for Prism.Plugin.Popups (Prism.Plugin.Popups): navigating to a PopupPage pushes it on
// Rg.Plugins.Popup's popup stack instead of a navigation stack, and going back from it takes it off.
using System.Linq;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace Prism.Plugin.Popups
{
    public static class PopupPageNavigation
    {
        /// <summary>The popup on top; null when no popup is shown.</summary>
        public static Page TopPopup => PopupNavigation.Instance.PopupStack.LastOrDefault();

        public static bool IsPopup(Page page) => page is PopupPage;

        public static Task PushAsync(Page page, bool animated) => PopupNavigation.Instance.PushAsync((PopupPage)page, animated);

        /// <summary>Removes the page from the popup stack; false when it is not on it.</summary>
        public static async Task<bool> PopAsync(Page page, bool animated)
        {
            if (!(page is PopupPage popup) || !PopupNavigation.Instance.PopupStack.Contains(popup))
            {
                return false;
            }
            await PopupNavigation.Instance.RemovePageAsync(popup, animated);
            return true;
        }

        public static Task PopAllAsync() => PopupNavigation.Instance.PopAllAsync(false);
    }
}
