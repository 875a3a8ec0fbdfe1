
/*
 * Task data with no order lines. It carries only the two open-id strings, desk, customer name, two
 * counts and a manual remark. DeskCount and FlowsCount default to 0, and src becomes Source in
 * PosTaskDataBase.
 */
namespace TorveTor.IModuleServices.ThirdAssistant.Models
{
    /// <summary>
    /// 任务数据结构 由网络支持平台皮发给POS服务器进行独立执行的业务功能处理
    /// </summary>
    public class PosTaskDataWxMpOrderWaitConfirm : PosTaskDataBase
    {
        public PosTaskDataWxMpOrderWaitConfirm(PosTaskDataSource src) : base(src)
        {

        }

        public string WxOpenId { get; set; }
        public string PushMsgOpenId { get; set; }
        public string DeskNo { get; set; }
        public string CustomerName { get; set; }
        public int DeskCount { get; set; }
        public int FlowsCount { get; set; }
        public string OrdRemarkManual { get; set; }
    }
}
