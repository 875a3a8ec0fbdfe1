using System;

namespace TorveTor.Core.System.Ioc
{
    /// <summary>
    /// Registers a service only under this key (e.g. "Secondary"), so that resolving its interface
    /// without a key still gives the main implementation.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class ModuleNameAttribute : Attribute
    {
        public ModuleNameAttribute(string moduleName)
        {
            ModuleName = moduleName;
        }

        public string ModuleName { get; }
    }
}
