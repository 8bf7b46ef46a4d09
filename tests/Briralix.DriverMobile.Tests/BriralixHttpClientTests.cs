/*
 * Checks BriralixHttpClient against a local HttpListener: a 401 makes it renew the bearer token
 * through its IBearerTokenProvider and send the request again, and a server that cannot be reached
 * comes back as a 408 response instead of an exception. TokenProvider counts its renewals, and
 * Serve records the Authorization header of each request it answers.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Briralix.DriverMobile.Common;
using Briralix.DriverMobile.Common.Clients;
using Xunit;

namespace Briralix.DriverMobile.Tests
{
    public class BriralixHttpClientTests
    {
        /// <summary>
        /// Starts with the token "expired"; each renewal is counted and switches the token to
        /// "renewed".
        /// </summary>
        class TokenProvider : IBearerTokenProvider
        {
            public string Token = "expired";
            public int Renewals;
            public string GetBearerToken() => Token;
            public Task RenewBearerToken() { Renewals++; Token = "renewed"; return Task.CompletedTask; }
        }

        /// <summary>
        /// Asks the OS for a free loopback port by binding port 0, then frees it: the first test
        /// listens on it, the second leaves it closed so the connection is refused.
        /// </summary>
        static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        /// <summary>
        /// Answers 401 to any token but "renewed", and echoes the request body otherwise.
        /// </summary>
        static async Task Serve(HttpListener listener, List<string> seenTokens, int requests)
        {
            // Answers exactly the given number of requests and then returns, so awaiting it shows
            // all of them were served.
            for (int i = 0; i < requests; i++)
            {
                var context = await listener.GetContextAsync();
                var token = context.Request.Headers["Authorization"];
                seenTokens.Add(token);
                string body = await new System.IO.StreamReader(context.Request.InputStream).ReadToEndAsync();
                context.Response.StatusCode = token == "Bearer renewed" ? 200 : 401;
                var bytes = Encoding.UTF8.GetBytes("got:" + body);
                await context.Response.OutputStream.WriteAsync(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        [Fact]
        public async Task A_401_renews_the_token_and_retries_once_with_the_new_one()
        {
            int port = FreePort();
            using var listener = new HttpListener();
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            listener.Start();
            var seen = new List<string>();
            // Two requests expected: the first under the expired token, answered 401, then the
            // retry under the renewed one.
            var server = Serve(listener, seen, 2);
            var provider = new TokenProvider();
            using var client = new BriralixHttpClient(provider);

            var response = await client.PostAsync(new Uri($"http://127.0.0.1:{port}/checkcall"), new StringContent("arrived"));
            // Awaited before the checks so that seen holds both tokens.
            await server;

            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            // The echoed body shows that the retry sent the content again rather than an empty
            // request.
            Assert.Equal("got:arrived", await response.Content.ReadAsStringAsync());
            Assert.Equal(new[] { "Bearer expired", "Bearer renewed" }, seen);
            Assert.Equal(1, provider.Renewals);
        }

        [Fact]
        public async Task A_call_that_cannot_reach_the_server_comes_back_as_a_408()
        {
            var provider = new TokenProvider();
            using var client = new BriralixHttpClient(provider);

            // Nothing listens on this port, so no 401 ever comes back and the token is never
            // renewed.
            var response = await client.GetAsync(new Uri($"http://127.0.0.1:{FreePort()}/loads"), "expired");

            Assert.Equal(HttpStatusCode.RequestTimeout, response.StatusCode);
            Assert.Equal(0, provider.Renewals);
        }
    }
}
