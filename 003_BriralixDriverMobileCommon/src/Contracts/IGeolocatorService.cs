/*
 * Exposes one synchronous yes/no check of GPS availability to shared code.
 */
namespace Briralix.DriverMobile.Common.Contracts
{
    public interface IGeolocatorService
    {
        bool CanPingGPS();
    }
}
