using System.Collections.Generic;
using System.Linq;
using TorveTor.Core.Common;
using TorveTor.IModuleServices.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder.Models;
using TorveTor.Models;

namespace TorveTor.Print
{
    /// <summary>Hands out the print job of a settled order.</summary>
    public class PrintProvider
    {
        /// <summary>The job printing bill billCode of order tranFlowNo, settled by a user of group groupId.</summary>
        public PrintTranJob PrintTran(string billCode, string tranFlowNo, string groupId)
        {
            return new PrintTranJob(billCode, tranFlowNo, groupId);
        }
    }

    /// <summary>The printing after an order has been settled.</summary>
    public class PrintTranJob
    {
        public PrintTranJob(string billCode, string tranFlowNo, string groupId)
        {
            BillCode = billCode;
            TranFlowNo = tranFlowNo;
            GroupId = groupId;
        }

        public string BillCode { get; private set; }

        public string TranFlowNo { get; private set; }

        public string GroupId { get; private set; }

        /// <summary>
        /// Sends the order's lines not yet in the kitchen to the kitchen printers (a fast-food order goes under its
        /// quick flow number), then prints the settled bill - the newest bill of the current shift, which the
        /// checkout has just stored - on the terminal's bill printer unless PrinterType is "无".
        /// </summary>
        public void PrintHandle(PrintCommon printCommon, User user, List<TsPosInfo> tsPosInfos, string quickFlowNo, SendPosTranFlowHD sendHD, bool isDesk)
        {
            var lines = (sendHD.Items ?? new List<SendPosTranFlowHD> { sendHD }).Cast<PosTranFlowHD>().ToList();
            printCommon.KitPrintCore(lines, null, isDesk || string.IsNullOrEmpty(quickFlowNo) ? TranFlowNo : quickFlowNo, user, false);

            var printerType = tsPosInfos.FirstOrDefault(p => p.ParaName == "PrinterType")
                ?? ServiceBase.StaticGetService<ITsPosFenviZa>().GetTsPosInfoByParaName("PrinterType");
            if (printerType == null || printerType.ParaValue == "无") return;
            var shiftNo = ServiceBase.StaticGetService<IBasicFenviZa>().GetCurrentShiftFlowNo();
            var bill = ServiceBase.StaticGetService<IPosTranpayService>().GetPosTranPayByShiftNo(shiftNo)
                .OrderByDescending(p => p.Id).FirstOrDefault();
            if (bill == null) return;
            var pays = ServiceBase.StaticGetService<IPosTranpayService>().GetPosTranPayByFlowNo(bill.Flowno);
            var flows = ServiceBase.StaticGetService<IPosTranflowService>().GetPosTranFlowByFlowNo(bill.Flowno);
            var posNo = ServiceBase.StaticGetService<IPosFenviZa>().GetPosInfo().PosNo;
            printCommon.posPrintCore(flows, pays, null, user, tsPosInfos, posNo, !isDesk);
        }
    }
}
