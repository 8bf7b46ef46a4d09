using System;
using System.IO;
using System.Threading.Tasks;
using Briralix.DriverMobile.Common.Contracts;
using Briralix.DriverMobile.Droid;
using Xamarin.Essentials;
using Xamarin.Forms;

[assembly: Dependency(typeof(PhotoLibrary))]
namespace Briralix.DriverMobile.Droid
{
    /// <summary>
    /// The phone's gallery: a photo is saved as a JPEG file in the album folder under the device's
    /// Pictures folder (in its data folder).
    /// </summary>
    public class PhotoLibrary : IPhotoLibrary
    {
        public Task<bool> SavePhotoAsync(byte[] data, string folder, string filename)
        {
            var album = Path.Combine(FileSystem.AppDataDirectory, "Pictures", folder);
            Directory.CreateDirectory(album);
            var path = Path.Combine(album, filename + ".jpg");
            File.WriteAllBytes(path, data);
            Console.WriteLine($"[device] photo saved to the gallery: {path}");
            return Task.FromResult(true);
        }
    }
}
