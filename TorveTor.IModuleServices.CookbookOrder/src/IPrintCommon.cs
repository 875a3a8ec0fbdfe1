/*
 * Declares one kitchen print call; unlike IPrintService.KitPrintCore it returns void, requires a
 * title, and has no type name, content, paiHao or desk name parameters.
 */
using TorveTor.IModuleServices.CookbookOrder.Models;
using System.Collections.Generic;

namespace TorveTor.IModuleServices.CookbookOrder
{
    public interface IPrintCommon
    {
        /// <summary>
        /// 厨打
        /// </summary>
        /// <param name="foodInfoList">菜品数据</param>
        /// <param name="key">打厨关键字数据</param>
        /// <param name="flowNo">菜品流水单号</param>
        void KitPrintCore(List<PosTranFlowHD> foodInfoList, string key, string flowNo, User LoginUser, bool isWM, string title, bool isRtn = false, string rtnReasons = "");
    }
}
