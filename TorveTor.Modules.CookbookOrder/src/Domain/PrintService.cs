/*
 * Creates a new PrintCommon on each call and hands every argument on to it: one method prints
 * kitchen tickets and the other POS bills.
 */
using System.Collections.Generic;
using TorveTor.Modules.CookbookOrder.Repositories;
using TorveTor.IModuleServices.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder.Models;

namespace TorveTor.Modules.CookbookOrder.Domain
{
    public class PrintService :IPrintService
    {
        public bool KitPrintCore(List<PosTranFlowHD> foodInfoList, string key, string flowNo, User LoginUser, bool isWM, bool isRtn = false, string rtnReasons = "", string typeName = "", string content = "",string paiHao="",string deskName="")
        {
            PrintCommon common=new PrintCommon();
            // The outcome of KitPrintCore1 is not read, so this returns true whenever that call
            // comes back without throwing.
            common.KitPrintCore1(foodInfoList,key,  flowNo, LoginUser, isWM, isRtn, rtnReasons, typeName, content, paiHao, deskName);
            return true;
        }

        public string PosPrintCore(List<PosTranflow> foodInfoList, List<PosTranPay> tanPayList, string key, User LoginUser, List<TsPosInfo> tsPosInfos, string posNo, bool isQuick = false, string posBillType = "结账单",
            string deskLinNos = "", List<PosTranFlowHD> flowHDs = null, bool isString = false)
        {
            PrintCommon common = new PrintCommon();
           // The string from posPrintCore goes back to the caller as is.
           return  common.posPrintCore(foodInfoList, tanPayList, key, LoginUser, tsPosInfos, posNo, isQuick, posBillType,
                deskLinNos, flowHDs, isString);
        }
    }
}
