/*
 * Wraps an Autofac ContainerBuilder so that modules register types and factory delegates through a
 * narrower surface. Each method forwards to the builder and returns Autofac's registration
 * builder, on which callers chain lifetime and service settings such as As, SingleInstance or
 * Keyed.
 */
using System;
using Autofac;
using Autofac.Builder;

namespace TorveTor.Core.System.Module
{
    /// <summary>
    /// The registrations a module may add to the program's container (Autofac underneath).
    /// </summary>
    public class ContainerBuilderWrapper
    {
        public ContainerBuilderWrapper(ContainerBuilder containerBuilder)
        {
            // A null builder fails here, at construction, rather than at the first registration.
            ContainerBuilder = containerBuilder ?? throw new ArgumentNullException(nameof(containerBuilder));
        }

        /// <summary>
        /// Lets a module use any Autofac registration the wrapper does not forward; those
        /// registrations land in the same builder.
        /// </summary>
        public ContainerBuilder ContainerBuilder { get; }

        public IRegistrationBuilder<object, ConcreteReflectionActivatorData, SingleRegistrationStyle> RegisterType(Type implementationType)
        {
            return ContainerBuilder.RegisterType(implementationType);
        }

        public IRegistrationBuilder<TImplementer, ConcreteReflectionActivatorData, SingleRegistrationStyle> RegisterType<TImplementer>()
        {
            return ContainerBuilder.RegisterType<TImplementer>();
        }

        /// <summary>
        /// The delegate gets the component context to resolve its own dependencies, and runs on
        /// each resolve unless a chained lifetime setting says otherwise.
        /// </summary>
        public IRegistrationBuilder<T, SimpleActivatorData, SingleRegistrationStyle> Register<T>(Func<IComponentContext, T> @delegate)
        {
            return ContainerBuilder.Register(@delegate);
        }
    }
}
