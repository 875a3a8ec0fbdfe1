
/*
 * Same shape as PosTaskDataGaiTai: a TableNo plus a CusCount that defaults to 0. The constructor
 * passes src to PosTaskDataBase for Source.
 */
namespace TorveTor.IModuleServices.ThirdAssistant.Models
{
    /// <summary>
    /// 任务数据结构 由网络支持平台皮发给POS服务器进行独立执行的业务功能处理
    /// </summary>
    public class PosTaskDataKaiTai:PosTaskDataBase
    {
        public PosTaskDataKaiTai(PosTaskDataSource src):base(src)
        {
        }
        public int CusCount { get; set; }
        public string TableNo { get; set; }
    }
}
