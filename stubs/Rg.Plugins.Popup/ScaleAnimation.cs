// Stand-in for Rg.Plugins.Popup (Rg.Plugins.Popup.Animations): ScaleAnimation, the settings of a
// popup's scale-and-move animation, kept as plain values (the stand-in has no screen to animate).
using Rg.Plugins.Popup.Converters.TypeConverters;
using Rg.Plugins.Popup.Enums;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Animations
{
    public class ScaleAnimation
    {
        public MoveAnimationOptions PositionIn { get; set; }
        public MoveAnimationOptions PositionOut { get; set; }
        public double ScaleIn { get; set; }
        public double ScaleOut { get; set; }

        /// <summary>Milliseconds.</summary>
        [TypeConverter(typeof(UintTypeConverter))]
        public uint DurationIn { get; set; }

        /// <summary>Milliseconds.</summary>
        [TypeConverter(typeof(UintTypeConverter))]
        public uint DurationOut { get; set; }

        public Easing EasingIn { get; set; }
        public Easing EasingOut { get; set; }
        public bool HasBackgroundAnimation { get; set; }
    }
}
