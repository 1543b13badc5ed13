using System;
using System.Net;
using System.Net.Sockets;
using AppServer;
using KNmRBoniBD;
using Xunit;

// Mono's WCF keeps shared state for the hosts of a process: hosts opened or aborted at once by
// test classes that run side by side can fail with "Collection was modified".
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace KNmRBoniBD.Tests
{
    /// <summary>The stand-in app server, hosted in this process on a free port of this machine.</summary>
    sealed class StandIn : IDisposable
    {
        readonly int port;
        AppServerHost host;

        public StandIn()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            host = AppServerHost.Start(port);
        }

        /// <summary>A KNmRBoni connected as a COM client connects it, and logged in as user.</summary>
        public KNmRBoni Connect(string user)
        {
            var bridge = new KNmRBoni();
            bridge.Set_Appserver("localhost", port.ToString());
            object salida;
            string error;
            bridge.ProgramLogin(new object[] { user }, out salida, out error);
            return bridge;
        }

        /// <summary>Ends every client session at once: the host is aborted and opened again.</summary>
        public void DropSessions()
        {
            host.Abort();
            host = AppServerHost.Start(port);
        }

        public void Dispose()
        {
            host.Abort();
        }
    }
}
