using System;
using Autofac;

namespace TorveTor.Core.Common
{
    /// <summary>
    /// Reaches the program's services. They come from the one container that the module loader
    /// (TorveTor.Core.System.Module.ModuleLoader) builds at start and puts in <see cref="Container"/>.
    /// </summary>
    public class ServiceBase
    {
        /// <summary>The program's container; set by the module loader.</summary>
        public static IContainer Container { get; set; }

        /// <summary>The default (unkeyed) implementation of a service.</summary>
        public static T StaticGetService<T>()
        {
            return GetContainer().Resolve<T>();
        }

        /// <summary>
        /// The implementation registered under the key (e.g. "Secondary", "ele"); a null or empty key gives the
        /// default implementation, and so does a key under which this service has no implementation of its own.
        /// </summary>
        public static T StaticGetServiceByKey<T>(string key)
        {
            if (string.IsNullOrEmpty(key)) return StaticGetService<T>();
            return GetContainer().TryResolveKeyed(key, typeof(T), out var instance) ? (T)instance : StaticGetService<T>();
        }

        public T GetService<T>()
        {
            return StaticGetService<T>();
        }

        private static IContainer GetContainer()
        {
            var container = Container;
            if (container == null)
                throw new InvalidOperationException("The program's modules are not loaded: no service container.");
            return container;
        }
    }
}
