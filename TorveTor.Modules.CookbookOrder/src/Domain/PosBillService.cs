/*
 * Forwards bill print inserts, the package id read and the full clear to the injected
 * PosBillRepository, adding no checks or state.
 */
using TorveTor.IModuleServices.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder.Models;
using TorveTor.Modules.CookbookOrder.Repositories;
using System.Collections.Generic;

namespace TorveTor.Modules.CookbookOrder.Domain
{
    public class PosBillService : IPosBillService
    {
        private readonly PosBillRepository _posBillRepository;


        public PosBillService(PosBillRepository posBillRepository)
        {
            _posBillRepository = posBillRepository;
        }

        /// <summary>
        /// 添加账单打印信息
        /// </summary>
        public bool AddPosBillInfo(List<PosBill> kitPrtInfos)
        {
            // Calls the repository method named AddPosBill and passes the list through as given.
            return _posBillRepository.AddPosBill(kitPrtInfos);
        }

        /// <summary>
        /// 获取账单打印信息packageId
        /// </summary>
        public int GetPosBillPackageId()
        {
            // Returns the repository's value unchanged.
            return _posBillRepository.GetPosBillPackageId();
        }

        public bool RemoveAllData()
        {
            return _posBillRepository.RemoveAllData();
        }
    }
}
