using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;

namespace SocketClient.Internal.Implementation
{
    /// <summary>
    /// Makes the entries of a service interface: one per method carrying [ServiceRoute], whose name is the
    /// entry's RoutePath. The entry resolves the service from the program's container and calls the method,
    /// each parameter taken by name (ignoring case) from the parameters given and converted to its type.
    /// </summary>
    public class ClrServiceEntryFactory : IClrServiceEntryFactory
    {
        private readonly IServiceIdGenerator _serviceIdGenerator;
        private readonly ITypeConvertibleService _typeConvertibleService;

        public ClrServiceEntryFactory(IServiceIdGenerator serviceIdGenerator, ITypeConvertibleService typeConvertibleService)
        {
            _serviceIdGenerator = serviceIdGenerator;
            _typeConvertibleService = typeConvertibleService;
        }

        public IEnumerable<ServiceEntry> CreateServiceEntry(Type service)
        {
            var methods = service.GetMethods();
            foreach (var method in methods)
            {
                var route = method.GetCustomAttribute<ServiceRouteAttribute>();
                if (route == null)
                {
                    continue;
                }
                var descriptor = new ServiceDescriptor { Id = _serviceIdGenerator.GenerateServiceId(method) };
                descriptor.Metadatas["IsOverload"] = methods.Count(m => m.Name == method.Name) > 1;
                yield return new ServiceEntry
                {
                    Descriptor = descriptor,
                    RoutePath = route.Template,
                    Func = (key, parameters) => Invoke(service, method, parameters)
                };
            }
        }

        private object Invoke(Type service, MethodInfo method, IDictionary<string, object> parameters)
        {
            var instance = EnterpriseLibraryContainer.Current.GetInstance(service);
            var args = method.GetParameters().Select(p =>
            {
                var value = parameters?.FirstOrDefault(i => string.Equals(i.Key, p.Name, StringComparison.OrdinalIgnoreCase)).Value;
                if (value == null)
                {
                    return p.HasDefaultValue ? p.DefaultValue : null;
                }
                return _typeConvertibleService.Convert(value, p.ParameterType);
            }).ToArray();
            return method.Invoke(instance, args);
        }
    }
}
