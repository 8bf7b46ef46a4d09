// Stand-in for Xamarin.Essentials (device APIs): MainThread, the Xamarin.Forms main thread of the
// phone stand-in.
using System;

namespace Xamarin.Essentials
{
    public static class MainThread
    {
        public static void BeginInvokeOnMainThread(Action action) => Xamarin.Forms.Device.BeginInvokeOnMainThread(action);
    }
}
