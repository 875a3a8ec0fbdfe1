using TorveTor.IModuleServices.CookbookOrder.Models;
using System.Collections.Generic;
using HttpServerHost;
using HttpServerHost.Internal.Implementation;
using HttpServerHost.Implementation;
namespace TorveTor.IModuleServices.CookbookOrder
{
    /// <summary>
    /// POS端打印服务
    /// </summary>
    [ServiceBundle("api/{Service}/{Method}")]
    public interface IPrintService
    {
        /// <summary>
        /// 厨打
        /// </summary>
        /// <param name="foodInfoList">菜品数据</param>
        /// <param name="key">打厨关键字数据</param>
        /// <param name="flowNo">菜品流水单号</param>
        bool KitPrintCore(List<PosTranFlowHD> foodInfoList, string key, string flowNo, User LoginUser, bool isWM, bool isRtn = false, string rtnReasons = "",string typeName="",string content="",string paiHao="",string deskName="");

        /// <summary>
        /// POS小票
        /// </summary>
        /// <param name="foodInfoList">菜品数据</param>
        /// <param name="tanPayList">结算数据</param>
        /// <param name="key">打厨关键字数据</param>
        /// <param name="posNo">pos代号</param>
        /// <param name="LoginUser">登录用户数据</param>
        /// <param name="posBillType">小票类型</param>
        /// <param name="deskLinNos">拼台数据</param>
        /// <param name="flowHDs">打包操作</param>
        /// <returns></returns>
        string PosPrintCore(List<PosTranflow> foodInfoList, List<PosTranPay> tanPayList, string key, User LoginUser, List<TsPosInfo> tsPosInfos, string posNo, bool isQuick = false, string posBillType = "结账单", string deskLinNos = "", List<PosTranFlowHD> flowHDs = null, bool isString = false);
    }
}
