/*
 * Registers this module's action filter, logger and print helper with the Autofac container, each
 * as a single shared instance.
 */
using Autofac;
using HttpServerHost;
using TorveTor.Core.System.Module;
using TorveTor.IModuleServices.CookbookOrder;
using TorveTor.Modules.CookbookOrder.Extensions;

namespace TorveTor.Modules.CookbookOrder
{
    public class FilterModule : BusinessModule
    {
        public override void Initialize()
        {
            base.Initialize();

        }
        protected override void RegisterBuilder(ContainerBuilderWrapper builder)
        {
            // Base registrations run first, so by Autofac's last-registration-wins default, the
            // registrations below take precedence for any interface the base also registers.
            base.RegisterBuilder(builder);
            //配置过滤器
            builder.RegisterType(typeof(DefaultActionFilter)).As(typeof(IActionFilter)).SingleInstance();
            builder.RegisterType(typeof(DefaultLogger)).As(typeof(ILogger)).SingleInstance();
            // SingleInstance gives every resolver the same PrintCommon object for the container's
            // lifetime.
            builder.RegisterType(typeof(PrintCommon)).As(typeof(IPrintCommon)).SingleInstance();

        }
    }
}
