// Stand-in for Prism's IDeviceService and DeviceService (Prism.Services): the device calls the
// view models make, on Xamarin.Forms' Device.
using System;
using Xamarin.Forms;

namespace Prism.Services
{
    public interface IDeviceService
    {
        /// <summary>Opens a link (web page, map, mail) with the device's handler.</summary>
        void OpenUri(Uri uri);
    }

    public class DeviceService : IDeviceService
    {
        public void OpenUri(Uri uri) => Device.OpenUri(uri);
    }
}
