/*
 * Forwards desk category inserts, lookups by number, the package id read and the full clear to the
 * injected PosDeskCatRepository, with no checks or state.
 */
using TorveTor.IModuleServices.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder.Models;
using TorveTor.Modules.CookbookOrder.Repositories;
using System.Collections.Generic;

namespace TorveTor.Modules.CookbookOrder.Domain
{
    public class PosDeskCatService : IPosDeskCatService
    {
        private readonly PosDeskCatRepository _repository;

        public PosDeskCatService(PosDeskCatRepository repository)
        {
            _repository = repository;
        }
		
		/// <summary>
        /// 添加方式数据
        /// </summary>
        public bool AddPosDeskCat(List<PosDeskCat> posDeskCats)
        {
            return _repository.AddPosDeskCat(posDeskCats);
        }

        public List<PosDeskCat> GetDeskCatsByIds(params string[] deskcatNos)
        {
            // params lets callers list category numbers inline; calling with none passes an empty
            // array, and the array goes through unchanged.
            return _repository.GetDeskCatsByIds(deskcatNos);
        }

        public int GetPosDeskCatPackageId()
        {
            return _repository.GetPosDeskCatPackageId();
        }

        /// <summary>
        /// 清楚信息
        /// </summary>
        public bool RemoveAllData()
        {
            // Nothing is cached here, so the clear needs no local reset before the call.
            return _repository.RemoveAllData();
        }
    }
}
