using System;
using Briralix.DriverMobile.Droid;
using Briralix.DriverMobile.Services.Contracts;
using Xamarin.Forms;

[assembly: Dependency(typeof(OpenApp))]
namespace Briralix.DriverMobile.Droid
{
    /// <summary>
    /// Other apps: the paperwork app (Transflo) is not installed on the phone, so it cannot be
    /// opened; opening a store page is printed.
    /// </summary>
    public class OpenApp : IOpenApp
    {
        public bool OpenExternalApp()
        {
            return new CheckApplicationInstallationStatus().CheckIfApplicationIsInstalled(null, "com.transflo.mobile");
        }

        public void OpenAppstoreApp(string playStorePath)
        {
            Console.WriteLine($"[device] open the store page of {playStorePath}");
        }

        public void OpenAppstoreAppReviewPage(string appStorePath)
        {
            Console.WriteLine($"[device] open the store review page of {appStorePath}");
        }
    }
}
