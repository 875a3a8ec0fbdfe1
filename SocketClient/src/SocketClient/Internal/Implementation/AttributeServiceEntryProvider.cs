/*
 * Turns a fixed list of types into service entries. Only interfaces marked with
 * ServiceBundleAttribute qualify, and each one is handed to the injected IClrServiceEntryFactory,
 * whose entries are merged into one list. GetEntries picks its types through GetTypes, which also
 * requires EnterpriseLibraryContainer.Current to resolve a non-null instance of the interface.
 * GetALLEntries skips that container check. Both lists are rebuilt on every call.
 */
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using Microsoft.Practices.ServiceLocation;
using System;
using System.Linq;
using System.Collections.Generic;

namespace SocketClient.Internal.Implementation
{
    /// <summary>
    /// 		基于ServiceBundle特性的服务入口提供者
    /// </summary>
    public class AttributeServiceEntryProvider : IServiceEntryProvider
    {
        /// <summary>
        /// Candidate types stored as given to the constructor and filtered anew on each call.
        /// </summary>
        private readonly IEnumerable<Type> _types;

        private readonly IClrServiceEntryFactory _clrServiceEntryFactory;

        /// <summary>
        /// 初始化AttributeServiceEntryProvider。
        /// </summary>
        /// <param name="types">类型列表。</param>
        public AttributeServiceEntryProvider(IEnumerable<Type> types, IClrServiceEntryFactory clrServiceEntryFactory)
        {
            _types = types;
            _clrServiceEntryFactory = clrServiceEntryFactory;
        }

        /// <summary>
        /// 获取所有可用的服务入口。
        /// </summary>
        /// <returns>服务入口列表。</returns>
        public IEnumerable<ServiceEntry> GetEntries()
        {
            var serviceTypes = GetTypes();
            var serviceEntries = new List<ServiceEntry>();
            foreach (var type in serviceTypes)
            {
                // One interface can yield several entries, so they are appended with AddRange.
                serviceEntries.AddRange(_clrServiceEntryFactory.CreateServiceEntry(type));
            }

            return serviceEntries;
        }

        /// <summary>
        /// 获取所有服务入口。
        /// </summary>
        /// <returns>服务入口列表。</returns>
        public IEnumerable<ServiceEntry> GetALLEntries()
        {
            // Same attribute filter as GetTypes but with no container lookup, so interfaces the
            // container cannot resolve are still included. Distinct keeps a type listed twice from
            // producing its entries twice.
            var serviceTypes = _types.Where(i => i.IsInterface && i.GetCustomAttributes(true).Any(p => p is ServiceBundleAttribute)).Distinct().ToArray();
            var serviceEntries = new List<ServiceEntry>();
            foreach (var type in serviceTypes)
            {
                serviceEntries.AddRange(_clrServiceEntryFactory.CreateServiceEntry(type));
            }

            return serviceEntries;
        }

        /// <summary>
        /// 获取所有可用的服务类型。
        /// </summary>
        /// <returns>对应服务的类型列表。</returns>
        public IEnumerable<Type> GetTypes()
        {
            // ToArray runs the filter once here, so each container probe happens once per call and
            // not again on each enumeration of the result.
            var serviceTypes = _types.Where(i =>
                    {
                        var t = i;
                        if (t.IsInterface)
                        {
                            if (t.GetCustomAttributes(true).Any(p => p is ServiceBundleAttribute))
                            {
                                try
                                {
                                    // The resolved instance only serves as a probe and is
                                    // discarded. A null result or an ActivationException excludes
                                    // the type; any other exception escapes from GetTypes.
                                    return EnterpriseLibraryContainer.Current.GetInstance(i) != null;
                                }
                                catch (ActivationException)
                                {
                                    return false;
                                }
                            }
                        }
                        return false;
                    }).Distinct().ToArray();
            return serviceTypes;
        }
    }
}
