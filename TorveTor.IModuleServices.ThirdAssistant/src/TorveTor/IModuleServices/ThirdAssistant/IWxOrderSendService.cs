using SocketClient.Message;
using SocketClient.Internal.Implementation;

namespace TorveTor.IModuleServices.ThirdAssistant
{
    /// <summary>
    /// Routes follow the api/{Service}/{Method} pattern, and each method's ServiceRouteAttribute
    /// value becomes the {Method} segment. Renaming a route changes the URL clients call, so
    /// existing clients would stop reaching that method. Every method takes a ClientCommand.
    /// WxOrderNotify returns nothing, so the sender gets no result back from that call.
    /// </summary>
    [ServiceBundleAttribute("api/{Service}/{Method}", false)]
    public interface IWxOrderSendService
    {
        /// <summary>
        /// 收银端点击微信小程序消息推送 把订单从待确认区域发送到收银跟踪区
        /// </summary>
        /// <param name="clientcommand"></param>
        /// <returns></returns>
        [ServiceRouteAttribute("wxOrderPack")]
        ServerResult PlaceWxOrderPack(ClientCommand clientcommand);
        /// <summary>
        /// 获取所有餐桌的销售情况
        /// </summary>
        /// <param name="clientcommand"></param>
        /// <returns></returns>
        [ServiceRouteAttribute("GetDeskSaleList")]
        ServiceSaleRowResult GetDeskSaleList(ClientCommand clientcommand);
        /// <summary>
        /// 获得台位结算信息
        /// </summary>
        /// <param name="clientcommand"></param>
        /// <returns></returns>
        [ServiceRouteAttribute("GetDeskPaymentInfo")]
        ServerResult GetDeskPaymentInfo(ClientCommand clientcommand);
        /// <summary>
        /// 台位结算
        /// </summary>
        /// <param name="clientcommand"></param>
        /// <returns></returns>
        [ServiceRouteAttribute("PayDesk")]
        ServerResult PayDesk(ClientCommand clientcommand);
        /// <summary>
        /// 网络订单生成后pos服务器发来的信号，信号发送后表示pos服务器从数据库把最新餐桌数据读取到了内存中了、
        /// </summary>
        /// <param name="clientcommand"></param>
        [ServiceRouteAttribute("WxOrderNotify")]
        void WxOrderNotify(ClientCommand clientcommand);
        /// <summary>
        /// 获取所有包房的销售情况
        /// </summary>
        /// <param name="clientcommand"></param>
        /// <returns></returns>
        [ServiceRouteAttribute("GetRoomInfo")]
        ServiceRoomRowResult GetRoomInfo(ClientCommand clientcommand);
        /// <summary>
        /// 微信用户点餐用到的登陆检查
        /// </summary>
        /// <param name="clientcommand"></param>
        /// <returns></returns>
        [ServiceRouteAttribute("wxFwzlUserLogIn")]
        ServerResult WxFwzlUserLogIn(ClientCommand clientcommand);
        /// <summary>
        /// 检查服务器状态和通知服务器发送最新的数据
        /// </summary>
        /// <param name="clientcommand"></param>
        /// <returns></returns>
        [ServiceRouteAttribute("CheckServerStatus")]
        ServerStatusResult CheckServerStatus(ClientCommand clientcommand);

        /// <summary>
        /// 开台。
        /// </summary>
        /// <param name="clientcommand"></param>
        /// <returns></returns>
        [ServiceRouteAttribute("KaiTai")]
        ServerResult OpenDesk(ClientCommand clientcommand);
        /// <summary>
        /// 包房转台、换台、整单转台等多项，用于包房转台。
        /// </summary>
        /// <param name="clientcommand"></param>
        /// <returns></returns>
        [ServiceRouteAttribute("ChangeDesk")]
        ServerResult ChangeDesk(ClientCommand clientcommand);
        /// <summary>
        /// 包房改台，修改包房号。
        /// </summary>
        /// <param name="clientcommand"></param>
        /// <returns></returns>
        [ServiceRouteAttribute("EditDesk")]
        ServerResult EditDesk(ClientCommand clientcommand);
        /// <summary>
        /// 包房并台，整个包房并到另一个包房里。
        /// </summary>
        /// <param name="clientcommand"></param>
        /// <returns></returns>
        [ServiceRouteAttribute("MergeDesk")]
        ServerResult MergeDesk(ClientCommand clientcommand);

        /// <summary>
        /// 包房撤单。
        /// </summary>
        /// <param name="clientcommand"></param>
        /// <returns></returns>
        [ServiceRouteAttribute("CancelDesk")]
        ServerResult CancelDesk(ClientCommand clientcommand);
        /// <summary>
        /// 包房催菜。
        /// </summary>
        /// <param name="clientcommand"></param>
        /// <returns></returns>
        [ServiceRouteAttribute("DeskHurry")]
        ServerResult DeskHurry(ClientCommand clientcommand);
        /// <summary>
        ///  包房唤醒。
        /// </summary>
        /// <param name="clientcommand"></param>
        /// <returns></returns>
        [ServiceRouteAttribute("DeskWakeUp")]
        ServerResult DeskWakeUp(ClientCommand clientcommand);
        /// <summary>
        /// 包房确认菜品。
        /// </summary>
        /// <param name="clientcommand"></param>
        /// <returns></returns>
        [ServiceRouteAttribute("ConfirmQty")]
        ServerResult ConfirmQty(ClientCommand clientcommand);
        /// <summary>
        /// 包房退菜。
        /// </summary>
        /// <param name="clientcommand"></param>
        /// <returns></returns>
        [ServiceRouteAttribute("ReturnFood")]
        ServerResult ReturnFood(ClientCommand clientcommand);
        /// <summary>
        /// 包房打折。
        /// </summary>
        /// <param name="clientcommand"></param>
        /// <returns></returns>
        [ServiceRouteAttribute("DeskDiscount")]
        ServerResult DeskDiscount(ClientCommand clientcommand);
        /// <summary>
        /// 包房账单打印。
        /// </summary>
        /// <param name="clientcommand"></param>
        /// <returns></returns>
        [ServiceRouteAttribute("PrintDeskBill")]
        ServerResult PrintDeskBill(ClientCommand clientcommand);
    }
}
