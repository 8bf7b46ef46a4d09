// Stand-in for Xamarin.Essentials (device APIs): MediaPicker. The camera and the gallery of the
// phone stand-in hand back the picture the phone has set (the "picture" path of device.json, see DeviceState);
// with none set, the capture is cancelled: null, as when the user closes the camera.
using System;
using System.IO;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public class FileResult
    {
        public FileResult(string fullPath)
        {
            FullPath = fullPath ?? throw new ArgumentNullException(nameof(fullPath));
        }

        public string FullPath { get; }

        public string FileName => Path.GetFileName(FullPath);

        public Task<Stream> OpenReadAsync() => Task.FromResult<Stream>(File.OpenRead(FullPath));
    }

    public static class MediaPicker
    {
        public static bool IsCaptureSupported => true;

        public static Task<FileResult> CapturePhotoAsync()
        {
            var path = DeviceState.ReadPicture();
            return Task.FromResult(path == null ? null : new FileResult(path));
        }

        /// <summary>The gallery of the phone stand-in offers the same picture; none set, the pick is cancelled.</summary>
        public static Task<FileResult> PickPhotoAsync() => CapturePhotoAsync();
    }
}
