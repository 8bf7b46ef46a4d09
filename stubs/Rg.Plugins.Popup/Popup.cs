// Stand-in for Rg.Plugins.Popup: Popup.Init, called by the Android start. On a device it hooks the
// popup layer into the activity; here the popups live in PopupNavigation alone, so there is nothing
// to hook. The activity is taken as object: this assembly does not see the Android stand-in.
namespace Rg.Plugins.Popup
{
    public static class Popup
    {
        public static void Init(object context)
        {
        }
    }
}
