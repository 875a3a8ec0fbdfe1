using System.Threading.Tasks;
using SocketClient.Transport.Implementation;

namespace SocketClient.Transport
{
    /// <summary>
    /// One link to the cloud relay: Init registers the store, Receive starts the read loop.
    /// </summary>
    public interface ITransportClient
    {
        Task Init(UserValidModel userValid);

        void Receive();
    }
}
