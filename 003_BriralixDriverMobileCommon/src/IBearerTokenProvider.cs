/*
 * Supplies the current bearer token synchronously; renewal runs asynchronously and returns no
 * value.
 */
using System.Threading.Tasks;
namespace Briralix.DriverMobile.Common
{
    public interface IBearerTokenProvider
    {
        string GetBearerToken();
        Task RenewBearerToken();
    }
}
