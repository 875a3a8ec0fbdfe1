using System.Collections.Generic;

namespace SocketClient.Internal
{
    public interface IServiceEntryProvider
    {
        /// <summary>The entries of the services that can be reached.</summary>
        IEnumerable<ServiceEntry> GetEntries();
    }
}
