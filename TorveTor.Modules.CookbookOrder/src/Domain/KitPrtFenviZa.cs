/*
 * Forwards kitchen print info inserts, the package id read and the full clear to the injected
 * KitPrtInfoRepository, adding no checks, caching or state.
 */
using TorveTor.IModuleServices.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder.Models;
using TorveTor.Modules.CookbookOrder.Repositories;
using System.Collections.Generic;

namespace TorveTor.Modules.CookbookOrder.Domain
{
    public class KitPrtFenviZa : IKitPrtFenviZa
    {
        /// <summary>
        /// Set once in the constructor and used by all three methods.
        /// </summary>
        private readonly KitPrtInfoRepository _repository;


        public KitPrtFenviZa(KitPrtInfoRepository repository)
        {
            _repository = repository;
        }

        /// <summary>
        /// 添加厨房打印信息
        /// </summary>
        public bool AddKitPrtInfo(List<KitPrtInfo> kitPrtInfos)
        {
            return _repository.AddKitPrtInfo(kitPrtInfos);
        }

        /// <summary>
        /// 获取厨房打印信息packageId
        /// </summary>
        public int GetKitPrtInfoPackageId()
        {
            return _repository.GetKitPrtInfoPackageId();
        }
        public bool RemoveAllData()
        {
            // Nothing is cached here, so the clear needs no local reset.
            return _repository.RemoveAllData();
        }
    }
}
