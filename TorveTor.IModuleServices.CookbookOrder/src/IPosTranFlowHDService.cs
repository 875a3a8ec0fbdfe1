using System.Collections.Generic;
using HttpServerHost;
using HttpServerHost.Internal.Implementation;
using HttpServerHost.Implementation;
using TorveTor.IModuleServices.CookbookOrder.Models;

namespace TorveTor.IModuleServices.CookbookOrder
{
    /// <summary>
    /// POS点菜服务端接口
    /// </summary>
    [ServiceBundle("api/{Service}/{Method}")]
    public interface IPosTranFlowHDService 
    {
        /// <summary>
        /// 添加点菜流水
        /// </summary>
        /// <param name="posTranFlowHDs">点菜数据</param>
        /// <returns></returns>
        bool AddPosTranFlowHD(List<PosTranFlowHD> posTranFlowHDs);

        /// <summary>
        /// 根据单号获取点菜流水
        /// </summary>
        /// <param name="flowNos">流水单号</param>
        /// <returns></returns>
        List<PosTranFlowHD> GetPosTranFlowHDByFlowNos(string[] flowNos);

        /// <summary>
        /// 修改开台单使用状态
        /// </summary>
        /// <param name="flowNo"></param>
        /// <param name="inUse"></param>
        /// <returns></returns>
        bool SetTakeOrderUse(string flowNo, string inUse);

        /// <summary>
        /// 根据编号获取点菜流水
        /// </summary>
        /// <param name="id">流水编号</param>
        /// <returns></returns>
        PosTranFlowHD GetPosTranFlowHDById(int id);

        /// <summary>
        /// 删除未上厨房的流水数据
        /// </summary>
        /// <param name="tids">数据编号</param>
        /// <returns></returns>
        bool DeletePosTranFlowHDByUnconfirmed(params int[] tids);

        /// <summary>
        /// 套菜修改
        /// </summary>
        /// <param name="id"></param>
        /// <param name="posTranFlowHD"></param>
        /// <returns></returns>
        bool EditPackagePosTranFlowHD(int id, PosTranFlowHD posTranFlowHD);

        /// <summary>
        /// 获取快餐流水数据
        /// </summary>
        /// <returns></returns>
        List<PosTranFlowHD> GetPosTranFlowHDByQuickFlag();

        /// <summary>
        /// 并单
        /// </summary>
        /// <param name="targetFlowNo"></param>
        /// <param name="flowNos"></param>
        /// <returns></returns>
        bool CombinedTranFlowHD(string targetFlowNo, string[] flowNos);
        /// <summary>
        /// 设置单明状态为已处理
        /// </summary>
        /// <param name="flowNo"></param>
        /// <param name="inUse"></param>
        /// <returns></returns>
        bool SetPosTranFlowSuccess(string flowNo, string inUse);
        /// <summary>
        /// 根据单号及套菜团号获取点菜流水数据
        /// </summary>
        /// <param name="flowNo"></param>
        /// <param name="suitNo"></param>
        /// <returns></returns>
        List<PosTranFlowHD> GetPosTranFlowHDBySuitNo(string flowNo, string suitNo);

        /// <summary>
        /// Returns the package id of the order-line package.
        /// </summary>
        int GetPosTranFlowHDPackageId();
        /// <summary>
        /// Returns all order lines.
        /// </summary>
        List<PosTranFlowHD> GetPosTranFlowHD();

        /// <summary>
        /// Returns the order lines of one flow number.
        /// </summary>
        List<PosTranFlowHD> GetPosTranFlowHDByFlowNo(string flowNo);

        /// <summary>
        /// ID退菜等待厨房确认
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        bool SetWaitById(int id);
        /// <summary>
        /// Marks every returned dish of a flow number as waiting for kitchen confirmation, the
        /// flow-wide form of SetWaitById.
        /// </summary>
        bool SetWaitByFlowNo(string flowNo);

        /// <summary>
        /// 退菜
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        bool ReturnFood(int id, decimal qty, string tranReason);
        /// <summary>
        /// Sets the taste remark on a single order line.
        /// </summary>
        bool SetRemark(int id, string taste);
        /// <summary>
        /// Deletes all order lines of a flow number.
        /// </summary>
        bool DelPosTranFlowHDByFlowNo(string flowNo);
        /// <summary>
        /// Removes the discount from one order line and restores its price.
        /// </summary>
        bool CancelDiscount(int id);
        /// <summary>
        /// Marks one order line as a giveaway, using the given sale method.
        /// </summary>
        bool GiveawayFood(int id, string sellway);

        /// <summary>
        /// Removes a whole-order discount from every line of the flow number.
        /// </summary>
        bool CancelPriceByOrderDiscount(string flowNo);
        /// <summary>
        /// Applies a discount rate to every line of the order; dscStrExt holds the discount
        /// description stored with the lines.
        /// </summary>
        bool SetPriceByOrderDiscount(string flowNo, decimal discount, string dscStrExt);
        /// <summary>
        /// Applies a discount rate to a single order line.
        /// </summary>
        bool DiscountFood(int id, decimal discount, string dscStrExt);
        /// <summary>
        /// Whole-order discount that also takes a discount amount alongside the rate.
        /// </summary>
        bool SetPriceByOrderDiscount1(string flowNo, decimal discount, decimal discountAmt, string dscStrExt);
        /// <summary>
        /// Single-line discount that also takes a discount amount alongside the rate.
        /// </summary>
        bool DiscountFood1(int id, decimal discount, decimal discountAmt, string dscStrExt);

        /// <summary>
        /// Deletes one order line by id.
        /// </summary>
        bool DeletePosTranFlowHDById(int id);

        /// <summary>
        /// Deletes the lines of the given dish within one flow number.
        /// </summary>
        bool DeletePosTranFlowHDByFoodNo(string foodNo, string flowNo);

        /// <summary>
        /// Returns the placed order data for the given flow numbers.
        /// </summary>
        List<PlaceOrder> GetPlaceOrderTranFlow(List<string> flowNos);

        /// <summary>
        /// Removes the lines that have not been placed yet; dishes listed in excludeFoodNo are
        /// kept, and null keeps none.
        /// </summary>
        bool RemoveUnPlaceOrderTranFlow(string flowNo, string[] excludeFoodNo = null);

        /// <summary>
        /// Removes the placed lines of a flow number.
        /// </summary>
        bool RemovePlaceOrderTranFlow(string flowNo);
        /// <summary>
        /// Sets a new sale quantity on one line.
        /// </summary>
        bool UpdatePosTranFlowHD(int id, decimal saleQty);

        /// <summary>
        /// Applies a special discount against the given total amount across the order.
        /// </summary>
        bool SetPriceByOrderSpDiscount(string flowNo, decimal TotalAmt, decimal spDisc, string dscStrExt);

        /// <summary>
        /// Sets a new sale quantity on a dish identified by flow number and dish id.
        /// </summary>
        bool UpdatePosTranFlowHD1(string flowNo, string foodId, decimal saleQty);
        /// <summary>
        /// ID退菜转数量给哪个流水
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        bool TurnFood(int id, string targetFlowNO);
        /// <summary>
        /// Returns the lines of a flow number, with a filter on line status.
        /// </summary>
        List<PosTranFlowHD> GetPosTranFlowHDByFlowNoOrStats(string flowNo);

        /// <summary>
        /// Adds a single order line, the single-item form of AddPosTranFlowHD.
        /// </summary>
        bool AddSinglePosTranFlowHD(PosTranFlowHD posTranFlowHD);
    }
}
