// Part of the phone stand-in: the device's network as the app's HTTP calls meet it. While
// `network off` holds (device.json's "online" flag, which Connectivity reports), every request
// is sent to a local port that refuses it, so the app's server calls fail as on a phone without
// network; while online they go straight to the server.
using System;
using System.Net;
using System.Net.Sockets;
using Xamarin.Essentials;

namespace Phone
{
    public sealed class Network : IWebProxy
    {
        /// <summary>A port held by this process and never listened on: a connection to it is refused at once.</summary>
        static readonly Socket Unplugged = Bind();

        static Socket Bind()
        {
            var socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            socket.Bind(new IPEndPoint(IPAddress.Loopback, 0));
            return socket;
        }

        public ICredentials Credentials { get; set; }

        public Uri GetProxy(Uri destination) => new Uri("http://" + Unplugged.LocalEndPoint);

        public bool IsBypassed(Uri host) => Connectivity.NetworkAccess == NetworkAccess.Internet;
    }
}
