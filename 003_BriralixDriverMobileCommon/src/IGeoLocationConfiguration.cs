/*
 * One asynchronous entry point that either starts or updates geolocation configuration.
 */
using System.Threading.Tasks;

namespace Briralix.DriverMobile.Common
{
    public interface IGeoLocationConfiguration
    {
        Task StartOrUpdate();
    }
}
