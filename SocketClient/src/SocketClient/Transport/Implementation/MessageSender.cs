/*
 * Base for senders: converts message text to ASCII bytes for the socket.
 */
using System.Text;

namespace SocketClient.Transport.Implementation
{
    public abstract class MessageSender
    {
        protected byte[] GetBinary(string message)
        {
            return Encoding.ASCII.GetBytes(message);
        }
    }
}
