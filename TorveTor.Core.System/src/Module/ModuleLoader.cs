using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Autofac;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using TorveTor.Core.Common;
using TorveTor.Core.System.Ioc;

namespace TorveTor.Core.System.Module
{
    /// <summary>
    /// Builds the program's one container, once at start:
    /// every concrete class named *Service or *FenviZa is registered, single instance, as the interfaces it
    /// implements from the program's IModuleServices namespaces (a class marked [ModuleName(key)] only under
    /// that key); every *Repository class as itself; then each concrete SystemModule, then each BusinessModule,
    /// is created, initialized and adds its own registrations. The container is then what
    /// ServiceBase (TorveTor.Core.Common) and EnterpriseLibraryContainer.Current resolve from.
    /// </summary>
    public static class ModuleLoader
    {
        private static readonly object SyncRoot = new object();

        /// <summary>The container built by the last Load, or null before it.</summary>
        public static IContainer Container { get; private set; }

        /// <summary>The program's assemblies the last Load scanned.</summary>
        public static IReadOnlyList<Assembly> Assemblies { get; private set; } = new Assembly[0];

        /// <summary>Loads the program's own assemblies found in the application's base directory.</summary>
        public static IContainer Load()
        {
            return Load(AppDomain.CurrentDomain.BaseDirectory);
        }

        /// <summary>Loads the program's own assemblies (.dll and .exe) found in a directory.</summary>
        public static IContainer Load(string directory)
        {
            return Load(ProgramAssemblies.FromDirectory(directory));
        }

        /// <summary>Loads exactly the given assemblies. Each call builds a new container and makes it current.</summary>
        public static IContainer Load(IEnumerable<Assembly> assemblies)
        {
            if (assemblies == null) throw new ArgumentNullException(nameof(assemblies));
            lock (SyncRoot)
            {
                var list = assemblies.Where(a => a != null).Distinct().ToList();
                Assemblies = list;

                var builder = new ContainerBuilder();
                var wrapper = new ContainerBuilderWrapper(builder);
                var types = list.SelectMany(ProgramAssemblies.GetLoadableTypes)
                    .Where(t => t.IsClass && !t.IsAbstract && !t.IsGenericTypeDefinition)
                    .ToList();

                foreach (var type in types.Where(t => t.Name.EndsWith("Service") || t.Name.EndsWith("FenviZa")))
                    RegisterService(builder, type);

                foreach (var type in types.Where(t => t.Name.EndsWith("Repository")))
                    builder.RegisterType(type).AsSelf();

                var modules = types.Where(t => typeof(SystemModule).IsAssignableFrom(t))
                    .Concat(types.Where(t => typeof(BusinessModule).IsAssignableFrom(t)))
                    .Select(t => (ModuleBase)Activator.CreateInstance(t))
                    .ToList();
                foreach (var module in modules)
                {
                    module.Initialize();
                    module.Register(wrapper);
                }

                var container = builder.Build();
                Container = container;
                EnterpriseLibraryContainer.Resolver = type => container.Resolve(type);
                ServiceBase.Container = container;
                return container;
            }
        }

        private static void RegisterService(ContainerBuilder builder, Type type)
        {
            var interfaces = type.GetInterfaces()
                .Where(i => i.Namespace != null && i.Namespace.Split('.').Contains("IModuleServices"))
                .ToArray();
            if (interfaces.Length == 0) return;

            var registration = builder.RegisterType(type).SingleInstance();
            var key = type.GetCustomAttribute<ModuleNameAttribute>()?.ModuleName;
            if (string.IsNullOrEmpty(key))
            {
                registration.As(interfaces);
                return;
            }
            foreach (var serviceType in interfaces)
                registration.Keyed(key, serviceType);
        }
    }
}
