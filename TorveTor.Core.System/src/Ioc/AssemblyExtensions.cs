using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace TorveTor.Core.System.Ioc
{
    public static class AssemblyExtensions
    {
        /// <summary>
        /// The assembly together with the program's own assemblies it references (directly or through others)
        /// and the program's own assemblies that reference it, e.g. the interface assemblies that use its attributes.
        /// Outside code (framework, packages) is left out. Used to scan the types that belong with an assembly.
        /// </summary>
        public static Assembly[] GetReferenceAssembly(this Assembly assembly)
        {
            var result = new List<Assembly> { assembly };
            var pending = new Queue<Assembly>(result);
            while (pending.Count > 0)
            {
                foreach (var name in pending.Dequeue().GetReferencedAssemblies())
                {
                    if (!ProgramAssemblies.IsProgramAssembly(name)) continue;
                    var referenced = ProgramAssemblies.TryLoad(name);
                    if (referenced == null || result.Contains(referenced)) continue;
                    result.Add(referenced);
                    pending.Enqueue(referenced);
                }
            }

            var simpleName = assembly.GetName().Name;
            foreach (var other in ProgramAssemblies.Loaded())
            {
                if (!result.Contains(other) && other.GetReferencedAssemblies().Any(n => n.Name == simpleName))
                    result.Add(other);
            }
            return result.ToArray();
        }
    }
}
