/*
 * HTTP-routed contract, through the api/{Service}/{Method} pattern, for PosTranOrder records keyed
 * by flow number: an order is placed with a total amount, and orders can be listed, counted,
 * looked up, added or removed.
 */
using System.Collections.Generic;
using HttpServerHost;
using HttpServerHost.Internal.Implementation;
using HttpServerHost.Implementation;
using TorveTor.Core.Common.FormatModel;
using TorveTor.IModuleServices.CookbookOrder.Models;

namespace TorveTor.IModuleServices.CookbookOrder
{
    /// <summary>
    /// 落台服务
    /// </summary>
    [ServiceBundle("api/{Service}/{Method}")]
    public interface IPosTranOrderService  {
        /// <summary>
        /// 获取流水单主服务
        /// </summary>
        /// <param name="flowNo">流水单号</param>
        /// <returns></returns>
        PosTranOrder GetPosTranOrdersByFlowNo(string flowNo);

        /// <summary>
        /// 落台
        /// </summary>
        /// <param name="flowNo">流水单号</param>
        /// <param name="totalAmt">总金额</param>
        /// <returns></returns>
        bool PlaceOrder(string flowNo, decimal totalAmt);

        /// <summary>
        /// 查询多个订单
        /// </summary>
        /// <returns></returns>
        List<PosTranOrder> GetPosTranOrders();

        /// <summary>
        /// 查询订单记录数
        /// </summary>
        /// <returns></returns>
        int GetPosTranOrderCount();

        /// <summary>
        /// Takes the existing flow number and a second one, newFlowNo, and reports the outcome as a
        /// bool.
        /// </summary>
        bool TakeOrder(string flowNo, string newFlowNo);
        /// <summary>
        /// Has the same signature as IPosDeskFenviZa.SetWholeRemark: one flow number plus an array
        /// of remark strings, so several remarks are set in one call.
        /// </summary>
        bool SetWholeRemark(string flowNo, string[] tasteList);
        bool AddPosTranOrders(PosTranOrder posTranOrder);
        bool RemovePosTranOrderByFlowNo(string flowNo);
    }
}
