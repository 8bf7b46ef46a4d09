using System;
using System.Linq;
using System.Reflection;
using System.Resources;
using Briralix.DriverMobile.Extensions;

namespace Briralix.DriverMobile
{
    /// <summary>
    /// The app's resource table (Resources/Strings/AppResources.resx, embedded in the assembly),
    /// read in TranslateExtension.CultureInfo. The table holds only the colours and image names the
    /// code reads; a member with no entry (the texts) gives its own name, as a translation key
    /// does.
    /// </summary>
    public static class AppResources
    {
        private const string TableSuffix = ".AppResources.resources";

        /// <summary>
        /// Reads the embedded table, whatever folder-derived name the build gave it; null when the
        /// assembly carries no table.
        /// </summary>
        public static ResourceManager ResourceManager { get; } = CreateResourceManager();

        public static string ButtonTextInbound => Get(nameof(ButtonTextInbound));
        public static string ButtonTextOutbound => Get(nameof(ButtonTextOutbound));
        public static string ButtonTextSelectOutbound => Get(nameof(ButtonTextSelectOutbound));
        public static string CheckPurpleImagePath => Get(nameof(CheckPurpleImagePath));
        public static string CheckResultsImagePath => Get(nameof(CheckResultsImagePath));
        public static string TriangleOutboundImagePath => Get(nameof(TriangleOutboundImagePath));
        public static string ColorLightPurple => Get(nameof(ColorLightPurple));
        public static string ColorPink => Get(nameof(ColorPink));
        public static string ColorRedPrimary => Get(nameof(ColorRedPrimary));
        public static string ColorWhiteBackground => Get(nameof(ColorWhiteBackground));
        public static string DarkGrayMobileColor => Get(nameof(DarkGrayMobileColor));
        public static string aPPROVED8896 => Get(nameof(aPPROVED8896));
        public static string pENDING8945 => Get(nameof(pENDING8945));
        public static string back => Get(nameof(back));

        private static string Get(string key)
        {
            return TranslateExtension.GetTranslation(key, TranslateExtension.CultureInfo);
        }

        private static ResourceManager CreateResourceManager()
        {
            var assembly = typeof(AppResources).GetTypeInfo().Assembly;
            var name = assembly.GetManifestResourceNames().FirstOrDefault(n => n.EndsWith(TableSuffix, StringComparison.Ordinal));
            return name == null ? null : new ResourceManager(name.Substring(0, name.Length - ".resources".Length), assembly);
        }
    }
}
