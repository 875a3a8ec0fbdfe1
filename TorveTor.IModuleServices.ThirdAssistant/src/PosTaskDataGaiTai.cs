
/*
 * Task data with a TableNo and an int CusCount, which is 0 unless set. src goes to PosTaskDataBase
 * as Source.
 */
namespace TorveTor.IModuleServices.ThirdAssistant.Models
{
    /// <summary>
    /// 任务数据结构 由网络支持平台皮发给POS服务器进行独立执行的业务功能处理
    /// </summary>
    public class PosTaskDataGaiTai:PosTaskDataBase
    {
        public PosTaskDataGaiTai(PosTaskDataSource src):base(src)
        {
        }
        public int CusCount { get; set; }
        public string TableNo { get; set; }
    }
}
