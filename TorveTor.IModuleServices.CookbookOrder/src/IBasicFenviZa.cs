using System;

namespace TorveTor.IModuleServices.CookbookOrder
{
    /// <summary>
    /// Generates the flow numbers used across the ordering module.
    /// </summary>
    public interface IBasicFenviZa
    {
        /// <summary>
        /// 获取交易流水号(规则:DateTime.Now.ToString("yyyyMMdd") + 7位自增数字)
        /// </summary>
        string GetTranFlowNo();
        /// <summary>
        /// 根据数目生成交易流水号
        /// </summary>
        /// <returns></returns>
        string GetTranFlowNoByNum(string num);

        /// <summary>
        /// UUID
        /// </summary>
        string GetFlowNo();
        /// <summary>
        /// 获取支付交易流水号(规则:DateTime.Now.ToString("yyyyMMddHHmmss") + 4位自增数字)
        /// </summary>
        string GetPayTranFlowNo();
        /// <summary>
        /// 获取外卖流水号(规则:DateTime.Now.ToString("yyyyMMdd") + 3位自增数字)
        /// </summary>
        string GetTakeawayFlowNo();
        /// <summary>
        /// 获取外卖取餐号(规则:1-999)
        /// </summary>
        /// <returns></returns>
        int GetTakeawaySerialNum();

        /// <summary>
        /// 获取当前班次底单号 （流水号长度12位）（规则：IP后4位IP后2位顺序号）
        /// </summary>
        /// <returns></returns>
        string GetCurrentShiftFlowNo();
        /// <summary>
        /// 获取班次底单号 （流水号长度12位）（规则：交易班次的最大帐号4位年月日6位顺序号2位）
        /// </summary>
        /// <returns></returns>
        string GetShiftFlowNo();
        /// <summary>
        /// 读取卡交易表流水号（卡号+'12)+(yyyyMMdd)+ 2
        /// </summary>
        string GetCardTranFlowRule();
        /// <summary>
        /// 读取卡交易表流水号（'HD')+(yyyyMMdd)+ 2
        /// </summary>
        string GetCardTranFlowHDRule();
        /// <summary>
        /// 读取厨打主表流水号（yyyyMMdd+2位POS机号+1位对应厨打主表的行数）
        /// </summary>
        string GetKitMasterFlowNo();
    }
}
