// Stand-in for Rg.Plugins.Popup (Rg.Plugins.Popup.Enums): where a popup animation starts and ends.
namespace Rg.Plugins.Popup.Enums
{
    public enum MoveAnimationOptions
    {
        Center,
        Bottom
    }
}
