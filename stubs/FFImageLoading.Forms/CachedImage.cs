// Stand-in for FFImageLoading.Forms: CachedImage, an Image whose Source text is read by this
// library's ImageSourceConverter (so "resource://..." names an embedded resource) and which keeps
// the transformations set on it. The stand-in platform draws no pixels, so they are kept as given.
using System.Collections.Generic;
using FFImageLoading.Work;
using Xamarin.Forms;

namespace FFImageLoading.Forms
{
    public class CachedImage : Image
    {
        /// <summary>
        /// Image's own Source property, declared again here so that XAML finds Source on this class
        /// and converts its text with this library's converter.
        /// </summary>
        public static new readonly BindableProperty SourceProperty = Image.SourceProperty;

        [TypeConverter(typeof(ImageSourceConverter))]
        public new ImageSource Source
        {
            get => (ImageSource)GetValue(SourceProperty);
            set => SetValue(SourceProperty, value);
        }

        public List<ITransformation> Transformations { get; } = new List<ITransformation>();
    }
}
