// Stand-in for FFImageLoading.Svg.Forms: SvgCachedImage, a CachedImage whose source is an SVG
// (mostly "resource://...svg"). The stand-in platform draws nothing, so it needs nothing beyond
// CachedImage.
using FFImageLoading.Forms;

namespace FFImageLoading.Svg.Forms
{
    public class SvgCachedImage : CachedImage
    {
    }
}
