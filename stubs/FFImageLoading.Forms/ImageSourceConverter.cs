// Stand-in for FFImageLoading.Forms: ImageSourceConverter. "resource://Name" is the embedded
// resource Name of whichever loaded assembly holds it, read when the image is loaded; any other
// text goes as Xamarin.Forms reads it (a URI, else a file).
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Xamarin.Forms;

namespace FFImageLoading.Forms
{
    public class ImageSourceConverter : TypeConverter
    {
        private const string ResourceScheme = "resource://";

        public override object ConvertFromInvariantString(string value)
        {
            if (value == null)
                return null;
            value = value.Trim();
            if (value.StartsWith(ResourceScheme, StringComparison.OrdinalIgnoreCase))
            {
                var name = value.Substring(ResourceScheme.Length);
                return ImageSource.FromStream(() => OpenResource(name));
            }
            return new Xamarin.Forms.ImageSourceConverter().ConvertFromInvariantString(value);
        }

        /// <summary>The resource's stream, or null (nothing to show) when no loaded assembly holds it.</summary>
        private static Stream OpenResource(string name)
        {
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic))
            {
                string[] names;
                try
                {
                    names = assembly.GetManifestResourceNames();
                }
                catch (NotSupportedException)
                {
                    continue;
                }
                if (names.Contains(name))
                    return assembly.GetManifestResourceStream(name);
            }
            return null;
        }
    }
}
