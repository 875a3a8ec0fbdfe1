/*
 * Forwards order detail inserts and lookups by flow number to the injected OrdDetailRepository,
 * with no checks or state of its own.
 */
using TorveTor.IModuleServices.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder.Models;
using TorveTor.Modules.CookbookOrder.Repositories;
using System.Collections.Generic;

namespace TorveTor.Modules.CookbookOrder.Domain
{
    public class OrdDetailService : IOrdDetailService
    {
        /// <summary>
        /// Set once in the constructor and used by both methods.
        /// </summary>
        private readonly OrdDetailRepository _ordDetailRepository;


        public OrdDetailService(OrdDetailRepository ordDetailRepository)
        {
            _ordDetailRepository = ordDetailRepository;
        }

        /// <summary>
        /// 添加OrdDetail
        /// </summary>
        public bool AddOrdDetail(List<OrdDetail> ordDetails)
        {
            return _ordDetailRepository.AddOrdDetail(ordDetails);
        }

        /// <summary>
        /// 根据flow_no查询物理单
        /// </summary>
        public List<OrdDetail> GetOrdDetailByFlowNo(string flowNo)
        {
            // flowNo is passed unchanged, and the matching and ordering of the returned list come
            // from the repository.
            return _ordDetailRepository.GetOrdDetailByFlowNo(flowNo);
        }
    }
}
