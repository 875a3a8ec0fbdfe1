/*
 * Task data carrying PosTableBillListItem rows in BillList, which is null until assigned. The
 * constructor forwards src to the base's Source.
 */
using System.Collections.Generic;

namespace TorveTor.IModuleServices.ThirdAssistant.Models
{
    /// <summary>
    /// 任务数据结构 由网络支持平台皮发给POS服务器进行独立执行的业务功能处理
    /// </summary>
    public class PosTaskDataTableBillList : PosTaskDataBase
    {
        public PosTaskDataTableBillList(PosTaskDataSource src) : base(src)
        {
        }
        public List<PosTableBillListItem> BillList { get; set; }
    }
}
