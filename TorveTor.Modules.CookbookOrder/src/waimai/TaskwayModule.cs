/*
 * Registers the takeaway services with Autofac. Each of the three classes is exposed as
 * ITakeawayService under its own name ("ele", "meituan" or "ycwm") and is created once, so a
 * caller picks a platform by resolving that name.
 */
using Autofac.Builder;
using TorveTor.Core.System.Module;
using TorveTor.Core.System.Module.Attributes;

namespace TorveTor.Modules.CookbookOrder.waimai
{
    [ModuleDescription("12C16D64-693A-4D1E-93EB-B2E1465C24C7", "外卖模块", "外卖模块")]
    public class TaskwayModule:SystemModule
    {
        protected override void RegisterBuilder(ContainerBuilderWrapper builder)
        {
            // Keeps the base module's registrations before these are added.
            base.RegisterBuilder(builder);
            builder.RegisterType(typeof(TorveTor.Modules.CookbookOrder.waimai.ele.EleTakeawayService))
                .Named<ITakeawayService>("ele").SingleInstance();
            builder.RegisterType(typeof(TorveTor.Modules.CookbookOrder.waimai.meituan.MeituanTakeawayService))
                .Named<ITakeawayService>("meituan").SingleInstance();
            builder.RegisterType(typeof(TorveTor.Modules.CookbookOrder.waimai.YcWm.YcWmTakeawayService))
                .Named<ITakeawayService>("ycwm").SingleInstance();
        }
    }
}
