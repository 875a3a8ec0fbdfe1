using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using HttpServerHost.Implementation;
using Newtonsoft.Json.Linq;

namespace HttpServerHost.Internal.Implementation
{
    /// <summary>One route of the web host: a path and the service methods (overloads) it reaches.</summary>
    public class ServiceEntry
    {
        public ServiceEntry(string routePath, Type serviceType, IEnumerable<MethodInfo> methods)
        {
            RoutePath = routePath;
            ServiceType = serviceType;
            Methods = methods.ToList();
        }

        /// <summary>The path without slashes at either end, e.g. "api/PosDeskInfo/AddPosDeskInfo".</summary>
        public string RoutePath { get; }

        /// <summary>The interface the service instance is resolved by.</summary>
        public Type ServiceType { get; }

        public IReadOnlyList<MethodInfo> Methods { get; }

        /// <summary>
        /// The overload whose parameters the body names best: every parameter without a default present,
        /// then the most parameters present; the first declared on a tie.
        /// </summary>
        public MethodInfo SelectMethod(JObject body)
        {
            return Methods
                .OrderByDescending(m => m.GetParameters().All(p => p.IsOptional || IsParamArray(p) || Find(body, p.Name) != null))
                .ThenByDescending(m => m.GetParameters().Count(p => Find(body, p.Name) != null))
                .First();
        }

        /// <summary>The arguments for a method, each from the body property of the parameter's name (case ignored).</summary>
        public static object[] BindArguments(MethodInfo method, JObject body)
        {
            return method.GetParameters().Select(p =>
            {
                var token = Find(body, p.Name);
                if (token != null) return token.Type == JTokenType.Null ? Default(p.ParameterType) : token.ToObject(p.ParameterType);
                if (p.HasDefaultValue) return p.DefaultValue;
                if (IsParamArray(p)) return Array.CreateInstance(p.ParameterType.GetElementType(), 0);
                return Default(p.ParameterType);
            }).ToArray();
        }

        /// <summary>
        /// The routes of every interface marked [ServiceBundle] in the assemblies, keyed by path (case ignored).
        /// </summary>
        public static Dictionary<string, ServiceEntry> CreateEntries(IEnumerable<Assembly> assemblies)
        {
            var entries = new Dictionary<string, ServiceEntry>(StringComparer.OrdinalIgnoreCase);
            foreach (var type in assemblies.SelectMany(GetTypes).Where(t => t.IsInterface))
            {
                var bundle = type.GetCustomAttribute<ServiceBundleAttribute>();
                if (bundle == null) continue;
                var methods = type.GetMethods().Concat(type.GetInterfaces().SelectMany(i => i.GetMethods()));
                foreach (var group in methods.GroupBy(m => m.Name))
                {
                    var path = bundle.RouteTemplate
                        .Replace("{Service}", GetServiceName(type))
                        .Replace("{Method}", group.Key)
                        .Trim('/');
                    entries[path] = new ServiceEntry(path, type, group);
                }
            }
            return entries;
        }

        /// <summary>
        /// The {Service} part of an interface's routes: IPosTranFlowHDService -> PosTranFlowHD,
        /// IPosDeskFenviZa (PosDeskInfoService) -> PosDeskInfo.
        /// </summary>
        public static string GetServiceName(Type serviceType)
        {
            var name = serviceType.Name;
            if (name.Length > 1 && name[0] == 'I' && char.IsUpper(name[1])) name = name.Substring(1);
            if (name.EndsWith("FenviZa")) return name.Substring(0, name.Length - "FenviZa".Length) + "Info";
            if (name.EndsWith("Service") && name.Length > "Service".Length) return name.Substring(0, name.Length - "Service".Length);
            return name;
        }

        private static JToken Find(JObject body, string name)
        {
            return body.GetValue(name, StringComparison.OrdinalIgnoreCase);
        }

        private static bool IsParamArray(ParameterInfo parameter)
        {
            return parameter.IsDefined(typeof(ParamArrayAttribute), false);
        }

        private static object Default(Type type)
        {
            return type.IsValueType ? Activator.CreateInstance(type) : null;
        }

        private static IEnumerable<Type> GetTypes(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException ex)
            {
                return ex.Types.Where(t => t != null);
            }
        }
    }
}
