using System;

namespace HttpServerHost.Implementation
{
    /// <summary>
    /// Marks a service interface the web host serves. The route template names the path of each method,
    /// with {Service} (the interface name without its leading "I" and its "Service" suffix; a "FenviZa"
    /// suffix stands for "InfoService" and gives "Info") and {Method} (the method name).
    /// </summary>
    [AttributeUsage(AttributeTargets.Interface, AllowMultiple = false, Inherited = false)]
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
