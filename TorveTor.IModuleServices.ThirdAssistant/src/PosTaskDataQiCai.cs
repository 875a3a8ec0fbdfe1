
/*
 * Task data holding one TableNo and nothing beyond the inherited fields. src becomes Source in the
 * base constructor.
 */
namespace TorveTor.IModuleServices.ThirdAssistant.Models
{
    /// <summary>
    /// 任务数据结构 由网络支持平台皮发给POS服务器进行独立执行的业务功能处理
    /// </summary>
    public class PosTaskDataQiCai:PosTaskDataBase
    {
        public PosTaskDataQiCai(PosTaskDataSource src):base(src)
        {
        }
        public string TableNo { get; set; }
    }
}
