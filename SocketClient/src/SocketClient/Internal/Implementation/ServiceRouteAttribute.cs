using System;

namespace SocketClient.Internal.Implementation
{
    /// <summary>
    /// The command name (ClientCommand.Command) a service method answers.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class ServiceRouteAttribute : Attribute
    {
        public ServiceRouteAttribute(string template)
        {
            Template = template;
        }

        public string Template { get; }
    }
}
