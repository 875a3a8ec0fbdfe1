using System;

namespace TorveTor.Core.System.Module.Attributes
{
    /// <summary>Identifies a module: a fixed GUID, a display name and a description.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class ModuleDescriptionAttribute : Attribute
    {
        public ModuleDescriptionAttribute(string identifier, string name, string description)
        {
            Identifier = identifier;
            Name = name;
            Description = description;
        }

        public string Identifier { get; }

        public string Name { get; }

        public string Description { get; }
    }
}
