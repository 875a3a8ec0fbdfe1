
/*
 * Task data naming two tables, TableNo1 and TableNo2. The constructor only passes src to
 * PosTaskDataBase, which records it as Source.
 */
namespace TorveTor.IModuleServices.ThirdAssistant.Models
{
    /// <summary>
    /// 任务数据结构 由网络支持平台皮发给POS服务器进行独立执行的业务功能处理
    /// </summary>
    public class PosTaskDataBingTai:PosTaskDataBase
    {
        public PosTaskDataBingTai(PosTaskDataSource src):base(src)
        {
        }
        public string TableNo1 { get; set; }
        public string TableNo2 { get; set; }
    }
}
