using TorveTor.Core.Common.Pay.Model.ServerResult;

namespace TorveTor.Modules.CookbookOrder.waimai
{
    /// <summary>
    /// Operations on takeaway delivery orders. Each one acts on an order number, and the result
    /// reports how the server answered.
    /// </summary>
    public interface ITakeawayService
    {
        /// <summary>
        /// 获取新订单
        /// </summary>
        /// <returns></returns>
        ServerResultOrderDetail GetNewOrder();

        /// <summary>
        /// 获取已取消订单
        /// </summary>
        /// <returns></returns>
        ServerResultOrderDetail GetCancelOrder();

        /// <summary>
        /// 获取已取消订单和退款的订单
        /// </summary>
        /// <returns></returns>
        ServerResultOrderDetail GetAllCanceled();

        /// <summary>
        /// 订单接单操作（从有效订单状态-->配货中状态）
        /// </summary>
        /// <param name="orderNo"></param>
        /// <returns></returns>
        ServerResult<object> AcceptOrder(string orderNo);

        /// <summary>
        /// 接受已取消订单
        /// </summary>
        /// <param name="orderNo"></param>
        /// <returns></returns>
        ServerResult<object> AcceptAllCanceled(string orderNo);

        /// <summary>
        /// 确认配送（从已接单-->配送中状态）
        /// </summary>
        /// <param name="orderNo"></param>
        /// <returns></returns>
        ServerResult<object> ConfirmOrder(string orderNo);

        /// <summary>
        /// 请求取消订单（从已接单-->已取消）
        /// </summary>
        /// <param name="orderNo"></param>
        /// <returns></returns>
        ServerResult<object> CancelOrder(string orderNo);

        /// <summary>
        /// 同意退单
        /// </summary>
        /// <param name="orderNo"></param>
        /// <returns></returns>
        ServerResult<object> AgreerefundOrder(string orderNo);

        /// <summary>
        /// 不同意退单
        /// </summary>
        /// <param name="orderNo"></param>
        /// <returns></returns>
        ServerResult<object> DisagreerefundOrder(string orderNo);

        /// <summary>
        /// 不同意取消
        /// </summary>
        /// <param name="orderNo"></param>
        /// <returns></returns>
        ServerResult<object> AcceptcancelOrder(string orderNo);
    }
}
