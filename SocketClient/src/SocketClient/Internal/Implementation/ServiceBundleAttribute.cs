using System;

namespace SocketClient.Internal.Implementation
{
    /// <summary>
    /// Marks a service interface whose [ServiceRoute] methods answer the relay's commands.
    /// </summary>
    [AttributeUsage(AttributeTargets.Interface)]
    public class ServiceBundleAttribute : Attribute
    {
        public ServiceBundleAttribute(string routeTemplate, bool isNodeCache = false)
        {
            RouteTemplate = routeTemplate;
            IsNodeCache = isNodeCache;
        }

        public string RouteTemplate { get; }

        public bool IsNodeCache { get; set; }
    }
}
