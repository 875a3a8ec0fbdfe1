using System;
using System.Collections.Generic;

namespace SocketClient.Internal
{
    public interface IClrServiceEntryFactory
    {
        /// <summary>One entry per routed method of a service interface.</summary>
        IEnumerable<ServiceEntry> CreateServiceEntry(Type service);
    }
}
