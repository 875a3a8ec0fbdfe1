// Stand-in for Microsoft Enterprise Library's EnterpriseLibraryContainer (Microsoft.Practices.EnterpriseLibrary.Common),
// which is not served as a package. Only what the program calls: Current.GetInstance<T>() and Current.GetInstance(Type).
// It holds no registrations of its own: it resolves through the program's one container, whose resolver the
// program's module loader (TorveTor.Core.System.Module.ModuleLoader) sets once the container is built.
// A failed resolve raises the service locator's ActivationException (Microsoft.Practices.ServiceLocation).
using System;
using Microsoft.Practices.ServiceLocation;

namespace Microsoft.Practices.EnterpriseLibrary.Common.Configuration
{
    public static class EnterpriseLibraryContainer
    {
        /// <summary>
        /// Resolves a service type from the program's container; set by the module loader.
        /// A type that is not registered makes it throw, as a service locator does.
        /// </summary>
        public static Func<Type, object> Resolver { get; set; }

        public static ServiceLocator Current { get; } = new ServiceLocator();
    }

    public sealed class ServiceLocator
    {
        internal ServiceLocator()
        {
        }

        public T GetInstance<T>()
        {
            return (T)GetInstance(typeof(T));
        }

        public object GetInstance(Type serviceType)
        {
            var resolver = EnterpriseLibraryContainer.Resolver;
            if (resolver == null)
                throw new InvalidOperationException("No container has been set: the program's modules are not loaded yet.");
            try
            {
                return resolver(serviceType);
            }
            catch (Exception e)
            {
                throw new ActivationException("Activation error occurred while trying to get instance of type " + serviceType.Name, e);
            }
        }
    }
}

namespace Microsoft.Practices.ServiceLocation
{
    public class ActivationException : Exception
    {
        public ActivationException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
