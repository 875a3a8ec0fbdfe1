using System.Threading.Tasks;

namespace SocketClient.Transport
{
    /// <summary>
    /// Writes to the link: text, raw bytes, or a big-endian int (a marker or a length).
    /// </summary>
    public interface IMessageSender
    {
        void Send(string message);

        Task SendAsync(string message);

        void SendBytes(byte[] bytes);

        Task SendBytesAsync(byte[] bytes);

        void SendInt(int message);

        Task SendIntAsync(int message);
    }
}
