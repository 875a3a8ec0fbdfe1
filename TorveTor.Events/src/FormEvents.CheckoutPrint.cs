/*
 * Handles what happens after a bill is settled at the point of sale: the dine-in load path,
 * fast-food confirmation, takeaway and self-checkout. The load-time dine-in method only calls
 * ClearStatistics on the key's IPosDeskFenviZa service for the flow number. Each of the other
 * three reads the PrinterType setting once and resolves IPrintService by key to print a checkout
 * receipt through PosPrintCore. They also print a kitchen ticket through KitPrintCore, using the
 * PaiHao of the first payment row.
 */
using Newtonsoft.Json;
using TorveTor.WebUI;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using TorveTor.Core.Common;
using TorveTor.IModuleServices.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder.Models;
using TorveTor.Core.System;

namespace TorveTor.Events
{
    public partial class FormEvents
    {
        /// <summary>
        /// 结账方法(加载时)
        /// </summary>
        /// <param name="isFastFood">是否快点</param>
        public void CheckOutPayAfter(List<PosTranPay> posTranPay, List<PosTranflow> posTranflow, List<PosTranFlowHD> flows, bool isFastFood, string shiftNo, PosInfo posinfo, string key, object total, string flowNo,
            PosTranPayHD discount, PosTranPayHD member, string quickflowno)
        {
            // Frees the table of the settled bill. Nothing is printed at this stage.
            ServiceBase.StaticGetServiceByKey<IPosDeskFenviZa>(key).ClearStatistics(flowNo);
        }

        /// <summary>
        /// 快餐结账方法(点击确认后)
        /// </summary>        
        public void FastFoodCheckOutPayAfter(List<PosTranPay> posTranPay, List<PosTranflow> posTranflow, List<PosTranFlowHD> flows, bool isFastFood, string shiftNo, PosInfo posinfo, string key, object total,
            string flowNo, PosTranPayHD discount, PosTranPayHD member, string quickflowno)
        {
            // The setting is used both as the gate for printing and as the single-item settings
            // list passed to PosPrintCore.
            var tsPosInfoItems = ServiceBase.StaticGetService<ITsPosFenviZa>().GetTsPosInfoByParaName("PrinterType");

            //快餐无论是否打印结账单都要打印厨通单
            if (isFastFood)
            {
                // This sits outside the PrinterType check, so fast food sends the kitchen ticket
                // even when receipts are off. PaiHao is null when posTranPay is empty.
                ServiceBase.StaticGetServiceByKey<IPrintService>(key).KitPrintCore(flows, null, quickflowno, LoginUser, false, false, "", "", "", posTranPay.FirstOrDefault()?.PaiHao,"");
            }
            // A PrinterType value of "无" (none) turns off receipt printing.
            if (tsPosInfoItems.ParaValue != "无")
            {
                // The HD flows are converted to receipt lines for flowNo and shiftNo only when a
                // receipt will be printed.
                var posflows = ConvertPosTranflows(flows, flowNo, shiftNo);
                var user = LoginUser;
                // Unlike the takeaway call, this one passes the linked desk name and the original
                // HD flows.
                ServiceBase.StaticGetServiceByKey<IPrintService>(key).PosPrintCore(posflows, posTranPay, null, user, new List<TsPosInfo> { tsPosInfoItems }, posinfo.PosNo, isFastFood, "结账单", _LinkDeskName, flows);
            }
        }

        /// <summary>
        /// 外卖结账(加载时)
        /// </summary>
        public void TakeAwaySubmit(List<PosTranFlowHD> flows, List<PosTranPay> posTranPay, List<PosTranflow> posTranflow, PosInfo posinfo, string key, string quickflowno)
        {
            var user = LoginUser;
            var tsPosInfoItems = ServiceBase.StaticGetService<ITsPosFenviZa>().GetTsPosInfoByParaName("PrinterType");
            //因为自助收银都是外卖 所以外卖无论是否打印结账单都要打印厨通单
            if (tsPosInfoItems.ParaValue != "无")
            {
                // Here both the receipt and the kitchen ticket are inside the check, so a "无"
                // setting prints neither. The caller's posTranflow is printed as is, with the
                // fast-food flag set to true.
                ServiceBase.StaticGetServiceByKey<IPrintService>(key).PosPrintCore(posTranflow, posTranPay, null, user, new List<TsPosInfo> { tsPosInfoItems }, posinfo.PosNo, true, "结账单", "", null);
                // The fifth argument is true here, where the fast-food call passes false.
                ServiceBase.StaticGetServiceByKey<IPrintService>(key).KitPrintCore(flows, null, quickflowno, LoginUser, true, false, "", "", "", posTranPay.FirstOrDefault()?.PaiHao,"");
            }
        }

        /// <summary>
        /// 自助收银结账(加载时)
        /// </summary>
        public void SelfCheckOutSubmit(List<PosTranFlowHD> flows, List<PosTranPay> posTranPay, List<PosTranflow> posTranflow, PosInfo posinfo, string key, string quickflowno)
        {
            var user = LoginUser;
            var tsPosInfoItems = ServiceBase.StaticGetService<ITsPosFenviZa>().GetTsPosInfoByParaName("PrinterType");
            //因为自助收银都是外卖 所以外卖无论是否打印结账单都要打印厨通单
            if (tsPosInfoItems.ParaValue != "无")
            {
                // This follows the same steps and arguments as the takeaway path above.
                ServiceBase.StaticGetServiceByKey<IPrintService>(key).PosPrintCore(posTranflow, posTranPay, null, user, new List<TsPosInfo> { tsPosInfoItems }, posinfo.PosNo, true, "结账单", "", null);
                ServiceBase.StaticGetServiceByKey<IPrintService>(key).KitPrintCore(flows, null, quickflowno, LoginUser, true, false, "", "", "", posTranPay.FirstOrDefault()?.PaiHao,"");
            }
        }
    }
}
