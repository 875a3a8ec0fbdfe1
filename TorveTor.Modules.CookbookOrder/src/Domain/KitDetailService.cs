/*
 * Forwards kit detail and kit master inserts, plus two full-table reads, to the injected
 * KitDetailRepository, with no checks or state of its own. The read methods return types from the
 * PosPrint.model namespace, which is imported alongside the module's own models.
 */
using PosPrint.model;
using TorveTor.IModuleServices.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder.Models;
using TorveTor.Modules.CookbookOrder.Repositories;
using System.Collections.Generic;

namespace TorveTor.Modules.CookbookOrder.Domain
{
    public class KitDetailService : IKitDetailService
    {
        private readonly KitDetailRepository _repository;


        public KitDetailService(KitDetailRepository repository)
        {
            _repository = repository;
        }

        /// <summary>
        /// Takes the same list type as AddKitDetails but calls a different repository method, so
        /// the method a caller picks decides which repository path runs.
        /// </summary>
        public bool AddKitDetail(List<KitDetail> KitDetail)
        {
            return _repository.AddKitDetail(KitDetail);
        }

        public bool AddKitDetails(List<KitDetail> KitDetail)
        {
            return _repository.AddKitDetails(KitDetail);
        }
        public bool AddKitMaster(List<KitMaster> KitMaster)
        {
            return _repository.AddKitMaster(KitMaster);
        }
        /// <summary>
        /// 获取所有账单记录
        /// </summary>
        public List<TblPosBill> GetPosBillAll()
        {
            // Returns every record the repository yields, with no paging or filtering here.
            return _repository.GetPosBillAll();
        }
        /// <summary>
        /// 获取所有厨显打印记录
        /// </summary>
        public List<tblkitPrtInfo> GetKitPrintAll()
        {
            return _repository.GetKitPrintAll();
        }
    }
}
