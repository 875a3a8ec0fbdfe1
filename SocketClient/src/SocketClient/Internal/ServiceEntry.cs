using System;
using System.Collections.Generic;

namespace SocketClient.Internal
{
    /// <summary>
    /// One command the client answers: RoutePath is the command name ([ServiceRoute]), Func runs the service
    /// method with the named parameters (service key, parameters) and returns its result (null for void).
    /// </summary>
    public class ServiceEntry
    {
        public ServiceDescriptor Descriptor { get; set; }

        public string RoutePath { get; set; }

        public Func<string, IDictionary<string, object>, object> Func { get; set; }
    }

    /// <summary>
    /// Id of a service method (see IServiceIdGenerator) and named facts about it, e.g. "IsOverload".
    /// </summary>
    public class ServiceDescriptor
    {
        public string Id { get; set; }

        public IDictionary<string, object> Metadatas { get; } = new Dictionary<string, object>();

        /// <summary>The value stored under the name, or <paramref name="def"/> when there is none.</summary>
        public T GetMetadata<T>(string name, T def = default(T))
        {
            return Metadatas.TryGetValue(name, out var value) && value is T typed ? typed : def;
        }
    }
}
