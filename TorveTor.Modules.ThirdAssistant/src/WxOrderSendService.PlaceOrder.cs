/*
 * Handles an order command sent from a WeChat-side client for a table or a quick counter sale.
 * PlaceWxOrderPack loads food, desk, unit, category and setting data first, checks each requested
 * quantity against remaining stock, and then either stops after the check (CheckOnly "Y") or
 * builds detail rows for the order's flow number. When ordering, it may open the desk and add
 * automatic per-customer items, saves all rows in one batch, re-reads the flow to update desk
 * statistics, and in quick mode also saves payments and turns the rows into settled flow and pay
 * records. Sound and printing run on a background task after a successful save.
 */
using Newtonsoft.Json;
using TorveTor.Core.Common;
using TorveTor.IModuleServices.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder.Models;
using TorveTor.IModuleServices.ThirdAssistant;
using SocketClient.Internal.Implementation;
using SocketClient.Message;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MELMEMEX.Common.Client.PosServer.Entity;
namespace TorveTor.Modules.ThirdAssistant.Domain
{
    public partial class WxOrderSendService : IWxOrderSendService
    {
        /// <summary>
        /// Returns a ServerResult whose ReturnCode is "0" on success and "-1" otherwise. A
        /// CheckOnly value other than "N" or "Y" falls through both branches and returns the
        /// initial failure result unchanged.
        /// </summary>
        public ServerResult PlaceWxOrderPack(ClientCommand clientcommand)
        {
            // Used as DetailDefaultQty on every row built below, including the automatic customer
            // items.
            int numInt = 1;
            // Starts as a failure whose message reports a missing table. It is returned unchanged
            // when a non-quick order names no existing desk, and every success path overwrites
            // ReturnCode and ReturnMsg. ReturnValue is filled only by quick mode with the pickup
            // number.
            ServerResult s = new ServerResult { ReturnCode = "-1", ReturnMsg = "返回失败!桌台不存在", SessionId = clientcommand.SessionId, ReturnValue = "" };
            // Food records for all ordered FoodNos are fetched in one call. Each row below finds
            // its food in this list by FoodNo instead of querying again.
            List<FoodInfo> foodInfoItems = ServiceBase.StaticGetService<IFoodFenviZa>().GetFoodInfoByNos(clientcommand.OrderDetail.RowData.Select(p => p.FoodNo).ToList());
            var deskInfo = _posDeskFenviZa.GetPosDeskInfoByNo(clientcommand.DeskNo);
            // The flow number comes from the desk's open transaction and is null when the desk
            // lookup fails. Quick mode or desk opening may replace it below.
            string flowNo = deskInfo?.TranFlowno;
            // Used only in quick mode, when the saved rows are converted into settled flow
            // records.
            string shiftFlowNo = ServiceBase.StaticGetService<IBasicFenviZa>().GetCurrentShiftFlowNo();
            // POS records for the current POS number. They are passed to the bill and settlement
            // printing calls.
            List<TsPosInfo> tsPosInfoItems = ServiceBase.StaticGetService<ITsPosFenviZa>().GetTsPosInfoByScat(_posinfo.PosNo);
            // Only the value "Y" makes the normal, non-quick path print the bill after the kitchen
            // print.
            string AutoPrt = ServiceBase.StaticGetService<IScFenviZa>().GetPvalueByName("mi_AutoPrtBillReport");
            // The value "C" runs the second automatic customer-item pass below. That pass does not
            // depend on whether the desk was opened in this call.
            string mfSaleMode = ServiceBase.StaticGetService<IScFenviZa>().GetPvalueByName("wx_MfSaleMode");
            List<Unit> unitItems = ServiceBase.StaticGetService<IUnitService>().GetUnit();
            var foodSCatItems = ServiceBase.StaticGetService<IFoodSCatService>().GetFoodSCatByNos(foodInfoItems.Select(p => p.CatNo).ToList());
            // Collects every row for this call: automatic customer items first, then the ordered
            // rows. It is saved in one AddPosTranFlowHD call and reused later by the printing
            // task.
            var posTranFlowHDItems = new List<PosTranFlowHD>();
            // Both flags stay empty unless quick mode sets them to "Y". They decide QuickFlag,
            // InUse and whether new rows get Status 0 (quick) or 1.
            string quickFlag = "";
            string inUseFlow = "";
            // "N" means place the order; "Y" further down only checks stock.
            if (clientcommand.CheckOnly == "N")
            {
                // This validation pass runs before anything is written, so a rejected order
                // changes no desk, stock or flow rows.
                foreach (var orderDetail in clientcommand.OrderDetail.RowData)
                {
                    // Only negative quantities are rejected here; a quantity of zero passes.
                    if (Convert.ToDecimal(orderDetail.SaleQty) < 0)
                    {
                        s.ReturnCode = "-1";
                        s.ReturnMsg = $"{orderDetail.FoodName}数量无效";
                        return s;
                    }
                    // Only foods that have a stock-limit record are checked. Each row is compared
                    // on its own: with LeftQty 2 and SaleQty "3", the result is "-1" with a
                    // message naming the food and the 2 remaining.
                    var foodDisable = ServiceBase.StaticGetService<IFoodDisableService>().GetFoodDisablesByFoodNos(new string[] { orderDetail.FoodNo }).FirstOrDefault();
                    if (foodDisable != null)
                    {
                        if (foodDisable.LeftQty < Convert.ToDecimal(orderDetail.SaleQty))
                        {
                            s.ReturnCode = "-1";
                            s.ReturnMsg = $"{orderDetail.FoodName}库存只剩{foodDisable.LeftQty}件";
                            return s;
                        }
                    }
                }
                // Quick mode needs no desk. It reuses the first existing flow that carries the
                // quick flag, or takes a new flow number when there is none.
                if (clientcommand.QuickMode == "Y")
                {
                    quickFlag = inUseFlow = "Y";
                    var quickFlowHDs = ServiceBase.StaticGetService<IPosTranFlowHDService>().GetPosTranFlowHDByQuickFlag();
                    flowNo = quickFlowHDs.Count == 0 ? ServiceBase.StaticGetService<IBasicFenviZa>().GetTranFlowNo() : quickFlowHDs.FirstOrDefault().FlowNo;
                }
                else if (deskInfo == null)
                {
                    return s;
                }
                else if (deskInfo != null && string.IsNullOrEmpty(deskInfo.TranFlowno))
                {
                    // CustCount is parsed with int.Parse here. The desk is then read again,
                    // because the new flow number is only known after occupying it.
                    _posDeskFenviZa.UseOccupyDesk(deskInfo.DeskNo, int.Parse(clientcommand.CustCount), null);
                    deskInfo = _posDeskFenviZa.GetPosDeskInfoByNo(clientcommand.DeskNo);
                    flowNo = deskInfo?.TranFlowno;
                    string[] custPluNos = null;
                    // AutoDoCustPlu controls automatic per-customer items. "N" turns them off, "D"
                    // adds each item with quantity 1, and any other value uses the customer count
                    // as the quantity.
                    string mfSaleModeCus = _scFenviZa.GetPvalueByName("AutoDoCustPlu");
                    if (mfSaleModeCus != "N")
                    {
                        // Rows already saved for this flow are loaded so that an item already
                        // present is not added again.
                        var tranFlowHDItemsCus = _posTranFlowHDService.GetPosTranFlowHDByFlowNo(flowNo);
                        // CustPluNo holds a comma-separated list of food numbers, which are looked
                        // up as food records below.
                        custPluNos = _scFenviZa.GetPvalueByName("CustPluNo").Split(',');
                        if (custPluNos.Length > 0)
                        {
                            var foodInfoItemsCus = _foodFenviZa.GetFoodInfoByNos(custPluNos.ToList());
                            var foodSCatItemsCus = ServiceBase.StaticGetService<IFoodSCatService>().GetFoodSCatByNos(foodInfoItemsCus.Select(p => p.CatNo).ToList());
                            foreach (var foodInfo in foodInfoItemsCus)
                            {
                                if (tranFlowHDItemsCus.FirstOrDefault(t => t.PluNo == foodInfo.FoodNo) == null)
                                {
                                    var unit = unitItems?.Where(p => p.Unitno == foodInfo?.UnitNo).FirstOrDefault();
                                    var foodSCat = foodSCatItemsCus?.Where(p => p.SCatNo == foodInfo?.CatNo).FirstOrDefault();
                                    // Example: CustCount "4", a mode other than "D" and SalePrice1
                                    // of 2 give SaleQty 4 with SaleAmt, SalePrice and OrgPrice
                                    // each 8, while UnitPrice stays 2. A customer count of "0"
                                    // gives 0, and the item is skipped by the check below.
                                    decimal custCounts = mfSaleModeCus == "D" ? 1 : decimal.Parse(clientcommand.CustCount);
                                    if (custCounts >= 1)
                                    {
                                        // This branch is reached only outside quick mode, so
                                        // quickFlag is empty and these rows get Status 1.
                                        posTranFlowHDItems.Add(new PosTranFlowHD
                                        {
                                            Account = _posinfo.Account,
                                            WarehouseID = _posinfo.WarehouseID,
                                            PluNo = foodInfo.FoodNo,
                                            FlowNo = flowNo,
                                            PluName = foodInfo.FoodName,
                                            UnitName = unit?.Unitname,
                                            FoodType = foodInfo.FoodType,
                                            Itemsize = foodInfo.ItemSize,
                                            SellWay = "A",
                                            SaleQty = custCounts,
                                            SalePrice = custCounts * foodInfo.SalePrice1.GetValueOrDefault(),
                                            SaleAmt = custCounts * foodInfo.SalePrice1.GetValueOrDefault(),
                                            CanSellDay = foodInfo.CanSellDay,
                                            ChangePxFlag = foodInfo.ChangepxFlag,
                                            DiscFlag = foodInfo.DiscFlag,
                                            FlagGroup = foodInfo.FlagGroup,
                                            FromWxOpenId = clientcommand.WxOpenId,
                                            BcatNo = foodSCat?.BCatNo,
                                            ScatNo = foodSCat?.SCatNo,
                                            PrintKitAndKC = foodInfo.PrintKitAndKC,
                                            PrintName = foodInfo.PrinterName,
                                            OrgPrice = custCounts * foodInfo.SalePrice1.GetValueOrDefault(),
                                            OrgUnitPrice = foodInfo.SalePrice1.GetValueOrDefault(),
                                            UnitPrice = foodInfo.SalePrice1.GetValueOrDefault(),
                                            DetailDefaultQty = numInt,
                                            MemberPrice = foodInfo.MemberPrice,
                                            PrintNameBK = foodInfo.PrinterNameExt1,
                                            PrintNameKC = foodInfo.PrinterNameExt2,
                                            Status = quickFlag == "Y" ? (short)0 : (short)1
                                        });
                                    }
                                }
                            }
                        }
                    }
                }
                // Runs in quick mode too, and also for desks that already had a flow. Besides
                // saved rows, it skips food numbers already queued by the first pass, so a desk
                // opened in this call does not get its customer items twice.
                if (mfSaleMode == "C")
                {
                    string[] custPluNosC = null;
                    string mfSaleModeCusC = _scFenviZa.GetPvalueByName("AutoDoCustPlu");
                    if (mfSaleModeCusC != "N")
                    {
                        // In quick mode this reads the reused or newly taken quick flow number.
                        var tranFlowHDItemsCus = _posTranFlowHDService.GetPosTranFlowHDByFlowNo(flowNo);
                        custPluNosC = _scFenviZa.GetPvalueByName("CustPluNo").Split(',');
                        if (custPluNosC.Length > 0)
                        {
                            var foodInfoItemsCus = _foodFenviZa.GetFoodInfoByNos(custPluNosC.ToList());
                            var foodSCatItemsCus = ServiceBase.StaticGetService<IFoodSCatService>().GetFoodSCatByNos(foodInfoItemsCus.Select(p => p.CatNo).ToList());
                            foreach (var foodInfo in foodInfoItemsCus)
                            {
                                if (tranFlowHDItemsCus.FirstOrDefault(t => t.PluNo == foodInfo.FoodNo) == null && posTranFlowHDItems.FirstOrDefault(t => t.PluNo == foodInfo.FoodNo) == null)
                                {
                                    var unit = unitItems?.Where(p => p.Unitno == foodInfo?.UnitNo).FirstOrDefault();
                                    var foodSCat = foodSCatItemsCus?.Where(p => p.SCatNo == foodInfo?.CatNo).FirstOrDefault();
                                    // Same quantity rule as the first pass: "D" gives 1, otherwise
                                    // the parsed customer count, and below 1 the item is skipped.
                                    decimal custCounts = mfSaleModeCusC == "D" ? 1 : decimal.Parse(clientcommand.CustCount);
                                    if (custCounts >= 1)
                                    {
                                        // Status here follows quick mode, because this pass can
                                        // run for quick orders.
                                        posTranFlowHDItems.Add(new PosTranFlowHD
                                        {
                                            Account = _posinfo.Account,
                                            WarehouseID = _posinfo.WarehouseID,
                                            PluNo = foodInfo.FoodNo,
                                            FlowNo = flowNo,
                                            PluName = foodInfo.FoodName,
                                            UnitName = unit?.Unitname,
                                            FoodType = foodInfo.FoodType,
                                            Itemsize = foodInfo.ItemSize,
                                            SellWay = "A",
                                            SaleQty = custCounts,
                                            SalePrice = custCounts * foodInfo.SalePrice1.GetValueOrDefault(),
                                            SaleAmt = custCounts * foodInfo.SalePrice1.GetValueOrDefault(),
                                            CanSellDay = foodInfo.CanSellDay,
                                            ChangePxFlag = foodInfo.ChangepxFlag,
                                            DiscFlag = foodInfo.DiscFlag,
                                            FlagGroup = foodInfo.FlagGroup,
                                            FromWxOpenId = clientcommand.WxOpenId,
                                            BcatNo = foodSCat?.BCatNo,
                                            ScatNo = foodSCat?.SCatNo,
                                            PrintKitAndKC = foodInfo.PrintKitAndKC,
                                            PrintName = foodInfo.PrinterName,
                                            OrgPrice = custCounts * foodInfo.SalePrice1.GetValueOrDefault(),
                                            OrgUnitPrice = foodInfo.SalePrice1.GetValueOrDefault(),
                                            UnitPrice = foodInfo.SalePrice1.GetValueOrDefault(),
                                            DetailDefaultQty = numInt,
                                            MemberPrice = foodInfo.MemberPrice,
                                            PrintNameBK = foodInfo.PrinterNameExt1,
                                            PrintNameKC = foodInfo.PrinterNameExt2,
                                            Status = quickFlag == "Y" ? (short)0 : (short)1
                                        });
                                    }
                                }
                            }
                        }
                    }
                }
                // Ordered rows are appended after any automatic items, in the order the client
                // sent them.
                foreach (var orderDetail in clientcommand.OrderDetail.RowData)
                {
                    // Found in the list loaded once at the start. Its price, flags and printer
                    // names fill the row.
                    var foodInfo = foodInfoItems.Where(p => p.FoodNo == orderDetail.FoodNo).FirstOrDefault();
                    var unit = unitItems?.Where(p => p.Unitno == foodInfo?.UnitNo).FirstOrDefault();
                    var foodSCat = foodSCatItems?.Where(p => p.SCatNo == foodInfo?.CatNo).FirstOrDefault();
                    // Example: SaleQty "2" and SalePrice1 of 15 give SaleAmt, SalePrice and
                    // OrgPrice of 30, while UnitPrice and OrgUnitPrice are 15. FoodWareID falls
                    // back to the POS warehouse when the food has no YSWarehouseNo. TasteList
                    // becomes TasteDef, a tab and the quantity, and the printing task later splits
                    // it to get taste numbers.
                    posTranFlowHDItems.Add(new PosTranFlowHD()
                    {
                        Account = _posinfo.Account,
                        WarehouseID = _posinfo.WarehouseID,
                        FoodWareID = foodInfoItems.FirstOrDefault(t => t.FoodNo == orderDetail.FoodNo).YSWarehouseNo ?? _posinfo.WarehouseID,
                        ItemSeq = int.Parse(orderDetail.ItemSeq),
                        PluNo = orderDetail.FoodNo,
                        PluName = orderDetail.FoodName,
                        FlowNo = flowNo,
                        FoodType = orderDetail.FoodType,
                        Itemsize = orderDetail.ItemSize,
                        CanSellDay = foodInfo.CanSellDay,
                        ChangePxFlag = foodInfo.ChangepxFlag,
                        DiscFlag = foodInfo.DiscFlag,
                        FlagGroup = foodInfo.FlagGroup,
                        OperId = "wxUser",
                        OperDate = DateTime.Now,
                        SellWay = "A",
                        SaleAmt = Convert.ToDecimal(orderDetail.SaleQty ?? "0") * foodInfo.SalePrice1.GetValueOrDefault(),
                        MemberPrice = foodInfo.MemberPrice,
                        UnitName = unit?.Unitname,
                        SaleQty = decimal.Parse(orderDetail.SaleQty),
                        SalePrice = foodInfo.SalePrice1.GetValueOrDefault() * decimal.Parse(orderDetail.SaleQty),
                        SuitNo = orderDetail.SuitNo,
                        SuitIndex = orderDetail.SuitIndex,
                        TasteList = string.IsNullOrEmpty(orderDetail.TasteDef) ? "" : orderDetail.TasteDef + "\t" + orderDetail.SaleQty,
                        PrintFlag = orderDetail.PrintState,
                        FromWxOpenId = orderDetail.FromWxOpenId,
                        BcatNo = foodSCat?.BCatNo,
                        ScatNo = foodSCat?.SCatNo,
                        PrintKitAndKC = foodInfo.PrintKitAndKC,
                        PrintName = foodInfo.PrinterName,
                        OrgPrice = Convert.ToDecimal(orderDetail.SaleQty) * foodInfo.SalePrice1.GetValueOrDefault(),
                        OrgUnitPrice = foodInfo.SalePrice1.GetValueOrDefault(),
                        UnitPrice = foodInfo.SalePrice1.GetValueOrDefault(),
                        DetailDefaultQty = numInt,
                        PrintNameBK = foodInfo.PrinterNameExt1,
                        PrintNameKC = foodInfo.PrinterNameExt2,
                        QuickFlag = quickFlag,
                        InUse = inUseFlow,
                        Status = quickFlag == "Y" ? (short)0 : (short)1
                    });
                    // The stock change for each row happens before the batch is saved, so it is
                    // not undone when AddPosTranFlowHD returns false.
                    _foodDisableService.ModifySingleQty(orderDetail.FoodNo, decimal.Parse(orderDetail.SaleQty));
                }
                // Runs before the batch insert, so the rows added next come after this clean-up of
                // the flow.
                _posTranFlowHDService.RemoveUnPlaceOrderTranFlow(flowNo, null);
                // Its result decides success only on the non-quick path; quick mode uses the
                // result of the settlement saves instead.
                var responseResult = _posTranFlowHDService.AddPosTranFlowHD(posTranFlowHDItems);
                // Reloads every row of the flow, both earlier and new, so the desk statistics
                // cover the whole table and not just this batch.
                var tranFlowHDItems = _posTranFlowHDService.GetPosTranFlowHDByFlowNo(flowNo);
                if (deskInfo != null)
                {
                    _posDeskFenviZa.SetRemark(clientcommand.DeskNo, clientcommand.OrdRemarkManual);
                    // Passes three figures from rows with SellWay "A": total SaleAmt, total
                    // quantity, and the quantity of Status 1 rows. Example: amounts 30 and 8 with
                    // quantities 2 and 4, both Status 1, give 38, 6 and 6. Quick-mode rows have
                    // Status 0 and are left out of the third figure.
                    _posDeskFenviZa.SetStatistics(flowNo, tranFlowHDItems.Where(p => p.SellWay == "A").Sum(p => p.SaleAmt), tranFlowHDItems.Where(p => p.SellWay == "A").Sum(m => m.SaleQty.GetValueOrDefault()), tranFlowHDItems.Where(m => m.SellWay == "A" && m.Status == (short)1).Sum(m => m.SaleQty.GetValueOrDefault()));
                }
                if (clientcommand.QuickMode == "Y")
                {
                    // For this device type, quick mode ends once the rows are saved: no payment
                    // records, settlement, sound or printing.
                    if (clientcommand.DevType == "FwzlApp")
                    {
                        s.ReturnCode = "0";
                        s.ReturnMsg = "点单成功!";
                        return s;
                    }
                    else
                    {
                        // Only "Y" makes the kitchen print carry the pickup number.
                        string KcAutoGenPaiHao = ServiceBase.StaticGetService<IScFenviZa>().GetPvalueByName("wx_KcAutoGenPaiHao");
                        // Payments are saved as pay rows and read back together with the flow
                        // rows. ConvertPosTranPays yields payFlowNo, which ConvertPosTranflows
                        // needs, so the two conversions must keep this order.
                        _posTranPayHDService.AddPosTranPayHD(ConvertTranPayHD(clientcommand.OrderPay, flowNo));
                        var tranPayHDItems = ServiceBase.StaticGetService<IPosTranPayHDService>().GetPosTranPayHDByFlowNo(flowNo);
                        var tranFlowHD1s = _posTranFlowHDService.GetPosTranFlowHDByFlowNo(flowNo);
                        var user = ServiceBase.StaticGetService<IUserService>().GetUserInfo(new IModuleServices.CookbookOrder.Models.User() { UserName = clientcommand.UserID });
                        string payFlowNo;
                        var tranPaies = ConvertPosTranPays(tranPayHDItems, tranFlowHD1s, out payFlowNo, user, deskInfo);
                        var flow1 = ConvertPosTranflows(tranFlowHD1s, payFlowNo, shiftFlowNo, user, deskInfo);
                        // Flow records are saved first and pay records only when that succeeds. If
                        // either save fails, the default failure result is returned.
                        bool response = ServiceBase.StaticGetService<IPosTranflowService>().AddPosTranflow(flow1);
                        if (response)
                        {
                            response = ServiceBase.StaticGetService<IPosTranpayService>().AddPosTranPay(tranPaies);
                        }
                        if (clientcommand.QuickMode != "Y" && deskInfo != null)
                        {
                            _posDeskFenviZa.SetStatistics(flowNo, tranFlowHDItems.Where(p => p.SellWay == "A").Sum(p => p.SaleAmt), tranFlowHDItems.Where(p => p.SellWay == "A").Sum(m => m.SaleQty.GetValueOrDefault()), tranFlowHDItems.Where(m => m.SellWay == "A" && m.Status == (short)1).Sum(m => m.SaleQty.GetValueOrDefault()));
                        }
                        if (response)
                        {
                            s.ReturnCode = "0";
                            s.ReturnMsg = "点单成功!";
                            // The pickup number is the last four characters of the flow number;
                            // for example, a flow number ending in "0123" gives "0123".
                            string phx = flowNo.Substring(flowNo.Length - 4);
                            s.ReturnValue = phx;
                            // The response is returned without waiting for this task. It deletes
                            // the flow's temporary rows and pay rows, plays the sound, marks the
                            // queued rows Status 0, adds taste text, and prints the kitchen ticket
                            // and the settlement bill.
                            Task.Factory.StartNew(() =>
                            {
                                _posTranFlowHDService.DelPosTranFlowHDByFlowNo(flowNo);
                                _posTranPayHDService.DelPosTranPayHDByFlowNo(flowNo);
                                PlaySound("WxCustOrder.wav");
                                var common = new PrintCommon();
                                posTranFlowHDItems.ForEach(p => { p.Status = 0; });
                                foreach (var item in posTranFlowHDItems)
                                {
                                    if (!string.IsNullOrEmpty(item.TasteList))
                                    {
                                        // Each comma-separated entry keeps only the part before
                                        // its tab. For example, "T01\t2" yields taste number
                                        // "T01".
                                        var noItems = item.TasteList.Split(',').Select(t => t.Split('\t')[0]).ToArray();
                                        var tasteItems = ServiceBase.StaticGetService<ITasteReasonService>().GetTasteReasonByTasteNos(noItems);
                                        string feeds = "";
                                        foreach (var taste in tasteItems)
                                        {
                                            // Entries are joined with no separator, and each shows
                                            // its quantity as 1 whatever the ordered amount.
                                            feeds += $"{taste.TasteName} x 1-￥{taste.ReasonAmt}";
                                        }
                                        item.Feeds = feeds;
                                    }
                                }
                                var userItems = ServiceBase.StaticGetService<IUserService>().GetUserByUserName(new string[] { clientcommand.UserID });
                                // The desk may be null in quick mode, so the flow number and desk
                                // name passed here may be null.
                                ServiceBase.StaticGetService<IPrintService>().KitPrintCore(posTranFlowHDItems, null, deskInfo?.TranFlowno, userItems.FirstOrDefault() ?? new IModuleServices.CookbookOrder.Models.User(), false, false, "", "", "", KcAutoGenPaiHao == "Y" ? phx : "", deskInfo?.DeskName);
                                // Prints the settled bill from the converted flow and pay records,
                                // titled as a checkout slip.
                                ServiceBase.StaticGetService<IPrintService>().PosPrintCore(flow1, tranPaies, null, userItems.FirstOrDefault() ?? new IModuleServices.CookbookOrder.Models.User(), tsPosInfoItems, _posinfo.PosNo, false, "结账单", "");
                            });
                        }
                    }
                }
                else if (responseResult)
                {
                    // The non-quick path succeeds once the batch insert reports true; printing
                    // follows on a background task.
                    s.ReturnCode = "0";
                    s.ReturnMsg = "点单成功!";
                    // Works like the quick-mode task but deletes nothing: sound, Status 0 on the
                    // queued rows, taste text, kitchen print, and an optional bill print.
                    Task.Factory.StartNew(() =>
                    {
                        PlaySound("WxCustOrder.wav");
                        var common = new PrintCommon();
                        posTranFlowHDItems.ForEach(p => { p.Status = 0; });
                        var userItems = ServiceBase.StaticGetService<IUserService>().GetUserByUserName(new string[] { clientcommand.UserID });
                        foreach (var item in posTranFlowHDItems)
                        {
                            if (!string.IsNullOrEmpty(item.TasteList))
                            {
                                var noItems = item.TasteList.Split(',').Select(t => t.Split('\t')[0]).ToArray();
                                var tasteItems = ServiceBase.StaticGetService<ITasteReasonService>().GetTasteReasonByTasteNos(noItems);
                                string feeds = "";
                                foreach (var taste in tasteItems)
                                {
                                    feeds += $"{taste.TasteName} x 1-￥{taste.ReasonAmt}";
                                }
                                item.Feeds = feeds;
                            }
                        }
                        // The desk is known to exist here, because a non-quick order without a
                        // desk returned earlier.
                        ServiceBase.StaticGetService<IPrintService>().KitPrintCore(posTranFlowHDItems, null, deskInfo.TranFlowno, userItems.FirstOrDefault() ?? new IModuleServices.CookbookOrder.Models.User(), false, false, "", "", "", "", "");
                        if (AutoPrt == "Y")
                        {
                            // Prints the table's bill only when the mi_AutoPrtBillReport setting
                            // is "Y".
                            PrintBill(deskInfo, userItems.FirstOrDefault() ?? new IModuleServices.CookbookOrder.Models.User(), tsPosInfoItems);
                        }
                    });
                }
            }
            else if (clientcommand.CheckOnly == "Y")
            {
                // The check-only path writes nothing and runs only the remaining-stock comparison;
                // negative quantities are not rejected here.
                foreach (var orderDetail in clientcommand.OrderDetail.RowData)
                {
                    var foodDisable = ServiceBase.StaticGetService<IFoodDisableService>().GetFoodDisablesByFoodNos(new string[] { orderDetail.FoodNo }).FirstOrDefault();
                    if (foodDisable != null)
                    {
                        if (foodDisable.LeftQty < Convert.ToDecimal(orderDetail.SaleQty))
                        {
                            s.ReturnCode = "-1";
                            s.ReturnMsg = $"{orderDetail.FoodName}库存只剩{foodDisable.LeftQty}件";
                            return s;
                        }
                    }
                }
                // 检查完成
                s = new ServerResult { ReturnCode = "0", ReturnMsg = "检查完成", SessionId = clientcommand.SessionId };
            }

            // Returns the initial failure result when CheckOnly matches neither branch, and
            // otherwise the result set along the path that was taken.
            return s;
        }
    }
}
