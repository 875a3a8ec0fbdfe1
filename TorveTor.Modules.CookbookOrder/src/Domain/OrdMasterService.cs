/*
 * Forwards order master operations to the injected OrdMasterRepository: adding an order,
 * cancelling it, lookups by platform order number or flow number, confirming or rejecting a
 * pending order, and three paged lists for pending, processed and cancelled orders. No method adds
 * checks or state, so each bool or record comes straight from the repository.
 */
using TorveTor.Core.Common.FormatModel;
using TorveTor.IModuleServices.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder.Models;
using TorveTor.Modules.CookbookOrder.Repositories;

namespace TorveTor.Modules.CookbookOrder.Domain
{
    public class OrdMasterService : IOrdMasterService
    {
        private readonly OrdMasterRepository _ordMasterRepository;


        public OrdMasterService(OrdMasterRepository ordMasterRepository)
        {
            _ordMasterRepository = ordMasterRepository;
        }

        /// <summary>
        /// 添加OrdMaster
        /// </summary>
        public bool AddOrdMaster(OrdMaster ordMaster)
        {
            return _ordMasterRepository.AddOrdMaster(ordMaster);
        }

        /// <summary>
        /// 取消订单
        /// </summary>
        public bool UpdateCancelOrder(OrdMaster ordMaster)
        {
            return _ordMasterRepository.UpdateCancelOrder(ordMaster);
        }

        /// <summary>
        /// 根据外卖平台订单号获取物理账单
        /// </summary>
        public OrdMaster GetOrdMasterByNo(string orderNo,string wmFrom)
        {
            // Calls the repository method named GetOrderMasterByNo and keeps orderNo before
            // wmFrom; both values are required, because the lookup uses them together.
            return _ordMasterRepository.GetOrderMasterByNo(orderNo,wmFrom);
        }

        /// <summary>
        /// 根据平台订单流水号获取物理账单
        /// </summary>
        public OrdMaster GetOrdMasterByFlowNo(string flowNo)
        {
            return _ordMasterRepository.GetOrdMasterByFlowNo(flowNo);
        }
        /// <summary>
        /// 接受平台来单
        /// </summary>
        public bool ConfirmOrder(string flowNo,string wmFrom,string tranFlowNo)
        {
            // All three values go through in flowNo, wmFrom, tranFlowNo order, and
            // CancelPendeOrder takes the same three in the same order.
            return _ordMasterRepository.ConfirmOrder(flowNo,wmFrom, tranFlowNo);
        }

        /// <summary>
        /// 未处理订单拒单
        /// </summary>
        public bool CancelPendeOrder(string flowNo, string wmFrom,string tranFlowNo)
        {
            return _ordMasterRepository.CancelPendeOrder(flowNo, wmFrom, tranFlowNo);
        }

        /// <summary>
        /// The three paging methods share QueryOrdMasterParams and differ only in which repository
        /// query they call.
        /// </summary>
        public Page<OrdMaster> GetPendingOrdMasterPaging(QueryOrdMasterParams queryParams)
        {
            return _ordMasterRepository.GetPendingOrdMasterPaging(queryParams);
        }

        public Page<OrdMaster> GetProcessOrdMasterPaging(QueryOrdMasterParams queryParams)
        {
            return _ordMasterRepository.GetProcessOrdMasterPaging(queryParams);
        }

        public Page<OrdMaster> GetCancelOrdMasterPaging(QueryOrdMasterParams queryParams)
        {
            return _ordMasterRepository.GetCancelOrdMasterPaging(queryParams);
        }
    }
}
