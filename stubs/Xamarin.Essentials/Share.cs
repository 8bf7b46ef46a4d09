// Stand-in for Xamarin.Essentials (device APIs): Share. The phone stand-in has no apps to share
// with, so it prints what would be shared on the console.
using System;
using System.Drawing;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public class ShareTextRequest
    {
        public string Title { get; set; }
        public string Subject { get; set; }
        public string Text { get; set; }
        public string Uri { get; set; }
    }

    public class ShareFile
    {
        public ShareFile(string fullPath)
        {
            FullPath = fullPath ?? throw new ArgumentNullException(nameof(fullPath));
        }

        public string FullPath { get; }
    }

    public class ShareFileRequest
    {
        public string Title { get; set; }
        public ShareFile File { get; set; }

        /// <summary>Where a tablet's share sheet would point; a phone ignores it.</summary>
        public Rectangle PresentationSourceBounds { get; set; }
    }

    public static class Share
    {
        public static Task RequestAsync(ShareTextRequest request)
        {
            if (request == null)
                throw new ArgumentNullException(nameof(request));
            Console.WriteLine("[device] share " + Join(request.Title, request.Subject, request.Text, request.Uri));
            return Task.CompletedTask;
        }

        public static Task RequestAsync(ShareFileRequest request)
        {
            if (request?.File == null)
                throw new ArgumentNullException(nameof(request));
            Console.WriteLine("[device] share " + Join(request.Title, "file " + request.File.FullPath));
            return Task.CompletedTask;
        }

        private static string Join(params string[] parts) =>
            string.Join(" | ", Array.FindAll(parts, p => !string.IsNullOrEmpty(p)));
    }
}
