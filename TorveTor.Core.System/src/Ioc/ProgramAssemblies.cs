using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using TorveTor.Core.System.Module;

namespace TorveTor.Core.System.Ioc
{
    /// <summary>
    /// Tells the program's own assemblies from outside code: an assembly is the program's own when it is
    /// the framework (TorveTor.Core.System, TorveTor.Core.Common) or references one of the program's own
    /// assemblies, directly or through others.
    /// </summary>
    internal static class ProgramAssemblies
    {
        private static readonly string[] CoreNames = { "TorveTor.Core.System", "TorveTor.Core.Common" };

        // Outside code that never references the program: no need to open it.
        private static readonly string[] OutsidePrefixes = { "mscorlib", "System", "Microsoft.", "netstandard", "Mono.", "Autofac", "Newtonsoft.", "EntityFramework", "log4net", "xunit" };

        private static readonly Dictionary<string, bool> Known = new Dictionary<string, bool>(StringComparer.OrdinalIgnoreCase);

        private static readonly object SyncRoot = new object();

        public static bool IsProgramAssembly(Assembly assembly)
        {
            return assembly != null && !assembly.IsDynamic && IsProgramAssembly(assembly.GetName());
        }

        public static bool IsProgramAssembly(AssemblyName name)
        {
            lock (SyncRoot)
            {
                return IsProgramAssemblyCore(name);
            }
        }

        private static bool IsProgramAssemblyCore(AssemblyName name)
        {
            if (name == null || string.IsNullOrEmpty(name.Name)) return false;
            if (Known.TryGetValue(name.Name, out var known)) return known;
            if (CoreNames.Contains(name.Name, StringComparer.OrdinalIgnoreCase)) return Known[name.Name] = true;
            if (OutsidePrefixes.Any(p => name.Name.StartsWith(p, StringComparison.OrdinalIgnoreCase))) return Known[name.Name] = false;

            var assembly = TryLoad(name);
            if (assembly == null) return Known[name.Name] = false;
            Known[name.Name] = false; // guards against reference cycles while this one is looked at
            var own = assembly.GetReferencedAssemblies().Any(IsProgramAssemblyCore);
            return Known[name.Name] = own;
        }

        /// <summary>The program's own assemblies among the .dll and .exe files of a folder, loaded.</summary>
        public static List<Assembly> FromDirectory(string directory)
        {
            var result = new List<Assembly>();
            var seen = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            var files = Directory.GetFiles(directory, "*.dll").Concat(Directory.GetFiles(directory, "*.exe"))
                .OrderBy(f => Path.GetFileName(f), StringComparer.OrdinalIgnoreCase);
            foreach (var file in files)
            {
                AssemblyName name;
                try
                {
                    name = AssemblyName.GetAssemblyName(file);
                }
                catch (Exception)
                {
                    continue; // native library or not an assembly
                }
                if (!seen.Add(name.Name) || !IsProgramAssembly(name)) continue;
                var assembly = TryLoad(name);
                if (assembly != null) result.Add(assembly);
            }
            return result;
        }

        /// <summary>The program's own assemblies this process knows: the loader's and those already loaded.</summary>
        public static List<Assembly> Loaded()
        {
            return ModuleLoader.Assemblies
                .Concat(AppDomain.CurrentDomain.GetAssemblies().Where(IsProgramAssembly))
                .Distinct()
                .ToList();
        }

        public static Assembly TryLoad(AssemblyName name)
        {
            var loaded = AppDomain.CurrentDomain.GetAssemblies()
                .FirstOrDefault(a => !a.IsDynamic && string.Equals(a.GetName().Name, name.Name, StringComparison.OrdinalIgnoreCase));
            if (loaded != null) return loaded;
            try
            {
                return Assembly.Load(name);
            }
            catch (Exception)
            {
                return null;
            }
        }

        public static IEnumerable<Type> GetLoadableTypes(Assembly assembly)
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
