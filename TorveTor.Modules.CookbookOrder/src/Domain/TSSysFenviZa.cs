/*
 * Passes each TSSysInfo call straight through to TSSysInfoRepository with no caching, checks or
 * changes, so the results, a missing name and any failure are whatever the repository gives.
 */
using System.Collections.Generic;
using TorveTor.IModuleServices.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder.Models;
using TorveTor.Modules.CookbookOrder.Repositories;

namespace TorveTor.Modules.CookbookOrder.Domain
{
    public class TSSysFenviZa : ITSSysFenviZa
    {
        /// <summary>
        /// Set by the constructor and the only data source; every method delegates to it.
        /// </summary>
        private readonly TSSysInfoRepository _repository;

        public TSSysFenviZa(TSSysInfoRepository repository)
        {
            this._repository = repository;
        }

        public bool AddTSSysInfo(List<TSSysInfo> tsSysInfos)
        {
            return _repository.AddTSSysInfo(tsSysInfos);
        }

        public TSSysInfo GetTSSysInfoByName(string name)
        {
            return _repository.GetTSSysInfoByName(name);
        }

        public int GetTSSysInfoPackageId()
        {
            return _repository.GetTSSysInfoPackageId();
        }

        public bool RemoveAllData()
        {
            return _repository.RemoveAllData();
        }
    }
}
