/*
 * Returns, in one call, the whole set of known service entries.
 */
using System.Collections.Generic;

namespace SocketClient.Internal
{
    public interface IServiceEntryManager
    {
        IEnumerable<ServiceEntry> GetAllEntries();
    }
}
