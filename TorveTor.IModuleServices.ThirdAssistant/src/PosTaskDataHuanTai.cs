
/*
 * Task data carrying FromTableNo and ToTableNo as strings. The constructor forwards src to
 * PosTaskDataBase, which keeps it as Source.
 */
namespace TorveTor.IModuleServices.ThirdAssistant.Models
{
    /// <summary>
    /// 任务数据结构 由网络支持平台皮发给POS服务器进行独立执行的业务功能处理
    /// </summary>
    public class PosTaskDataHuanTai:PosTaskDataBase
    {
        public PosTaskDataHuanTai(PosTaskDataSource src):base(src)
        {
        }
        public string FromTableNo { get; set; }
        public string ToTableNo { get; set; }
    }
}
