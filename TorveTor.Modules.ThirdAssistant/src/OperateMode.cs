using TorveTor.IModuleServices.ThirdAssistant.Models;

namespace TorveTor.Modules.ThirdAssistant.Domain
{
    /// <summary>
    /// Business codes of the tasks this terminal builds for head office (PosTask.BizCode); each is the
    /// PosTaskBizCode of the payload it carries.
    /// </summary>
    public enum OperateMode
    {
        /// <summary>PosTaskDataRoomList</summary>
        发送所有餐台 = (int)PosTaskBizCode.RoomList,

        /// <summary>PosTaskDataTableList</summary>
        发送所有餐台信息 = (int)PosTaskBizCode.TableList,

        /// <summary>PosTaskDataTableBillList</summary>
        请求点菜数据 = (int)PosTaskBizCode.TableBillList,

        /// <summary>PosTaskDataTableBillPaymentInfo</summary>
        请求已结账信息 = (int)PosTaskBizCode.TableBillPaymentInfo
    }

    /// <summary>
    /// PosTranFlowHD.Status of bill lines. 1 is a placed line (TorveTor.Modules.CookbookOrder sets it when an order is placed;
    /// lines of status 0 and 2 are dropped by RemoveUnPlaceOrderTranFlow), which the kitchen prints
    /// together with the order.
    /// </summary>
    public enum PosTranFlowStatus
    {
        等待厨房集中打印标记 = 1
    }
}
