/*
 * Registers the socket client's transport and service-entry types with the container during module
 * setup, most of them as single shared instances.
 */
using System.Linq;
using System.Reflection;
using Autofac;
using Autofac.Builder;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using TorveTor.Core.System.Module;
using TorveTor.Core.System.Ioc;
using SocketClient.Internal;
using SocketClient.Internal.Implementation;
using SocketClient.Transport;
using SocketClient.Transport.Implementation;

namespace SocketClient
{
    public class SocketClientModule: SystemModule
    {
        #region Overrides of ModuleBase
        public override void Initialize()
        {
            base.Initialize();
        }

        protected override void RegisterBuilder(ContainerBuilderWrapper builder)
        {
            base.RegisterBuilder(builder);

            builder.RegisterType<TransportClientFactory>().As<ITransportClientFactory>().SingleInstance();
            builder.RegisterType<MessageClientSender>().As<IMessageSender>().SingleInstance();
            builder.RegisterType(typeof(ClrServiceEntryFactory)).As(typeof(IClrServiceEntryFactory)).SingleInstance();
            // The service-entry provider comes from a factory that scans every type in the
            // assemblies GetReferenceAssembly returns for this module's assembly. It takes its
            // IClrServiceEntryFactory from the Enterprise Library container rather than from this
            // container's own registrations. Unlike the other registrations, it has no
            // SingleInstance call.
            builder.Register(provider =>
            {
                try
                {
                    var tys = GetType().Assembly
                       .GetReferenceAssembly()
                        .SelectMany(i => i.GetTypes()).ToArray();
                    var factory= EnterpriseLibraryContainer.Current.GetInstance<IClrServiceEntryFactory>();
                    return new AttributeServiceEntryProvider(tys, factory);
                }
                finally
                {
                    // Drops the captured builder reference after the factory first runs; the
                    // lambda never reads builder, so later runs are unaffected.
                    builder = null;
                }
            }).As<IServiceEntryProvider>();
            builder.RegisterType(typeof(DefaultServiceEntryManager)).As(typeof(IServiceEntryManager)).SingleInstance();
            builder.RegisterType<DefaultServiceIdGenerator>().As<IServiceIdGenerator>().SingleInstance();
            builder.RegisterType(typeof(DefaultTypeConvertibleProvider)).As(typeof(ITypeConvertibleProvider)).SingleInstance();
            builder.RegisterType(typeof(DefaultTypeConvertibleService)).As(typeof(ITypeConvertibleService)).SingleInstance();
            builder.RegisterType<DefaultServiceEntryLocate>().As<IServiceEntryLocate>().SingleInstance();
        }

        #endregion
  


    }
}
