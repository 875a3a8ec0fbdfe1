/*
 * Task data wrapping a list of PosTableBillPaymentInfo records, each tagged with its own TableNo.
 * The list is null until set, and src becomes the base's Source.
 */
using System.Collections.Generic;

namespace TorveTor.IModuleServices.ThirdAssistant.Models
{
    /// <summary>
    /// 任务数据结构 由网络支持平台皮发给POS服务器进行独立执行的业务功能处理
    /// </summary>
    public class PosTaskDataTableBillPaymentInfo : PosTaskDataBase
    {
        public PosTaskDataTableBillPaymentInfo(PosTaskDataSource src) : base(src)
        {
        }
        public List<PosTableBillPaymentInfo> PaymentInfoList { get; set; }
    }
}
