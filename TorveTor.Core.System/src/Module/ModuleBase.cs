namespace TorveTor.Core.System.Module
{
    /// <summary>
    /// A module of the program: the module loader creates one instance of each concrete module class,
    /// calls Initialize(), then lets it add its registrations to the program's container.
    /// </summary>
    public abstract class ModuleBase
    {
        public virtual void Initialize()
        {
        }

        protected virtual void RegisterBuilder(ContainerBuilderWrapper builder)
        {
        }

        internal void Register(ContainerBuilderWrapper builder)
        {
            RegisterBuilder(builder);
        }
    }

    /// <summary>A module of the program's infrastructure; loaded before the business modules.</summary>
    public abstract class SystemModule : ModuleBase
    {
    }

    /// <summary>A module of the program's business features; loaded after the system modules.</summary>
    public abstract class BusinessModule : ModuleBase
    {
    }
}
