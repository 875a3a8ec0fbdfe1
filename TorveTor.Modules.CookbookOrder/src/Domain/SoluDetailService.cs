/*
 * Forwards batch insert, lookup by number and type, the package id and a full wipe for SoluDetail
 * records to SoluDetailRepository.
 */
using System.Collections.Generic;
using TorveTor.IModuleServices.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder.Models;
using TorveTor.Modules.CookbookOrder.Repositories;

namespace TorveTor.Modules.CookbookOrder.Domain
{
    public class SoluDetailService : ISoluDetailService
    {
        private readonly SoluDetailRepository _soluDetailRepository;

        public SoluDetailService(SoluDetailRepository soluDetailRepository)
        {
            _soluDetailRepository = soluDetailRepository;
        }

        public bool AddSoluDetail(List<SoluDetail> soluDetail)
        {
            return _soluDetailRepository.AddSoluDetail(soluDetail);
        }

        /// <summary>
        /// The number and the type are both passed on, so the lookup is narrowed by the pair rather
        /// than by the number alone.
        /// </summary>
        public List<SoluDetail> GetSoluDetailBySoluNo(string soluNo, string soluType)
        {
            return _soluDetailRepository.GetSoluDetailBySoluNo(soluNo, soluType);
        }

        public int GetSoluDetailPackageId()
        {
            return _soluDetailRepository.GetSoluDetailPackageId();
        }

        public bool RemoveAllData()
        {
            return _soluDetailRepository.RemoveAllData();
        }
    }
}
