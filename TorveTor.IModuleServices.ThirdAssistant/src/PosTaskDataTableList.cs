/*
 * Task data carrying PosTableListItem entries in TableList, which is null until assigned.
 * PosTaskDataBase records src as Source.
 */
using System.Collections.Generic;

namespace TorveTor.IModuleServices.ThirdAssistant.Models
{
    /// <summary>
    /// 任务数据结构 由网络支持平台皮发给POS服务器进行独立执行的业务功能处理
    /// </summary>
    public class PosTaskDataTableList:PosTaskDataBase
    {
        public PosTaskDataTableList(PosTaskDataSource src):base(src)
        {
        }
        public List<PosTableListItem> TableList { get; set; }
    }
}
