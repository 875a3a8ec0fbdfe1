/*
 * Gives a service method the Id its ServiceDescriptor carries.
 */
using System.Reflection;

namespace SocketClient.Internal
{
    public interface IServiceIdGenerator
    {
        string GenerateServiceId(MethodInfo method);
    }
}
