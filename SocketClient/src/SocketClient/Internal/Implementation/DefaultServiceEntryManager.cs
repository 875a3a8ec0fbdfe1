/*
 * Merges the entries of every injected provider into one array on the first GetAllEntries call,
 * then returns that same array on each later call; the lock makes concurrent first calls build it
 * only once.
 */
using System.Collections.Generic;
using System.Linq;

namespace SocketClient.Internal.Implementation
{
    /// <summary>
    /// The entries of all providers, gathered on first use and kept.
    /// </summary>
    public class DefaultServiceEntryManager : IServiceEntryManager
    {
        private readonly IEnumerable<IServiceEntryProvider> _providers;
        private readonly object _syncRoot = new object();
        private ServiceEntry[] _entries;

        public DefaultServiceEntryManager(IEnumerable<IServiceEntryProvider> providers)
        {
            _providers = providers;
        }

        public IEnumerable<ServiceEntry> GetAllEntries()
        {
            lock (_syncRoot)
            {
                // Entries that providers would return later are never seen, since the array is
                // built once.
                return _entries ?? (_entries = _providers.SelectMany(i => i.GetEntries()).ToArray());
            }
        }
    }
}
