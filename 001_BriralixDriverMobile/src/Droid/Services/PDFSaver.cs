using System;
using System.IO;
using System.Threading.Tasks;
using Briralix.DriverMobile.Common.Contracts;
using Briralix.DriverMobile.Droid;
using Xamarin.Essentials;
using Xamarin.Forms;

[assembly: Dependency(typeof(PDFSaver))]
namespace Briralix.DriverMobile.Droid
{
    /// <summary>
    /// Saves a PDF: a download goes to the device's Download folder, anything else to the app's
    /// cache (to be shown or shared); answers the file's path.
    /// </summary>
    public class PDFSaver : IPDFSaver
    {
        public Task<string> SaveFiles(string filename, byte[] bytes, bool isDownloadFile = false)
        {
            var folder = isDownloadFile ? Path.Combine(FileSystem.AppDataDirectory, "Download") : FileSystem.CacheDirectory;
            Directory.CreateDirectory(folder);
            var path = Path.Combine(folder, filename);
            File.WriteAllBytes(path, bytes ?? new byte[0]);
            if (isDownloadFile)
            {
                Console.WriteLine($"[device] downloaded {path}");
            }
            return Task.FromResult(path);
        }
    }
}
