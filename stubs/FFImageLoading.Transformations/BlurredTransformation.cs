// Stand-in for FFImageLoading.Transformations: BlurredTransformation, a blur of the given radius
// asked of a CachedImage. The stand-in platform draws no pixels, so it is kept as a plain value.
using FFImageLoading.Work;

namespace FFImageLoading.Transformations
{
    public class BlurredTransformation : ITransformation
    {
        public double Radius { get; set; }
    }
}
