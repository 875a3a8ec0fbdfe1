using SocketClient.Message;

namespace SocketClient.Internal
{
    public interface IServiceEntryLocate
    {
        /// <summary>The entry that answers the command, or null.</summary>
        ServiceEntry Locate(ClientCommand command);
    }
}
