/*
 * Forwards payment detail inserts and lookups by flow number to the injected
 * OrdPayDetailRepository, adding no checks or state.
 */
using TorveTor.IModuleServices.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder.Models;
using TorveTor.Modules.CookbookOrder.Repositories;
using System.Collections.Generic;

namespace TorveTor.Modules.CookbookOrder.Domain
{
    public class OrdPayDetailService : IOrdPayDetailService
    {
        /// <summary>
        /// Set once in the constructor; both methods use it.
        /// </summary>
        private readonly OrdPayDetailRepository _ordPayDetailRepository;


        public OrdPayDetailService(OrdPayDetailRepository ordPayDetailRepository)
        {
            _ordPayDetailRepository = ordPayDetailRepository;
        }

        /// <summary>
        /// 插入支付明细
        /// </summary>
        public bool AddOrdPayDetail(List<OrdPayDetail> ordPayDetail)
        {
            return _ordPayDetailRepository.AddOrdPayDetail(ordPayDetail);
        }

        /// <summary>
        /// 根据流水号查询支付明细
        /// </summary>
        public List<OrdPayDetail> GetOrdPayDetailByFlowNo(string flowNo)
        {
            // flowNo is passed unchanged, and the result is a list, so several payment details can
            // come back for one flow number.
            return _ordPayDetailRepository.GetOrdPayDetailByFlowNo(flowNo);
        }
    }
}
