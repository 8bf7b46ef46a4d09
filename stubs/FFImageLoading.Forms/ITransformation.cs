// Stand-in for FFImageLoading (FFImageLoading.Work): ITransformation, what CachedImage.Transformations
// holds; the transformations themselves are in FFImageLoading.Transformations.
namespace FFImageLoading.Work
{
    public interface ITransformation
    {
    }
}
