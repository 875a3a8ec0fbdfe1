using TorveTor.IModuleServices.CookbookOrder.Models;
using System;
using System.Collections.Generic;

namespace TorveTor.IModuleServices.CookbookOrder
{
    /// <summary>
    /// 销售单明细
    /// </summary>
    public interface IPosTranflowService
    {
        /// <summary>
        /// 添加销售流水明细(如果存在先更新，不存在则插入)
        /// </summary>
        /// <param name="posTranFlowHDs">销售流水明细</param>
        /// <returns></returns>
        bool AddPosTranflow(List<PosTranflow> posTranFlowHDs);

        /// <summary>
        /// Returns the package id of the sales-line package.
        /// </summary>
        int GetPosTranflowPackageId();

        /// <summary>
        /// 获取结账单流水明细
        /// </summary>
        /// <param name="flowNos">结账单数据</param>
        /// <returns></returns>
        List<PosTranflow> GetUpPosTranFlowByFlowNos(params string[] flowNos);


        /// <summary>
        /// 根据结账单号查询交易单流水明细信息
        /// </summary>
        /// <param name="flowNo">结账单号</param>
        /// <returns></returns>
        List<PosTranflow> GetPosTranFlowByFlowNo(string flowNo);

        /// <summary>
        /// 根据交班单数据查询流水明细信息
        /// </summary>
        /// <param name="shiftflowNo">交班单数据</param>
        /// <returns></returns>
        List<PosTranflow> GetPosTranFlowByShiftFlowNo(string shiftflowNo);

        /// <summary>
        /// 根据流水单号查询退菜明细信息
        /// </summary>
        /// <param name="sourceFlowNo">流水单号</param>
        /// <returns></returns>
        bool RtnPosTranFlowByFlowNo(string sourceFlowNo, string rtnFlowNo);
        /// <summary>
        /// 根据交班单数据查询流水明细信息
        /// </summary>
        /// <param name="beginTime">交班单数据</param>
        /// <returns></returns>
        List<PosTranflow> GetPosTranflowByBeginTime(DateTime beginTime, DateTime endTime);
    }
}
