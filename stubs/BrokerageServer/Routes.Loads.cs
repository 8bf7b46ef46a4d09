// The stand-in server for the brokerage API: loads, searches, bids and check calls.
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace BrokerageServer
{
    public static partial class Routes
    {
        static void MapLoadRoutes(WebApplication app, BrokerageStore store)
        {
        }
    }
}
