/*
 * Order task data using the same PosOrderDetail line list as PosTaskDataAppOrderSendToClient. It
 * is keyed by WxOpenId and PushMsgOpenId rather than by a waiter and a flow number. CustCount is 0
 * unless set.
 */
using System.Collections.Generic;

namespace TorveTor.IModuleServices.ThirdAssistant.Models
{
    /// <summary>
    /// 任务数据结构 由网络支持平台皮发给POS服务器进行独立执行的业务功能处理
    /// </summary>
    public class PosTaskDataWxMpOrderSendToClient : PosTaskDataBase
    {
        public PosTaskDataWxMpOrderSendToClient(PosTaskDataSource src) : base(src)
        {

        }

        public string WxOpenId { get; set; }

        public string PushMsgOpenId { get; set; }
        public string DeskNo { get; set; }
        public int CustCount { get; set; }
        public string OrdRemarkManual { get; set; }
        public string UniqueFlowNo { get; set; }
        public List<PosOrderDetail> OrderDetail { get; set; }
    }
}
