/*
 * Order task data whose constructor only passes src to PosTaskDataBase, which stores it as the int
 * Source. The order lines travel as PosOrderDetail items in OrderDetail, alongside desk, waiter
 * and print settings.
 */
using System.Collections.Generic;

namespace TorveTor.IModuleServices.ThirdAssistant.Models
{
    /// <summary>
    /// 任务数据结构 由网络支持平台皮发给POS服务器进行独立执行的业务功能处理
    /// </summary>
    public class PosTaskDataAppOrderSendToClient : PosTaskDataBase
    {
        /// <summary>
        /// Nothing else is set here, so OrderDetail is null until it is assigned, and CustCount
        /// starts at 0.
        /// </summary>
        public PosTaskDataAppOrderSendToClient(PosTaskDataSource src) : base(src)
        {

        }

        public string FlowNo { get; set; }
        public string DeskNo { get; set; }
        public string WaiterMan { get; set; }
        public int CustCount { get; set; }
        public string OrdRemarkDef { get; set; }
        public string OrdRemarkManual { get; set; }
        public string UniqueFlowNo { get; set; }
        public bool AutoPrtBillReport { get; set; }
        public string PrintDriverName { get; set; }
        public bool NeedResultDataList { get; set; }
        public List<PosOrderDetail> OrderDetail { get; set; }
    }
}
