/*
 * Finds the service entry whose route path equals a client command. It searches every entry the
 * injected IServiceEntryManager returns, on each call.
 */
using SocketClient.Message;
using System.Linq;

namespace SocketClient.Internal.Implementation
{
    /// <summary>
    /// 缺省服务入口定位器。
    /// </summary>
    public class DefaultServiceEntryLocate : IServiceEntryLocate
    {
        private readonly IServiceEntryManager _serviceEntryManager;

        public DefaultServiceEntryLocate(IServiceEntryManager serviceEntryManager)
        {
            _serviceEntryManager = serviceEntryManager;
        }

        /// <summary>
        /// 定位对应服务条目。
        /// </summary>
        /// <param name="command"></param>
        /// <returns>服务条目实例。</returns>
        public ServiceEntry Locate(ClientCommand command)
        {
            // Entries whose descriptor metadata IsOverload is true are skipped, and missing
            // metadata counts as false. Returns null when nothing matches and throws if two
            // remaining entries share the route.
            return _serviceEntryManager.GetAllEntries().SingleOrDefault(i => i.RoutePath == command.Command && !i.Descriptor.GetMetadata("IsOverload",false));
        }
    }
}
