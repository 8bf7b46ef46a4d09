using System;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;

namespace Briralix.DriverMobile.Tests
{
    /// <summary>
    /// The app reads its service and token server addresses once, into static fields, from
    /// BRIRALIX_SERVICE_BASE_URL and BRIRALIX_TOKEN_SERVER_BASE_URL. Whichever test class touches
    /// them first, they must already point at the in-process brokerage server, so both are set when
    /// the test assembly loads, to a free loopback port the server fixture then listens on.
    /// </summary>
    static class TestSettings
    {
        public static int ServerPort { get; private set; }

#pragma warning disable CA2255 // a module initializer is what sets the addresses before any test runs
        [ModuleInitializer]
#pragma warning restore CA2255
        internal static void SetServerAddresses()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            ServerPort = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            var address = "http://127.0.0.1:" + ServerPort;
            Environment.SetEnvironmentVariable("BRIRALIX_SERVICE_BASE_URL", address);
            Environment.SetEnvironmentVariable("BRIRALIX_TOKEN_SERVER_BASE_URL", address);
        }
    }
}
