/*
 * Relays each received message and its sender to subscribers of Received; with no subscribers the
 * message is dropped.
 */
namespace SocketClient.Transport.Implementation
{
    public class MessageListener : IMessageListener
    {
        public event ReceivedDelegate Received;

        public void OnReceived(IMessageSender sender, string message)
        {
            if (Received == null)
            {
                return;
            }
            Received(sender,message);
        }
    }
}
