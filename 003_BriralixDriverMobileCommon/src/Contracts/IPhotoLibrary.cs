/*
 * Saves image bytes under a folder and file name, reporting the outcome as a bool.
 */
using System.Threading.Tasks;

namespace Briralix.DriverMobile.Common.Contracts
{
    public interface IPhotoLibrary
    {
        Task<bool> SavePhotoAsync(byte[] data, string folder, string filename);
    }
}
