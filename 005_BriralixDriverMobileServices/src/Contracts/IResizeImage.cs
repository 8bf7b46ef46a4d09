/*
 * Declares a resize that takes image bytes and returns bytes.
 */
namespace Briralix.DriverMobile.Services.Contracts
{
    public interface IResizeImage
    {
        byte[] ResizeImage(byte[] imageData);
    }
}
