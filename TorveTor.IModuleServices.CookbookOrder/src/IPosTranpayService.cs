using TorveTor.IModuleServices.CookbookOrder.Models;
using System;
using System.Collections.Generic;
using TorveTor.Core.Common.FormatModel;
using HttpServerHost;
using HttpServerHost.Internal.Implementation;
using HttpServerHost.Implementation;
namespace TorveTor.IModuleServices.CookbookOrder
{
    /// <summary>
    /// 销售单支付方式
    /// </summary>
    public interface IPosTranpayService
    {
        /// <summary>
        /// 添加销售记录支付项信息(如果存在先更新，不存在则插入)
        /// </summary>
        /// <param name="posTranFlowHDs">销售记录支付项信息</param>
        /// <returns></returns>
        bool AddPosTranPay(List<PosTranPay> posTranFlowHDs);

        /// <summary>
        /// Returns the package id of the sales-payment package.
        /// </summary>
        int GetPosTranPayPackageId();

        /// <summary>
        /// 分页查询与结账单流水号
        /// </summary>
        /// <param name="queryParams">分页参数</param>
        Page<string> GetUpPosTranPayFlowNos(QueryParams queryParams);

        /// <summary>
        /// Gets a single payment item by id, for upload.
        /// </summary>
        PosTranPay GetUpPosTranPayById(int id);

        /// <summary>
        /// 依据结账单号查询闭合式自返馈型支付项
        /// </summary>
        /// <param name="flowNos"></param>
        List<PosTranPay> GetUpPosTranPayByFlowNos(params string[] flowNos);


        /// <summary>
        /// 根据流水单号查询支付方式
        /// </summary>
        /// <param name="flowNo">流水单号</param>
        List<PosTranPay> GetPosTranPayByFlowNo(string flowNo);

        /// <summary>
        /// 根据冲正单号查询支付方式
        /// </summary>
        /// <param name="flowNo">流水单号</param>
        List<PosTranPay> GetPosTranPayByRtnFlowNo(string flowNo);
    


        /// <summary>
        /// 根据流水单号修改冲正单号信息
        /// </summary>
        /// <param name="sourceFlowNo">流水单号</param>
        /// <returns></returns>
        bool RtnPosTranPayByFlowNo(string sourceFlowNo, string rtnFlowNo);
        /// <summary>
        /// Marks the payments of one flow number as uploaded.
        /// </summary>
        bool SetUpPloadByFlowNos(string flowNo);
        /// <summary>
        /// Tells whether the given shift number is present in the payment records.
        /// </summary>
        bool IsShift(string shiftNo);

        /// <summary>
        /// 根据交班单号查询销售流水单收款方式
        /// </summary>
        /// <param name="shiftNo">交班单号</param>
        /// <returns>返回流水单收款方式</returns>
        List<PosTranPay> GetPosTranPayByShiftNo(string shiftNo);

        /// <summary>
        /// 根据开始时间（含）查询收款数据
        /// </summary>
        /// <param name="beginTime"></param>
        /// <returns></returns>
        List<PosTranPay> GetPosTranPayByBeginTime(DateTime beginTime, DateTime endTime);

        /// <summary>
        /// 分页获取支付方式
        /// </summary>
        /// <param name="queryParams"></param>
        /// <returns></returns>
        Page<PosTranPay> GetPosTranPayPaging(QueyTranPayParams queryParams);

        /// <summary>
        /// 根据开始时间（含）查询收款数据
        /// </summary>
        /// <param name="beginTime"></param>
        /// <returns></returns>
        List<PosTranPay> GetPosTranPayByShift(DateTime beginTime);
    }
}
