/*
 * Declares a call that places a phone call to a given number.
 */
namespace Briralix.DriverMobile.Services.Contracts
{
    public interface IDirectCall
    {
        void PhoneCall(string Number);

    }
}
