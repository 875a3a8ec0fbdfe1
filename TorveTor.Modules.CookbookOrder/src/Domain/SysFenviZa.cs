/*
 * Forwards single insert, full listing and lookup by any number of names to SysInfoRepository,
 * keeping only the repository reference.
 */
using System.Collections.Generic;
using TorveTor.IModuleServices.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder.Models;
using TorveTor.Modules.CookbookOrder.Repositories;

namespace TorveTor.Modules.CookbookOrder.Domain
{
    public class SysFenviZa : ISysFenviZa
    {
        private readonly SysInfoRepository _sysInfoRepository;

        public SysFenviZa(SysInfoRepository sysInfoRepository)
        {
            _sysInfoRepository = sysInfoRepository;
        }

        public bool AddSysInfo(SysInfo sysInfo)
        {
            return _sysInfoRepository.AddSysInfo(sysInfo);
        }

        public List<SysInfo> GetSysInfos()
        {
            return _sysInfoRepository.GetSysInfos();
        }

        /// <summary>
        /// The names come in as a params array, so callers may list them inline.
        /// </summary>
        public List<SysInfo> GetSysInfosByNames(params string[] names)
        {
            return _sysInfoRepository.GetSysInfosByNames(names);
        }
    }
}
