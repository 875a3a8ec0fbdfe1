namespace SocketClient.Transport
{
    /// <summary>
    /// Called with each message read from the link; the sender answers on the same link.
    /// </summary>
    public delegate void ReceivedDelegate(IMessageSender sender, string message);

    public interface IMessageListener
    {
        event ReceivedDelegate Received;

        void OnReceived(IMessageSender sender, string message);
    }
}
