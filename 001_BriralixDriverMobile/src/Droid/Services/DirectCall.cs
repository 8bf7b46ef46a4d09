using Briralix.DriverMobile.Droid;
using Briralix.DriverMobile.Services.Contracts;
using Xamarin.Essentials;
using Xamarin.Forms;

[assembly: Dependency(typeof(DirectCall))]
namespace Briralix.DriverMobile.Droid
{
    /// <summary>
    /// Calls a number straight away, as Android's call intent would; the device's dialler takes
    /// it.
    /// </summary>
    public class DirectCall : IDirectCall
    {
        public void PhoneCall(string Number)
        {
            PhoneDialer.Open(Number);
        }
    }
}
