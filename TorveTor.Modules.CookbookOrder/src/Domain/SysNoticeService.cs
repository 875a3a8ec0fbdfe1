/*
 * Forwards adding a notice, listing notices and marking notices read to SysNoticeRepository.
 */
using System.Collections.Generic;
using TorveTor.Modules.CookbookOrder.Repositories;
using TorveTor.IModuleServices.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder.Models;

namespace TorveTor.Modules.CookbookOrder.Domain
{
    public class SysNoticeService : ISysNoticeService
    {
        private readonly SysNoticeRepository _sysNoticeRepository;

        public SysNoticeService(SysNoticeRepository sysNoticeRepository)
        {
            _sysNoticeRepository = sysNoticeRepository;
        }

        public bool AddNotice(SysNotice sysNotice)
        {
            return _sysNoticeRepository.AddNotice(sysNotice);
        }

        public List<SysNotice> GetSysNotices()
        {
            return _sysNoticeRepository.GetSysNotices();
        }

        /// <summary>
        /// The type is nullable and reaches the repository unchanged, so the repository decides
        /// what a null type marks.
        /// </summary>
        public bool SetReadByType(int? type)
        {
            return _sysNoticeRepository.SetReadByType(type);
        }
    }
}
