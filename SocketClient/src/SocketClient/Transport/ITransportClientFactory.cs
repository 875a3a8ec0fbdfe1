using System;
using System.Net;

namespace SocketClient.Transport
{
    /// <summary>
    /// Opens the link to the cloud relay and keeps it alive (heartbeat, reconnect).
    /// </summary>
    public interface ITransportClientFactory : IDisposable
    {
        ITransportClient CreateClientAsync(EndPoint endPoint);

        ITransportClient CreateClientAsync(string domain, int port);
    }
}
