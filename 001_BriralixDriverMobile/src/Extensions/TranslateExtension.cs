using System;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Briralix.DriverMobile.Extensions
{
    /// <summary>
    /// Translates a key in XAML ({ext:Translate key} or {ext:Translate Text=key}) and in code, in
    /// the culture the app shows. The text comes from the app's resource table (AppResources); a
    /// key with no entry there is shown as the key itself.
    /// </summary>
    [ContentProperty("Text")]
    public class TranslateExtension : IMarkupExtension
    {
        /// <summary>
        /// The culture texts are shown in. It starts as the device's culture; the language the
        /// driver picks replaces it.
        /// </summary>
        public static CultureInfo CultureInfo { get; set; } = System.Globalization.CultureInfo.CurrentUICulture;

        /// <summary>The key to translate.</summary>
        public string Text { get; set; }

        /// <summary>Goes back to the device's culture.</summary>
        public static void ResetCultureInfo()
        {
            CultureInfo = System.Globalization.CultureInfo.CurrentUICulture;
        }

        /// <summary>
        /// The text of the key in the culture, read from the app's resource table; the key itself
        /// where the table has no entry for it.
        /// </summary>
        public static string GetTranslation(string key, CultureInfo culture)
        {
            if (string.IsNullOrEmpty(key))
            {
                return key;
            }
            return AppResources.ResourceManager?.GetString(key, culture) ?? key;
        }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            return GetTranslation(Text, CultureInfo);
        }
    }

    /// <summary>
    /// key.GetTranslation(culture): the same lookup as TranslateExtension.GetTranslation.
    /// </summary>
    public static class TranslationExtensions
    {
        public static string GetTranslation(this string key, CultureInfo culture)
        {
            return TranslateExtension.GetTranslation(key, culture);
        }
    }
}
