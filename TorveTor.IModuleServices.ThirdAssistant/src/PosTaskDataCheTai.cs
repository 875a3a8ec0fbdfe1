
/*
 * Task data for a single TableNo. The constructor just hands src to PosTaskDataBase to be stored
 * as Source.
 */
namespace TorveTor.IModuleServices.ThirdAssistant.Models
{
    /// <summary>
    /// 任务数据结构 由网络支持平台皮发给POS服务器进行独立执行的业务功能处理
    /// </summary>
    public class PosTaskDataCheTai:PosTaskDataBase
    {
        public PosTaskDataCheTai(PosTaskDataSource src):base(src)
        {
        }
        public string TableNo { get; set; }
    }
}
