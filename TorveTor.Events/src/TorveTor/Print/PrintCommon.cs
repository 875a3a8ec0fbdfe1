/*
 * Builds the restaurant POS printouts and hands them to the PosPrint library: kitchen slips,
 * checkout receipts, takeaway delivery tickets, shift, sales, cashier and open-table reports, and
 * member top-up slips. Kitchen printing groups order lines by the printer names set on each food
 * and merges the groups per printer. It then saves KitMaster and KitDetail records through
 * IKitDetailService before printing. The other methods assemble a PosBillModel or a list of
 * CustomizeList label/value rows and pass it, with the device entry from prtRead, to
 * PrintSetting.Print or diyPrint. Services are resolved through ServiceBase on each call, and any
 * print result other than "ok" is shown in a MessageBox.
 */
using Newtonsoft.Json;
using TorveTor.Core.Common;
using TorveTor.IModuleServices.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder.Models;
using PosPrint;
using PosPrint.model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace TorveTor.Print
{
    /// <summary>
    /// The class has no fields, so every call starts fresh: it looks up services when it runs and
    /// reads printer settings from the lists passed in.
    /// </summary>
    public class PrintCommon
    {
        /// <summary>
        /// 厨打
        /// </summary>
        public void KitPrintCore(List<PosTranFlowHD> foodInfoList, string key, string flowNo, TorveTor.IModuleServices.CookbookOrder.Models.User LoginUser, bool isWM, bool isRtn = false, string rtnReasons = "")
        {
            // Kitchen printing first filters the order lines and attaches each line's FoodInfo.
            // Sorts then splits the lines into per-printer lists, and lists that target the same
            // printer are merged. For each printer the method builds a slip model, saves master
            // and detail rows, and prints. The takeaway serial number is read here, but it appears
            // on the slip only when isWM is true.
            var takeAUId = ServiceBase.StaticGetService<IBasicFenviZa>().GetTakeawaySerialNum();
            List<PosTranFlowHD> foodInfos = new List<PosTranFlowHD>();
            // A return print takes lines with Status 1 or 2, and a normal print takes only Status
            // 0 lines. When the filter leaves nothing, every later loop is empty, so nothing is
            // printed or saved.
            if (isRtn)
            {
                foodInfos = foodInfoList.Where(p => p.Status == 1 || p.Status == 2).ToList();
            }
            else {
                foodInfos = foodInfoList.Where(p => p.Status == 0).ToList();
            }

            // The desk may be null, as for a takeaway. Later uses go through ?. or a null check,
            // so a missing desk prints an empty desk name and a customer count of "0".
            PosDeskInfo deskInfo = ServiceBase.StaticGetServiceByKey<IPosDeskFenviZa>(key).GetPosDeskInfoByFlowNo(flowNo);
            // Only the first log entry's TranReason is used: on the bill as its return reason and
            // on each master as CancelReason. With no entries, the bill's reason is left unset and
            // CancelReason is empty.
            List<TranLog> traoLog = ServiceBase.StaticGetService<ITranLogService>().GetUpTranLogByFlowNos(new string[] { flowNo });
            List<kitFood> kitFoodList = new List<kitFood>();
            foreach (var item in foodInfos)
            {
                // Sorts reads this FoodInfo's printer fields without a null check, so every PluNo
                // must resolve to a food.
                FoodInfo foodInfo = ServiceBase.StaticGetService<IFoodFenviZa>().GetFoodInfoByNo(item.PluNo);
                kitFoodList.Add(
                   new kitFood
                   {
                       tranFlow = item,
                       foodInfo = foodInfo
                   }
                   );
            }
            // Fields 0, 1 and 2 (PrinterName, PrinterNameExt1, PrintKitAndKC) produce normal
            // slips, and their groups are concatenated in that order before merging. Field 3 is
            // handled below, because its groups are flagged isKC.
            List<List<kitFood>> kitFoods = new List<List<kitFood>>();
            var p1 = Sorts(kitFoodList, 0);
            kitFoods.AddRange(p1);
            var p2 = Sorts(kitFoodList, 1);
            kitFoods.AddRange(p2);
            var p3 = Sorts(kitFoodList, 2);
            kitFoods.AddRange(p3);

            // Merges every list aimed at the same printer. For each list, all lists whose first
            // PosName matches are concatenated, so the combined list is produced once per source
            // list. Example: food A has PrinterName K1 and food B has PrinterNameExt1 K1; kitFoods
            // is [[A],[B]] and kitFoodAll becomes [[A,B],[A,B]].
            List<List<kitFood>> kitFoodAll = new List<List<kitFood>>();
            foreach (var item in kitFoods)
            {
                List<kitFood> _kit = new List<kitFood>();
                foreach (var it in kitFoods.Where(p => p[0].PosName == item[0].PosName).ToList())
                {
                    _kit.AddRange(it);
                }
                kitFoodAll.Add(_kit);
            }

            // Compare treats two lists as equal when their first PosName matches, so Distinct
            // keeps the first merged list per printer and [[A,B],[A,B]] becomes [[A,B]].
            kitFoodAll = kitFoodAll.Distinct(new Compare()).ToList();
            // The PrinterNameExt2 groups are appended after deduplication and are never merged. A
            // printer that also appears in fields 0 to 2 therefore gets a separate slip for these
            // lines, with isKC set, the KC caption and the KC bill name.
            var p4 = Sorts(kitFoodList, 3);
            kitFoodAll.AddRange(p4);

            // The caption is chosen from the full input list, not the filtered one. Any Status 1
            // line selects the KitCaptionAdd setting, otherwise KitCaptionNew is used, and both
            // give print type Food+. A return print then overrides both values with
            // KitCaptionReturn and Food-.
            bool isFi = foodInfoList.Exists(p => p.Status == 1);
            string caption = "";
            string caption2 = "";
            if (isFi)
            {
                caption = ServiceBase.StaticGetService<IScFenviZa>().GetPvalueByName("KitCaptionAdd");
                caption2 = "Food+";
            }
            else
            {
                caption = ServiceBase.StaticGetService<IScFenviZa>().GetPvalueByName("KitCaptionNew");
                caption2 = "Food+";
            }
            if (isRtn)
            {
                caption = ServiceBase.StaticGetService<IScFenviZa>().GetPvalueByName("KitCaptionReturn");
                caption2 = "Food-";
            }
            // This caption replaces the one above on isKC slips.
            string caption3 = ServiceBase.StaticGetService<IScFenviZa>().GetPvalueByName("KitCaptionKc");

            List<TorveTor.IModuleServices.CookbookOrder.Models.ScInfo> scInfos = ServiceBase.StaticGetService<IScFenviZa>().GetScInfoAll();
            WareHouse wh = ServiceBase.StaticGetService<IWareHouseService>().GetWareHouseById();
            foreach (var item in kitFoodAll)
            {
                List<KitMaster> kitMasters = new List<KitMaster>();
                // Printer settings are matched on KitName equal to the group's PosName, and only
                // the first match is used from here on. With no match, the group is skipped and a
                // message naming the printer is shown.
                var printModel = ServiceBase.StaticGetServiceByKey<IKitDetailService>(key).GetKitPrintAll().Where(p => p.KitName == item[0].PosName).ToList();
                // For KC slips, the first setting's bill name is overwritten with its KC bill
                // name. The changed object is the one later passed to KitPrint.
                if (item[0].isKC && printModel.Count != 0)
                {
                    printModel[0].KitBillName = printModel[0].KitKcBillName;
                }
                if (printModel.Count != 0)
                {
                    List<KitBillCenter> printCenter = new List<KitBillCenter>();
                    List<KitDetail> kitDetails = new List<KitDetail>();
                    // amt accumulates UnitPrice × SaleQty over the group's lines and is printed as
                    // the slip subtotal.
                    decimal amt = 0;
                    foreach (var it in item)
                    {
                        amt += (it.tranFlow.UnitPrice * it.tranFlow.SaleQty) ?? 1;
                        // One display line is built per order line. KitFoodTasteStr is null only
                        // when Remark, Feeds and Temps are all null; otherwise the non-empty parts
                        // are joined with commas, so Remark R, Feeds null and Temps T give R,T.
                        // With an empty Remark the string starts with a comma, and the parsing
                        // below turns that into an empty first entry. The make date is always
                        // today.
                        KitBillCenter center = new KitBillCenter
                        {
                            KitSuitPluName = "",
                            KitStoreName = wh.WareHouseName,
                            KitStoreTel = wh.WareHouseTel,
                            KitItemSeq = it.tranFlow.ItemSeq.ToString(),
                            KitFoodName = it.tranFlow.PluName,
                            KitQtyMark = "",
                            KitFoodQty = it.tranFlow.SaleQty.ToString(),
                            KitFoodUnit = it.tranFlow.UnitName,
                            KitFoodTasteStr = it.tranFlow.Remark == null && it.tranFlow.Feeds == null && it.tranFlow.Temps == null
                                ? null
                                : (string.IsNullOrEmpty(it.tranFlow.Remark) ? "" : it.tranFlow.Remark)
                                  + (string.IsNullOrEmpty(it.tranFlow.Feeds) ? "" : "," + it.tranFlow.Feeds)
                                  + (string.IsNullOrEmpty(it.tranFlow.Temps) ? "" : "," + it.tranFlow.Temps),
                            KitFoodRtnReason = "",
                            KitFoodSubName = it.tranFlow.Plusubname,
                            KitFoodNo = it.tranFlow.PluNo,
                            KitFoodItemSize = it.tranFlow.Itemsize,
                            KitFoodPrice = it.tranFlow.UnitPrice.ToString(),
                            BcatNo = it.tranFlow.BcatNo,
                            ScatNo = it.tranFlow.ScatNo,
                            KitFoodCanSellDay = it.tranFlow.CanSellDay.ToString(),
                            KitFoodMKDate = DateTime.Now.ToString("yyyy-MM-dd")
                        };
                        // Options 4 and 5 also put the line's big or small category name on the
                        // display line, fetched per line. These are the options that split the
                        // slip by category further down.
                        if (printModel[0].KitOption == 4)
                        {
                            center.BcatName = ServiceBase.StaticGetService<IFoodBCatService>().GetFoodBCatByNo(it.tranFlow.BcatNo).BCatName;
                        }
                        else if (printModel[0].KitOption == 5)
                        {
                            center.ScatName = ServiceBase.StaticGetService<IFoodSCatService>().GetFoodSCatByNo(it.tranFlow.ScatNo).SCatName;
                        }
                        printCenter.Add(center);
                    }

                    KitBillModel kitBillModel = new KitBillModel();
                    kitBillModel.KitJumpMsg = "";
                    // KC groups use the KitCaptionKc setting; all other groups use the caption
                    // chosen above.
                    kitBillModel.KitBillTypeName = item[0].isKC ? caption3 : caption;
                    // Takeaway slips show a bracketed takeaway label with the serial number read
                    // at the start. Dine-in slips leave this field empty.
                    kitBillModel.KitBillPaiHao = isWM ? "【外卖】 #" + takeAUId : "";
                    kitBillModel.KitDeskName = deskInfo?.DeskName;
                    kitBillModel.KitHoldFlowNo = flowNo;
                    kitBillModel.KitOperMan = LoginUser.Name;
                    kitBillModel.KitSalesMan = LoginUser.Name;
                    // KitTimeStr is the current time in the culture's short time pattern.
                    // KitMaster.OperDate is parsed back from this string, which gives today's date
                    // at that hour and minute with the seconds dropped.
                    kitBillModel.KitTimeStr = DateTime.Now.ToString("t");
                    kitBillModel.KitCustNumber = deskInfo != null ? deskInfo.CustNumber.ToString() : "0";
                    if (traoLog.Count != 0)
                    {
                        kitBillModel.KitBillRtnReason = traoLog[0].TranReason;
                    }
                    kitBillModel.KitBillCatName = "";
                    kitBillModel.KitCenterList = printCenter;
                    kitBillModel.KitSubAmt = amt.ToString();
                    kitBillModel.KitPrinterName = item[0].PosName;
                    KitPosBillModel posBillModel = new KitPosBillModel();
                    // BillList carries every bill layout from GetPosBillAll. posBillModel is the
                    // object that is serialized and sent to KitPrint.
                    var tblpos = ServiceBase.StaticGetServiceByKey<IKitDetailService>(key).GetPosBillAll();
                    posBillModel.BillList = tblpos;
                    // Reduces each taste entry to the value that gets printed. KitCenterList is
                    // the same list as printCenter, so these edits reach the model sent to the
                    // printer. The KitDetail rows below take tasteStr from the raw Remark and are
                    // not affected.
                    foreach (var center in kitBillModel.KitCenterList)
                    {
                        if (!string.IsNullOrEmpty(center.KitFoodTasteStr))
                        {
                            string[] _kitFoodTasteStr = center.KitFoodTasteStr.Split(',');
                            List<string> remarks = new List<string>();
                            foreach (var r in _kitFoodTasteStr)
                            {
                                // A piece without a hyphen keeps the text after the first
                                // full-width colon, or the whole piece when there is no colon: A：B
                                // gives B and C gives C. With two colons, only the text between
                                // them is kept.
                                if (r.IndexOf("-") == -1)
                                {
                                    string[] k = r.Split('：');
                                    remarks.Add(k.Length > 1 ? k[1] : k[0]);
                                }
                                else if (r.IndexOf("：") == -1)
                                {
                                    // A piece with a hyphen but no full-width colon is matched by
                                    // the greedy .*, which keeps everything before the last
                                    // hyphen. So x-y-2 gives x-y, and -2 gives an empty value.
                                    Regex reg = new Regex(@".*(?=\-)");
                                    remarks.Add(reg.Match(r).Value);
                                }
                                else
                                {
                                    // A piece with both takes the greedy run of non-space
                                    // characters after the colon, up to a hyphen: A：B-2 gives B
                                    // and A：B-C-2 gives B-C. When there is no such run, as in A：-2
                                    // or A：B C-2, the piece becomes an empty string.
                                    Regex reg = new Regex(@"(?<=\：)\S+(?=\-)");
                                    remarks.Add(reg.Match(r).Value);
                                }
                            }
                            // The entries are rejoined with commas in their original order, empty
                            // ones included.
                            center.KitFoodTasteStr = string.Join(",", remarks);
                        }
                    }
                    posBillModel.Model = kitBillModel;

                    // Template for this printer's master records. flowno starts empty and is
                    // filled per branch below. CaptionCn is the setting named KitOption plus the
                    // option number, e.g. KitOption4. InRoomFlag is N for takeaway and Y
                    // otherwise, and KC slips get print type Total-.
                    KitMaster kitMaster = new KitMaster
                    {
                        WarehouseID = wh.WareHouseID,
                        flowno = "",
                        printName = item[0].PosName,
                        tranFlowNo = item[0].tranFlow.FlowNo,
                        Caption = item[0].isKC ? caption3 : caption,
                        printType = item[0].isKC ? "Total-" : caption2,
                        deskno = deskInfo?.DeskNo,
                        deskName = deskInfo?.DeskName,
                        salesMan = LoginUser.Name,
                        DCMan = LoginUser.Name,
                        operID = LoginUser.Id + "",
                        operName = LoginUser.Name,
                        custNumber = deskInfo?.CustNumber ?? 0,
                        PaiHao = "",
                        printFlag = "",
                        tableManage = "",
                        OperDate = Convert.ToDateTime(kitBillModel.KitTimeStr),
                        printTime = "",
                        CaptionCn = ServiceBase.StaticGetService<IScFenviZa>().GetPvalueByName("KitOption" + printModel[0].KitOption),
                        TakeOutFlowNo = item[0].tranFlow.FlowNo,
                        InRoomFlag = isWM ? "N" : "Y",
                        DetailErrIndex = "",
                        CancelReason = traoLog.Count > 0 ? traoLog[0]?.TranReason : "",
                        JumpMsg = "",
                        deskRemark = deskInfo?.Remark,
                        kitType = ""
                    };

                    // KitOption decides how many master records are written and which details go
                    // with them. Option 2 writes one master per food line. Only when
                    // KitPrintOneByOne is Y does it also add one detail per unit; with any other
                    // value, its masters are saved without details.
                    if (printModel[0].KitOption == 2)
                    {
                        foreach (var it in item)
                        {
                            // A new master flow number is drawn for each food line, and the
                            // template is copied after each assignment.
                            kitMaster.flowno = ServiceBase.StaticGetService<IBasicFenviZa>().GetKitMasterFlowNo();
                            // The JSON round trip stores an independent copy. Adding kitMaster
                            // itself would leave every entry pointing at one object that holds
                            // only the last flowno.
                            kitMasters.Add(JsonConvert.DeserializeObject<KitMaster>(JsonConvert.SerializeObject(kitMaster)));
                            TorveTor.IModuleServices.CookbookOrder.Models.ScInfo comb = (from d in scInfos
                                                                                                where d.PName == "KitPrintOneByOne"
                                                                                                select d).FirstOrDefault();
                            // Requires a KitPrintOneByOne entry in scInfos, since PValue is read
                            // from the FirstOrDefault result.
                            if (comb.PValue == "Y")
                            {
                                // QtyMark is n/total. n counts units of the current line starting
                                // from 1, and total is the summed SaleQty of the whole group, cast
                                // to int. Example: lines of 2 and 1 units give 1/3 and 2/3 for the
                                // first line and 1/3 for the second.
                                decimal? qty = item.Sum(p => p.tranFlow.SaleQty);
                                int numQty = 1;
                                // Writes one detail per unit, rounding any fraction up: SaleQty
                                // 2.5 runs i = 0, 1, 2 and yields three details. A null or zero
                                // quantity yields none. All details of a line share the flow
                                // number drawn for that line.
                                for (int i = 0; i < it.tranFlow.SaleQty.GetValueOrDefault(); i++)
                                {

                                    KitDetail kitDetail = new KitDetail
                                    {
                                        WarehouseID = wh.WareHouseID,
                                        flowno = kitMaster.flowno,
                                        itemseq = it.tranFlow.ItemSeq ?? 0,
                                        siteno = "0",
                                        foodType = it.tranFlow.FoodType,
                                        pluName = it.tranFlow.PluName,
                                        Qty = it.tranFlow.SaleQty ?? 0,
                                        unitPrice = it.tranFlow.UnitPrice,
                                        tasteStr = it.tranFlow.Remark,
                                        CanSellDay = it.tranFlow.CanSellDay ?? 0,
                                        unitName = it.tranFlow.UnitName,
                                        bcatno = it.tranFlow.BcatNo,
                                        scatno = it.tranFlow.ScatNo,
                                        itemsize = it.tranFlow.Itemsize,
                                        Remark = it.tranFlow.Remark,
                                        pluno = it.tranFlow.PluNo,
                                        plusubName = it.tranFlow.Plusubname,
                                        suitPluName = "",
                                        RtnReason = rtnReasons,
                                        MainPrtName = "",
                                        HcFlag = "",
                                        HcQty = "",
                                        QtyMark = numQty + "/" + (int)qty.Value,
                                    };
                                    kitDetail.Qty = (decimal)0.1;
                                    kitDetails.Add(kitDetail);
                                    numQty++;
                                }

                            }
                        }
                    }
                    else if (printModel[0].KitOption == 3)
                    {
                        // Option 3 first writes one summary master that holds a detail for every
                        // line, at the line's full quantity. It then writes per-line masters and
                        // per-unit details exactly as option 2 does.
                        kitMaster.flowno = ServiceBase.StaticGetService<IBasicFenviZa>().GetKitMasterFlowNo();
                        kitMasters.Add(JsonConvert.DeserializeObject<KitMaster>(JsonConvert.SerializeObject(kitMaster)));
                        foreach (var it in item)
                        {
                            KitDetail kitDetail = new KitDetail
                            {
                                WarehouseID = wh.WareHouseID,
                                flowno = kitMaster.flowno,
                                itemseq = it.tranFlow.ItemSeq ?? 0,
                                siteno = "0",
                                foodType = it.tranFlow.FoodType,
                                pluName = it.tranFlow.PluName,
                                Qty = it.tranFlow.SaleQty ?? 0,
                                unitPrice = it.tranFlow.UnitPrice,
                                tasteStr = it.tranFlow.Remark,
                                CanSellDay = it.tranFlow.CanSellDay ?? 0,
                                unitName = it.tranFlow.UnitName,
                                bcatno = it.tranFlow.BcatNo,
                                scatno = it.tranFlow.ScatNo,
                                itemsize = it.tranFlow.Itemsize,
                                Remark = it.tranFlow.Remark,
                                pluno = it.tranFlow.PluNo,
                                plusubName = it.tranFlow.Plusubname,
                                suitPluName = "",
                                RtnReason = rtnReasons,
                                MainPrtName = "",
                                HcFlag = "",
                                HcQty = "",
                                QtyMark = "",
                            };
                            kitDetails.Add(kitDetail);
                        }
                        // This per-line pass repeats option 2: a fresh flow number and master copy
                        // for each line, with per-unit details only when KitPrintOneByOne is Y.
                        foreach (var it in item)
                        {
                            kitMaster.flowno = ServiceBase.StaticGetService<IBasicFenviZa>().GetKitMasterFlowNo();
                            kitMasters.Add(JsonConvert.DeserializeObject<KitMaster>(JsonConvert.SerializeObject(kitMaster)));
                            TorveTor.IModuleServices.CookbookOrder.Models.ScInfo comb = (from d in scInfos
                                                                                                where d.PName == "KitPrintOneByOne"
                                                                                                select d).FirstOrDefault();
                            if (comb.PValue == "Y")
                            {
                                decimal? qty = item.Sum(p => p.tranFlow.SaleQty);
                                int numQty = 1;
                                for (int i = 0; i < it.tranFlow.SaleQty.GetValueOrDefault(); i++)
                                {
                                    KitDetail kitDetail = new KitDetail
                                    {
                                        WarehouseID = wh.WareHouseID,
                                        flowno = kitMaster.flowno,
                                        itemseq = it.tranFlow.ItemSeq ?? 0,
                                        siteno = "0",
                                        foodType = it.tranFlow.FoodType,
                                        pluName = it.tranFlow.PluName,
                                        Qty = it.tranFlow.SaleQty ?? 0,
                                        unitPrice = it.tranFlow.UnitPrice,
                                        tasteStr = it.tranFlow.Remark,
                                        CanSellDay = it.tranFlow.CanSellDay ?? 0,
                                        unitName = it.tranFlow.UnitName,
                                        bcatno = it.tranFlow.BcatNo,
                                        scatno = it.tranFlow.ScatNo,
                                        itemsize = it.tranFlow.Itemsize,
                                        Remark = it.tranFlow.Remark,
                                        pluno = it.tranFlow.PluNo,
                                        plusubName = it.tranFlow.Plusubname,
                                        suitPluName = "",
                                        RtnReason = rtnReasons,
                                        MainPrtName = "",
                                        HcFlag = "",
                                        HcQty = "",
                                        QtyMark = numQty + "/" + (int)qty.Value,
                                    };
                                    kitDetail.Qty = (decimal)0.1;
                                    kitDetails.Add(kitDetail);
                                    numQty++;
                                }

                            }
                        }
                    }
                    else if (printModel[0].KitOption == 4)
                    {
                        // Option 4 groups the printer's lines by BcatNo. Each big category gets
                        // its own master, with the category name in brackets as CatName, and a
                        // detail for every line in it. The master copy is taken once that group's
                        // flowno and CatName are set.
                        foreach (var tr in item.GroupBy(p => p.tranFlow.BcatNo).Select(g => g.ToList()).ToList())
                        {
                            kitMaster.flowno = ServiceBase.StaticGetService<IBasicFenviZa>().GetKitMasterFlowNo();
                            kitMaster.CatName = "【" + ServiceBase.StaticGetService<IFoodBCatService>().GetFoodBCatByNo(tr[0].tranFlow.BcatNo).BCatName + "】";
                            foreach (var it in tr)
                            {
                                KitDetail kitDetail = new KitDetail
                                {
                                    WarehouseID = wh.WareHouseID,
                                    flowno = kitMaster.flowno,
                                    itemseq = it.tranFlow.ItemSeq ?? 0,
                                    siteno = "0",
                                    foodType = it.tranFlow.FoodType,
                                    pluName = it.tranFlow.PluName,
                                    Qty = it.tranFlow.SaleQty ?? 0,
                                    unitPrice = it.tranFlow.UnitPrice,
                                    tasteStr = it.tranFlow.Remark,
                                    CanSellDay = it.tranFlow.CanSellDay ?? 0,
                                    unitName = it.tranFlow.UnitName,
                                    bcatno = it.tranFlow.BcatNo,
                                    scatno = it.tranFlow.ScatNo,
                                    itemsize = it.tranFlow.Itemsize,
                                    Remark = it.tranFlow.Remark,
                                    pluno = it.tranFlow.PluNo,
                                    plusubName = it.tranFlow.Plusubname,
                                    suitPluName = "",
                                    RtnReason = rtnReasons,
                                    MainPrtName = "",
                                    HcFlag = "",
                                    HcQty = "",
                                    QtyMark = ""
                                };
                                kitDetails.Add(kitDetail);
                            }
                            kitMasters.Add(JsonConvert.DeserializeObject<KitMaster>(JsonConvert.SerializeObject(kitMaster)));
                        }
                    }
                    else if (printModel[0].KitOption == 5)
                    {
                        // Option 5 does the same as option 4, grouped by small category (ScatNo)
                        // instead.
                        foreach (var tr in item.GroupBy(p => p.tranFlow.ScatNo).Select(g => g.ToList()).ToList())
                        {
                            kitMaster.flowno = ServiceBase.StaticGetService<IBasicFenviZa>().GetKitMasterFlowNo();
                            kitMaster.CatName = "【" + ServiceBase.StaticGetService<IFoodSCatService>().GetFoodSCatByNo(tr[0].tranFlow.ScatNo).SCatName + "】";
                            foreach (var it in tr)
                            {
                                KitDetail kitDetail = new KitDetail
                                {
                                    WarehouseID = wh.WareHouseID,
                                    flowno = kitMaster.flowno,
                                    itemseq = it.tranFlow.ItemSeq ?? 0,
                                    siteno = "0",
                                    foodType = it.tranFlow.FoodType,
                                    pluName = it.tranFlow.PluName,
                                    Qty = it.tranFlow.SaleQty ?? 0,
                                    unitPrice = it.tranFlow.UnitPrice,
                                    tasteStr = it.tranFlow.Remark,
                                    CanSellDay = it.tranFlow.CanSellDay ?? 0,
                                    unitName = it.tranFlow.UnitName,
                                    bcatno = it.tranFlow.BcatNo,
                                    scatno = it.tranFlow.ScatNo,
                                    itemsize = it.tranFlow.Itemsize,
                                    Remark = it.tranFlow.Remark,
                                    pluno = it.tranFlow.PluNo,
                                    plusubName = it.tranFlow.Plusubname,
                                    suitPluName = "",
                                    RtnReason = rtnReasons,
                                    MainPrtName = "",
                                    HcFlag = "",
                                    HcQty = "",
                                    QtyMark = ""
                                };
                                kitDetails.Add(kitDetail);
                            }
                            kitMasters.Add(JsonConvert.DeserializeObject<KitMaster>(JsonConvert.SerializeObject(kitMaster)));
                        }
                    }
                    else
                    {
                        // Any other option stores the template itself as the only master, with an
                        // empty flowno and no details.
                        kitMasters.Add(kitMaster);
                    }

                    if (printModel.Count != 0)
                    {
                        // Masters and details are saved before printing, so they are stored even
                        // when the print is skipped or returns an error.
                        ServiceBase.StaticGetServiceByKey<IKitDetailService>(key).AddKitMaster(kitMasters);
                        ServiceBase.StaticGetServiceByKey<IKitDetailService>(key).AddKitDetails(kitDetails);
                        string result = string.Empty;
                        // A return slip is printed only when the KitPrtRtnFood setting is Y. Other
                        // slips always go to KitPrint, together with the matched printer settings
                        // and all system settings serialized.
                        if (isRtn)
                        {
                            var comb = (from d in scInfos
                                        where d.PName == "KitPrtRtnFood"
                                        select d).FirstOrDefault();
                            if (comb.PValue == "Y")
                            {
                                result = PosPrint.PrintSetting.KitPrint(JsonConvert.SerializeObject(posBillModel), printModel, JsonConvert.SerializeObject(scInfos));
                            }
                        }
                        else
                        {
                            result = PosPrint.PrintSetting.KitPrint(JsonConvert.SerializeObject(posBillModel), printModel, JsonConvert.SerializeObject(scInfos));
                        }
                        // KitPrint signals success with the string "ok". Any other text is shown
                        // to the user, and the loop moves on to the next printer.
                        if (result != "ok")
                        {
                            MessageBox.Show(result);
                        }
                    }

                }
                else
                {
                    // Reached when no printer setting has this group's PosName; nothing is saved
                    // for the group.
                    MessageBox.Show("打印机:" + item[0].PosName + "不存在");
                }
            }
        }
        /// <summary>
        /// pos小票
        /// </summary>
        public void posPrintCore(List<PosTranflow> foodInfoList, List<PosTranPay> tanPayList, string key, TorveTor.IModuleServices.CookbookOrder.Models.User LoginUser, List<TorveTor.IModuleServices.CookbookOrder.Models.TsPosInfo> tsPosInfos, string posNo, bool isQuick = false)
        {
            // Checkout receipt. The first payment row supplies the flow number, desk, totals and
            // discounts, so tanPayList must hold at least one row. foodInfoList supplies the item
            // lines.
            WareHouse warehouse = ServiceBase.StaticGetService<IWareHouseService>().GetWareHouseById();
            PosDeskInfo deskInfo = ServiceBase.StaticGetServiceByKey<IPosDeskFenviZa>(key).GetPosDeskInfoByFlowNo(tanPayList[0].Flowno);
            // Fields not tied to payment data are empty strings. GiveAmt comes from the row with
            // Itemseq 1, which must exist. SmallAmt sums PayAmt of PayWay 0 rows, and ChangeAmt
            // sums SellWay D rows. The salesman falls back to the cashier and the open time falls
            // back to now. The footer is the first BillFooter1 setting of any POS.
            PosBillModel posBillModel = new PosBillModel
            {
                BillPrintCount = string.Empty,
                HeaderEnterCount = "1",
                FooterEnterCount = "1",
                PosBill = string.Empty,
                PosBillTips = string.Empty,
                PosBillType = string.Empty,
                PosBillTitle = "结账单",
                PosBillPaiHao = tanPayList[0].PaiHao,
                PosBillCompanyName = string.Empty,
                PosBillStoreName = string.Empty,
                PosBillComAddr = string.Empty,
                PosBillTKSenderName = string.Empty,
                PosBillTKSpTime = string.Empty,
                PosBillTKFlowNo = string.Empty,
                PosBillTKCustName = string.Empty,
                PosBillTKCustTel = string.Empty,
                PosBillTKCustAddr = string.Empty,
                PosBillTKCustRemark = string.Empty,
                PosBillBKCustName = string.Empty,
                PosBillBKCustTel = string.Empty,
                PosBillBKCustAddr = string.Empty,
                PosBillBKOperTime = string.Empty,
                PosBillBKBookTime = string.Empty,


                PosBillCloseDeskTime = tanPayList[0].OperDate?.ToString("yyyy-MM-dd hh:mm"),
                PosBillFlowNo = tanPayList[0].Flowno,
                PosBillCustNumber = (tanPayList[0].CustNumber ?? 0).ToString(),
                PosBillSalesManName = string.IsNullOrEmpty(tanPayList[0].SaleMan) ? LoginUser.UserName : tanPayList[0].SaleMan,
                PosBillDeskName = tanPayList[0].DeskNo,
                PosBillCashierName = LoginUser.UserName,
                PosBillPosNo = posNo,
                PosBillOpenDeskTime = tanPayList[0].OpenDeskDate?.ToString() ?? DateTime.Now.ToString(),
                PosBillDeskRemark = tanPayList[0].Remark,
                PosBillEatTime = string.Empty,
                PosBillRelateDesk = tanPayList[0]?.DeskProperty,
                PosBillTopStr1 = string.Empty,
                PosBillGrosalAmt = string.Empty,
                PosBillBtmStr1 = string.Empty,
                PosBillDiscPayInfo = string.Empty,
                PosBillTotalAmt = tanPayList[0].PayAmt.ToString(),
                PosBillLowAmt = string.Empty,
                PosBillServiceAmt = string.Empty,
                PosBillGiveAmt = tanPayList.FirstOrDefault(p => p.Itemseq == 1).GiveAmt.ToString(),
                PosBillAfterDiscCn = tanPayList[0].DiscStrCn,
                PosBillAfterDiscAmt = tanPayList[0].AfterDiscAmt?.ToString(),
                PosBillSpDiscAmt = tanPayList[0].SpDiscAmt?.ToString(),
                PosBillSmallAmt = tanPayList.Where(p => p.PayWay == "0").Sum(p => p.PayAmt).ToString(),
                PosBillShouldAmt = tanPayList[0].SaleAmt.ToString(),
                PosBillTotalDisc = tanPayList[0].DiscAmt.ToString(),
                PosBillPayInfo = string.Empty,
                PosBillChangeAmt = tanPayList.Where(p => p.SellWay == "D").Sum(p => p.PayAmt).ToString(),
                PosBillOverAmt = tanPayList[0].OverAmt.ToString(),
                PosBillMbInfo = string.Empty,
                PosBillFlowHdNo = tanPayList[0].VoucherNo,
                PosBillPayRemark = tanPayList[0].PayRemark,
                PosBillOrgFlowNo = string.Empty,
                PosBillComTel = warehouse.WareHouseTel,
                PosBillFooterStr = tsPosInfos.Where(p => p.ParaName == "BillFooter1").FirstOrDefault().ParaValue,
                PosBillUniqueBarCode = string.Empty,
                PosBillVenderInfo = string.Empty
            };
            posBillModel.CenterList = new List<PosBillCenter>();
            // Payment lines are converted before the item loop; see payListRead for the member
            // lookups.
            List<PosBillPayInfo> tanPays = payListRead(tanPayList);
            foreach (var item in foodInfoList)
            {

                PosBillCenter posBillCenter = new PosBillCenter();
                // The food is looked up by Pluno and must exist, because its name and sub name are
                // read directly. The unit lookup, by contrast, tolerates a missing food or unit.
                FoodInfo foodInfo = ServiceBase.StaticGetService<IFoodFenviZa>().GetFoodInfoByNos(new List<string> { item.Pluno }).FirstOrDefault();
                posBillCenter.PosBillItemSeq = item.Itemseq.HasValue ? item.Itemseq.Value.ToString() : null;
                // Gift lines (SellWay C) get a gift prefix. Otherwise a non-empty SpDiscType gets
                // a special-price prefix, and the gift check wins when both apply.
                posBillCenter.PosBillFoodName = item.SellWay == "C" ? "(赠)" + foodInfo.FoodName : (string.IsNullOrEmpty(item.SpDiscType) ? foodInfo.FoodName : "(特价)" + foodInfo.FoodName);
                posBillCenter.PosBillFoodQty = item.SaleQty.Value;
                posBillCenter.PosBillFoodUnit = ServiceBase.StaticGetService<IUnitService>().GetUnitByNo(foodInfo?.UnitNo)?.Unitname;
                posBillCenter.PosBillSalePrice = item.SalePrice;
                posBillCenter.PosBillFoodPrice = item.UnitPrice;
                posBillCenter.PosBillSubAmt = item.SaleAmt;
                // SubAmt is the stored SaleAmt, while SubAmtExt is recomputed as UnitPrice ×
                // SaleQty. SaleQty must have a value, because .Value is read here and above.
                posBillCenter.PosBillSubAmtExt = item.UnitPrice * item.SaleQty.Value;
                posBillCenter.PosBillSpOrgPrice = item.orgUnitPrice.GetValueOrDefault();
                posBillCenter.PosBillFoodDiscAmt = item.DiscAmt.GetValueOrDefault();
                posBillCenter.PosBillFoodDiscRate = string.Empty;
                posBillCenter.PosBillFoodNo = item.Pluno;
                posBillCenter.PosBillFoodSubName = foodInfo.FoodSubName;
                posBillModel.CenterList.Add(posBillCenter);
            }

            TblPosBillModel tblPosBillModel = new TblPosBillModel
            {
                Model = posBillModel,
                tranPayList = tanPays,
                BillList = ServiceBase.StaticGetServiceByKey<IKitDetailService>(key).GetPosBillAll()
            };

            // The device settings, printer name and bill layout name all come from this POS's
            // YwPrint entries. Each entry must exist, because ParaValue is read from the
            // FirstOrDefault result.
            var tblkitPrtInfos = prtRead(tsPosInfos, posNo);
            tblPosBillModel.Model.PrinterName = tsPosInfos.Where(p => p.PosNo == posNo && p.ParaScat == "YwPrint" && p.ParaName == "WindowsPrinterName").FirstOrDefault().ParaValue;
            tblPosBillModel.Model.PosBill = tsPosInfos.Where(p => p.PosNo == posNo && p.ParaScat == "YwPrint" && p.ParaName == "PosBillName").FirstOrDefault().ParaValue;
            // Print receives the whole model as JSON plus the single device entry from prtRead. No
            // takeaway settings are passed.
            var result = PosPrint.PrintSetting.Print(JsonConvert.SerializeObject(tblPosBillModel), tblkitPrtInfos, null, false);
            if (result != "ok")
            {
                MessageBox.Show(result);
            }
        }
        /// <summary>
        /// Shift report. Each row in sf carries its own PayWay and amounts, and sf must be
        /// non-empty. Header fields, paid-in and paid-out amounts and the float come from sf[0].
        /// The count and amount sections sum across all rows.
        /// </summary>
        public void sucessPrint(string title, List<TorveTor.IModuleServices.CookbookOrder.Models.Shift> sf, string posNo, TorveTor.IModuleServices.CookbookOrder.Models.User LoginUser, List<TorveTor.IModuleServices.CookbookOrder.Models.TsPosInfo> tsPosInfos)
        {
            WareHouse warehouse = ServiceBase.StaticGetService<IWareHouseService>().GetWareHouseById();
            // Entries are label/value pairs handed to diyPrint in order. Entries with only an
            // empty label separate the sections, and spLineStyle and alignment are set on selected
            // rows.
            List<PosPrint.model.CustomizeList> customizeModels = new List<PosPrint.model.CustomizeList>();//基础属性
            customizeModels.Add(
               new PosPrint.model.CustomizeList { label = sf[0].OperDate?.ToString() ?? DateTime.Now.ToString(), value = "机:" + posNo, size = 9, spLineStyle = "N", alignment = "left" }
               );
            customizeModels.Add(
               new PosPrint.model.CustomizeList { label = "门店：", value = warehouse.WareHouseName }
               );
            customizeModels.Add(
                   new PosPrint.model.CustomizeList { label = "" }
                   );
            customizeModels.Add(
               new PosPrint.model.CustomizeList { label = title, spLineStyle = "B", alignment = "center" }
               );
            customizeModels.Add(
                new PosPrint.model.CustomizeList { label = "开始时间", value = sf[0].BTime?.ToString() ?? DateTime.Now.ToString() }
                );
            customizeModels.Add(
                new PosPrint.model.CustomizeList { label = "结束时间", value = sf[0].ETime?.ToString() ?? DateTime.Now.ToString() }
                );
            customizeModels.Add(
                new PosPrint.model.CustomizeList { label = "营业时间", value = sf[0].AccDate }
                );
            customizeModels.Add(
                new PosPrint.model.CustomizeList { label = "营业时段", value = ServiceBase.StaticGetService<ICodeFenviZa>().GetReasonNameByTimeBand(sf[0].TimeBand) }
                );
            customizeModels.Add(
                new PosPrint.model.CustomizeList { label = "收银员", value = LoginUser.Name }
                );
            customizeModels.Add(
                new PosPrint.model.CustomizeList { label = "班别号", value = sf[0].Flowno }
                );
            customizeModels.Add(
                new PosPrint.model.CustomizeList { label = "" }
                 );
            // Sum over nullable fields ignores null rows. The transaction count adds the in-room
            // and takeaway sums.
            customizeModels.Add(
                new PosPrint.model.CustomizeList { label = "交易笔数", value = ((sf.Sum(p => p.TranInCount) + sf.Sum(p => p.TranOutCount)) ?? 0).ToString() }
                );
            customizeModels.Add(
                new PosPrint.model.CustomizeList { label = "內食笔数", value = (sf.Sum(p => p.TranInCount) ?? 0).ToString() }
                );
            customizeModels.Add(
                new PosPrint.model.CustomizeList { label = "外卖笔数", value = (sf.Sum(p => p.TranOutCount) ?? 0).ToString() }
                );
            customizeModels.Add(
                new PosPrint.model.CustomizeList { label = "来客总数", value = (sf.Sum(p => p.CustNumber) ?? 0).ToString() }
                );
            customizeModels.Add(
                 new PosPrint.model.CustomizeList { label = "" }
                 );
            customizeModels.Add(
                new PosPrint.model.CustomizeList { label = "营业毛额", value = (sf.Sum(p => p.GrosalAmt) ?? 0).ToString() }
                );
            customizeModels.Add(
                new PosPrint.model.CustomizeList { label = "-赠送金额", value = (sf.Sum(p => p.GiveAmt) ?? 0).ToString() }
                );
            customizeModels.Add(
                new PosPrint.model.CustomizeList { label = "-折扣/让", value = (sf.Sum(p => p.DiscAmt) ?? 0).ToString() }
                );
            customizeModels.Add(
                new PosPrint.model.CustomizeList { label = "=销售金额", value = (sf.Sum(p => p.SaleAmt) ?? 0).ToString() }
                );
            customizeModels.Add(
                new PosPrint.model.CustomizeList { label = "" }
                );
            customizeModels.Add(
                new PosPrint.model.CustomizeList { label = "营业收款" }
                );
            // Collections section: one line per shift row, named by its payment way, while
            // totalAmt keeps a running sum of PayAmt with null counted as 0. The payment lookup
            // must find the PayWay, because PayName is read directly.
            decimal totalAmt = 0;
            foreach (var item in sf)
            {
                Payment payment = ServiceBase.StaticGetService<IPaymentService>().GetPaymentsByPayNos(new string[] { item.PayWay }).FirstOrDefault();
                customizeModels.Add(
                             new PosPrint.model.CustomizeList { label = "+" + payment.PayName, value = item.PayAmt.ToString() }
                             );
                totalAmt += item.PayAmt ?? 0;
            }
            customizeModels.Add(
                  new PosPrint.model.CustomizeList { label = "收款合计", value = totalAmt.ToString() }
                  );
            customizeModels.Add(
                new PosPrint.model.CustomizeList { label = "" }
                );
            customizeModels.Add(
                 new PosPrint.model.CustomizeList { label = "会员充值" }
                 );
            customizeModels.Add(
                new PosPrint.model.CustomizeList { label = "+充值金额", value = (sf.Sum(p => p.CardAddAmt) ?? 0).ToString() }
                );
            customizeModels.Add(
                new PosPrint.model.CustomizeList { label = "-退卡金额", value = (sf.Sum(p => p.CardRtnAmt) ?? 0).ToString() }
                );
            customizeModels.Add(
                new PosPrint.model.CustomizeList { label = "=实收合计", value = (sf.Sum(p => p.CardRealAmt) ?? 0).ToString() }
                );
            // Top-up section: after the card totals, each row lists its payment name again with
            // its CardAddAmt, which prints as empty text when null.
            foreach (var item in sf)
            {
                Payment payment = ServiceBase.StaticGetService<IPaymentService>().GetPaymentsByPayNos(new string[] { item.PayWay }).FirstOrDefault();
                customizeModels.Add(
                             new PosPrint.model.CustomizeList { label = "+" + payment.PayName, value = item.CardAddAmt.ToString() }
                             );
            }
            customizeModels.Add(
               new PosPrint.model.CustomizeList { label = "" }
               );
            customizeModels.Add(
                   new PosPrint.model.CustomizeList { label = "支付合计" }
                   );
            decimal totalAmt1 = 0;
            // Combined section: PayAmt + CardAddAmt per row, with payCnt in brackets. If either
            // term is null, the row value is null, prints empty and adds 0 to totalAmt1. Example:
            // 100 and 20 give 120, while 100 and null give an empty value.
            foreach (var item in sf)
            {
                Payment payment = ServiceBase.StaticGetService<IPaymentService>().GetPaymentsByPayNos(new string[] { item.PayWay }).FirstOrDefault();

                customizeModels.Add(new PosPrint.model.CustomizeList
                {
                    label = payment.PayName,
                    value = (item.PayAmt + item.CardAddAmt) + "(" + item.payCnt + "次)"
                });
                totalAmt1 += (item.PayAmt + item.CardAddAmt) ?? 0;
            }
            customizeModels.Add(
            new PosPrint.model.CustomizeList { label = "合计", value = totalAmt1.ToString() }
            );
            customizeModels.Add(
             new PosPrint.model.CustomizeList { label = "" }
             );
            customizeModels.Add(
            new PosPrint.model.CustomizeList { label = "其它" }
            );
            // Reversal line: this shift's payment records with SellWay B, keyed by sf[0].Flowno.
            // It prints their total PayAmt and the number of distinct flow numbers, so two B rows
            // on one flow count as 1.
            var cs = ServiceBase.StaticGetService<IPosTranpayService>().GetPosTranPayByShiftNo(sf[0].Flowno).Where(p => p.SellWay == "B");
            customizeModels.Add(
            new PosPrint.model.CustomizeList { label = "反结账", value = cs.Sum(p => p.PayAmt) + "(" + cs.GroupBy(p => p.Flowno).Count() + "次)" }
            );
            // Negative top-ups: only the negative PayAmt values of SellWay M records are summed,
            // so the value is zero or below. The count beside it is the number of those records.
            var cs2 = ServiceBase.StaticGetService<IPosTranpayService>().GetPosTranPayByShiftNo(sf[0].Flowno).Where(p => p.SellWay == "M").Sum(p => p.PayAmt < 0 ? p.PayAmt : 0);
            var cs2Cnt = ServiceBase.StaticGetService<IPosTranpayService>().GetPosTranPayByShiftNo(sf[0].Flowno).Where(p => p.SellWay == "M" && p.PayAmt < 0).Count();
            customizeModels.Add(
            new PosPrint.model.CustomizeList { label = "负向充值", value = (cs2) + "(" + cs2Cnt + "次)" }
            );
            // Returned-item amount: SaleQty × UnitPrice summed over the shift's SellWay B flow
            // lines, with every other line adding 0.
            var cs1 = ServiceBase.StaticGetService<IPosTranflowService>().GetPosTranFlowByShiftFlowNo(sf[0].Flowno).Sum(p => p.SellWay == "B" ? p.SaleQty * p.UnitPrice : 0);
            customizeModels.Add(
                new PosPrint.model.CustomizeList { label = "落单退菜", value = (cs1) + "" }
                );
            // Takeaway amount: payment rows with Itemseq 1 and IsInRoom N, adding SellWay A and
            // subtracting SellWay B. Example: one A row of 50 and one B row of 20 give 30.
            var outRoom = ServiceBase.StaticGetService<IPosTranpayService>().GetPosTranPayByShiftNo(sf[0].Flowno).Where(p => p.Itemseq == 1 && p.IsInRoom == "N").Sum(p => p.SellWay == "A" ? p.PayAmt : p.SellWay == "B" ? -p.PayAmt : 0);
            customizeModels.Add(
                 new PosPrint.model.CustomizeList { label = "外带金额", value = (outRoom) + "" }
            );
            customizeModels.Add(
             new PosPrint.model.CustomizeList { label = "" }
             );

            // Overpayment is summed across all rows. Paid-in, paid-out and the float come from
            // sf[0] only, and paid-out is printed negated.
            customizeModels.Add(
             new PosPrint.model.CustomizeList { label = "+溢收", value = (sf.Sum(p => p.OverAmt.GetValueOrDefault()) + "") }
             );
            customizeModels.Add(
             new PosPrint.model.CustomizeList { label = "+非营业收入", value = (sf[0].PaidInAmt) + "" }
             );
            customizeModels.Add(
             new PosPrint.model.CustomizeList { label = "-非营业支出", value = (-sf[0].PaidOutAmt) + "" }
             );
            customizeModels.Add(
             new PosPrint.model.CustomizeList { label = "+交班借零", value = (sf[0].ShiftAmt) + "" }
             );
            customizeModels.Add(
             new PosPrint.model.CustomizeList { label = "" }
             );
            // Expected cash uses the row whose PayWay is A, which must exist. If any term is null,
            // the nullable arithmetic makes the whole value null, and it prints empty. Example:
            // PayAmt 100, CardAddAmt 20, PaidIn 10, PaidOut 5 and ShiftAmt 50 give 175.
            var sc = sf.Where(p => p.PayWay == "A").FirstOrDefault();
            decimal? totalRealAmt = sc.PayAmt + sc.CardAddAmt + sf[0].PaidInAmt - sf[0].PaidOutAmt + sf[0].ShiftAmt;
            customizeModels.Add(
                new PosPrint.model.CustomizeList { label = "应有现金", value = totalRealAmt + "" }
                );
            // The printer name is the first YwPrint WindowsPrinterName entry, with no POS filter.
            // The device settings from prtRead, by contrast, are filtered by posNo.
            PrintCustomizeModel printModel = new PrintCustomizeModel
            {
                PrinterName = tsPosInfos.Where(p => p.ParaScat == "YwPrint" && p.ParaName == "WindowsPrinterName").FirstOrDefault().ParaValue,
                customizeLists = customizeModels
            };
            var type = tsPosInfos.Where(p => p.ParaScat == "YwPrint" && p.ParaName == "PrinterType").FirstOrDefault().ParaValue;
            var port = tsPosInfos.Where(p => p.ParaScat == "YwPrint" && p.ParaName == "PrinterPort").FirstOrDefault().ParaValue;
            var sortType = tsPosInfos.Where(p => p.ParaScat == "YwPrint" && p.ParaName == "PrintBillSortType").FirstOrDefault().ParaValue;
            var result = PosPrint.PrintSetting.diyPrint(printModel, prtRead(tsPosInfos, posNo));
            if (result != "ok")
            {
                MessageBox.Show(result);
            }
        }
        /// <summary>
        /// Takeaway delivery ticket. Header fields come from ordMaster, item lines from detailList
        /// and the printed total from payList. The payment lines, however, are rebuilt from the POS
        /// payment records stored under ordMaster.TranFlowNo.
        /// </summary>
        public void wmPrint(OrdMaster ordMaster, List<OrdDetail> detailList, List<OrdPayDetail> payList, string key, TorveTor.IModuleServices.CookbookOrder.Models.User LoginUser, List<TorveTor.IModuleServices.CookbookOrder.Models.TsPosInfo> tsPosInfos, string posNo)
        {

            List<PosTranPay> posTranPay = ServiceBase.StaticGetService<IPosTranpayService>().GetPosTranPayByFlowNo(ordMaster.TranFlowNo);
            List<TorveTor.IModuleServices.CookbookOrder.Models.ScInfo> scInfos = ServiceBase.StaticGetService<IScFenviZa>().GetScInfoAll();
            // The takeaway serial number becomes the ticket number after the source label.
            int takeAUId = ServiceBase.StaticGetService<IBasicFenviZa>().GetTakeawaySerialNum();

            var tblkitPrtInfos = prtRead(tsPosInfos, posNo);
            // PosBillPaiHao maps two WmFrom codes to their own bracketed labels and anything else
            // to a third label, then appends # and the serial number. The delivery time is shown
            // in brackets.
            PosBillModel posBillModel = new PosBillModel
            {
                BillPrintCount = string.Empty,
                HeaderEnterCount = "1",
                FooterEnterCount = "1",
                PosBill = string.Empty,
                PosBillTips = string.Empty,
                PosBillType = "***送出单***",
                PosBillTitle = "移动互联",
                PosBillPaiHao = "【" + ((ordMaster.WmFrom == "ele") ? "饿了么" : ((ordMaster.WmFrom == "meituan") ? "美团" : "自营")) + "】 #" + takeAUId,
                PosBillCompanyName = string.Empty,
                PosBillStoreName = string.Empty,
                PosBillComAddr = string.Empty,
                PosBillTKSenderName = string.Empty,
                PosBillTKSpTime = "【" + ordMaster.DeliveryTime + "】",
                PosBillTKFlowNo = ordMaster.FlowNo,
                PosBillTKCustName = ordMaster.CustName,
                PosBillTKCustTel = ordMaster.CustTel,
                PosBillTKCustAddr = ordMaster.CustAddr,
                PosBillTKCustRemark = ordMaster.CustRemark,
                PosBillBKCustName = string.Empty,
                PosBillBKCustTel = string.Empty,
                PosBillBKCustAddr = string.Empty,
                PosBillBKOperTime = string.Empty,
                PosBillBKBookTime = string.Empty,
                PosBillCloseDeskTime = ordMaster.OrgTime.ToString(),
                PosBillFlowNo = ordMaster.TranFlowNo,
                PosBillCustNumber = string.Empty,
                PosBillSalesManName = LoginUser.UserName,
                PosBillDeskName = string.Empty,
                PosBillCashierName = string.Empty,
                PosBillPosNo = string.Empty,
                PosBillOpenDeskTime = string.Empty,
                PosBillDeskRemark = string.Empty,
                PosBillEatTime = string.Empty,
                PosBillRelateDesk = string.Empty,
                PosBillTopStr1 = string.Empty,
                PosBillGrosalAmt = string.Empty,
                PosBillBtmStr1 = string.Empty,
                PosBillDiscPayInfo = string.Empty,
                PosBillTotalAmt = payList.Sum(p => p.PayAmt) + "",
                PosBillLowAmt = string.Empty,
                PosBillServiceAmt = string.Empty,
                PosBillGiveAmt = string.Empty,
                PosBillAfterDiscCn = string.Empty,
                PosBillAfterDiscAmt = string.Empty,
                PosBillSpDiscAmt = string.Empty,
                PosBillSmallAmt = string.Empty,
                PosBillShouldAmt = string.Empty,
                PosBillTotalDisc = string.Empty,
                PosBillPayInfo = string.Empty,
                PosBillChangeAmt = string.Empty,
                PosBillOverAmt = string.Empty,
                PosBillMbInfo = string.Empty,
                PosBillFlowHdNo = ordMaster.FlowNo,
                PosBillPayRemark = string.Empty,
                PosBillOrgFlowNo = string.Empty,
                PosBillComTel = string.Empty,
                PosBillFooterStr = string.Empty,
                PosBillUniqueBarCode = string.Empty,
                PosBillVenderInfo = string.Empty
            };
            posBillModel.CenterList = new List<PosBillCenter>();
            // Item lines use SalePrice for both price fields and SalePrice × SaleQty for both
            // subtotals. Discount and unit fields are left unset.
            foreach (var item in detailList)
            {

                FoodInfo foodInfo = ServiceBase.StaticGetService<IFoodFenviZa>().GetFoodInfoByNos(new List<string> { item.FoodNo }).FirstOrDefault();
                PosBillCenter center = new PosBillCenter();
                center.PosBillItemSeq = item.ItemSeq + "";
                center.PosBillFoodName = item.FoodName;
                center.PosBillFoodQty = item.SaleQty;
                center.PosBillSalePrice = item.SalePrice;
                center.PosBillFoodPrice = item.SalePrice;
                center.PosBillSubAmt = item.SalePrice * item.SaleQty;
                center.PosBillSubAmtExt = item.SalePrice * item.SaleQty;
                center.PosBillFoodNo = item.FoodNo;
                posBillModel.CenterList.Add(center);
            }
            // payListRead converts the stored payment records and adds payment names and member
            // details.
            List<PosBillPayInfo> posBillPays = payListRead(posTranPay);
            TblPosBillModel tblPosBillModel = new TblPosBillModel();
            tblPosBillModel.Model = posBillModel;
            tblPosBillModel.tranPayList = posBillPays;
            tblPosBillModel.BillList = ServiceBase.StaticGetServiceByKey<IKitDetailService>(key).GetPosBillAll();
            // The printer name and bill layout come from this POS's YwPrint settings, as in
            // posPrintCore.
            tblPosBillModel.Model.PrinterName = tsPosInfos.Where(p => p.PosNo == posNo && p.ParaScat == "YwPrint" && p.ParaName == "WindowsPrinterName").FirstOrDefault().ParaValue;
            tblPosBillModel.Model.PosBill = tsPosInfos.Where(p => p.PosNo == posNo && p.ParaScat == "YwPrint" && p.ParaName == "PosBillName").FirstOrDefault().ParaValue;
            // isZY is false only for WmFrom values ele and mt, and true for anything else,
            // including null. PeaceCard is the WmPrintPeaceCard setting, which must exist.
            WmSet wmSet = new WmSet
            {
                isWm = true,
                PeaceCard = scInfos.Where(p => p.PName == "WmPrintPeaceCard").FirstOrDefault().PValue,
                isZY = ordMaster.WmFrom == "ele" || ordMaster.WmFrom == "mt" ? false : true
            };

            // Unlike posPrintCore, the takeaway settings are passed to Print here.
            var result = PosPrint.PrintSetting.Print(JsonConvert.SerializeObject(tblPosBillModel), tblkitPrtInfos, wmSet, false);
            if (result != "ok")
            {
                MessageBox.Show(result);
            }
        }
        /// <summary>
        /// 厨打排序
        /// </summary>
        /// <param name="kitFood"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        public static List<List<kitFood>> Sorts(List<kitFood> kitFood, int name)
        {

            // Groups kitFood by one printer field, chosen by name: 0 PrinterName, 1
            // PrinterNameExt1, 2 PrintKitAndKC, any other value PrinterNameExt2. Foods whose field
            // is null or NONE are left out. Each group becomes a list of new kitFood objects
            // tagged with the group's printer as PosName, and isKC is true only in the
            // PrinterNameExt2 case. Every returned list is non-empty, which callers rely on when
            // they read item[0].
            List<List<kitFood>> kitFoods = new List<List<kitFood>>();
            List<List<kitFood>> kitFoods2 = new List<List<kitFood>>();
            if (name == 0)
            {
                kitFoods2 = kitFood.Where(p => p.foodInfo.PrinterName != "NONE" && p.foodInfo.PrinterName != null).GroupBy(c => new { c.foodInfo.PrinterName }).Select(g => g.ToList()).ToList();
            }
            else if (name == 1)
            {
                kitFoods2 = kitFood.Where(p => p.foodInfo.PrinterNameExt1 != "NONE" && p.foodInfo.PrinterNameExt1 != null).GroupBy(c => new { c.foodInfo.PrinterNameExt1 }).Select(g => g.ToList()).ToList();
            }
            else if (name == 2)
            {
                kitFoods2 = kitFood.Where(p => p.foodInfo.PrintKitAndKC != "NONE" && p.foodInfo.PrintKitAndKC != null).GroupBy(c => new { c.foodInfo.PrintKitAndKC }).Select(g => g.ToList()).ToList();
            }
            else
            {
                kitFoods2= kitFood.Where(p => p.foodInfo.PrinterNameExt2 != "NONE" && p.foodInfo.PrinterNameExt2 != null).GroupBy(c => new { c.foodInfo.PrinterNameExt2 }).Select(g => g.ToList()).ToList();
            }
            // Groups come out in the order their printer first appears in the input, and lines
            // keep input order within a group. New objects are built rather than tagging the
            // inputs, so one food can sit in lists for several printers, each with its own PosName
            // and isKC.
            foreach (var it in kitFoods2)
            {
                List<kitFood> _kit = new List<kitFood>();
                foreach (var i in it)
                {
                    if (name == 0)
                    {
                        kitFood i1 = new kitFood
                        {
                            foodInfo = i.foodInfo,
                            tranFlow = i.tranFlow,
                            PosName = it[0].foodInfo.PrinterName,
                            isKC = false
                        };
                        _kit.Add(i1);
                    }
                    else if (name == 1)
                    {
                        kitFood i1 = new kitFood
                        {
                            foodInfo = i.foodInfo,
                            tranFlow = i.tranFlow,
                            PosName = it[0].foodInfo.PrinterNameExt1,
                            isKC = false
                        };
                        _kit.Add(i1);
                    }
                    else if (name == 2)
                    {
                        kitFood i1 = new kitFood
                        {
                            foodInfo = i.foodInfo,
                            tranFlow = i.tranFlow,
                            PosName = it[0].foodInfo.PrintKitAndKC,
                            isKC = false
                        };
                        _kit.Add(i1);
                    }
                    else
                    {
                        kitFood i1 = new kitFood
                        {
                            foodInfo = i.foodInfo,
                            tranFlow = i.tranFlow,
                            PosName = it[0].foodInfo.PrinterNameExt2,
                            isKC = true
                        };
                        _kit.Add(i1);
                    }
                }
                kitFoods.Add(_kit);
            }

            return kitFoods;
        }
        /// <summary>
        /// Item sales report: header rows, the totals from it, then one fixed-width row per entry
        /// of sr.Data and a totals row. space() lays each row out in columns of 14, 6 and 7 display
        /// cells.
        /// </summary>
        public void salePrint(string title, saleReport sr, itemTotal it, DateTime beginTime, DateTime endTime, string posNo, TorveTor.IModuleServices.CookbookOrder.Models.User LoginUser, List<TorveTor.IModuleServices.CookbookOrder.Models.TsPosInfo> tsPosInfos)
        {
            WareHouse warehouse = ServiceBase.StaticGetService<IWareHouseService>().GetWareHouseById();
            List<PosPrint.model.CustomizeList> customizeModels = new List<PosPrint.model.CustomizeList>();//基础属性
            customizeModels.Add(
               new PosPrint.model.CustomizeList { label = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), value = "" }
               );
            customizeModels.Add(
               new PosPrint.model.CustomizeList { label = "门店：", value = warehouse.WareHouseName }
               );
            customizeModels.Add(
                  new PosPrint.model.CustomizeList { label = "" }
                  );
            customizeModels.Add(
               new PosPrint.model.CustomizeList { label = title, alignment = "center" }
               );
            customizeModels.Add(
                  new PosPrint.model.CustomizeList { label = "" }
                  );
            customizeModels.Add(
                new PosPrint.model.CustomizeList { label = "开始日期", value = beginTime.ToString("yyyy-MM-dd") }
                );
            customizeModels.Add(
                new PosPrint.model.CustomizeList { label = "结束日期", value = endTime.ToString("yyyy-MM-dd") }
                );
            customizeModels.Add(
                new PosPrint.model.CustomizeList { label = "制单人", value = LoginUser.Name + "(" + LoginUser.Id + ")" }
                );
            customizeModels.Add(
                 new PosPrint.model.CustomizeList { label = "" }
                 );
            customizeModels.Add(
                new PosPrint.model.CustomizeList { label = " 销售毛额", value = it.GrosalAmt.ToString() }
                );
            customizeModels.Add(
                new PosPrint.model.CustomizeList { label = "-赠送金额", value = it.GiveAmt + "" }
                );
            customizeModels.Add(
                new PosPrint.model.CustomizeList { label = "-折扣金额", value = it.DiscAmt + "" }
                );
            customizeModels.Add(
                new PosPrint.model.CustomizeList { label = "=销售净额", value = it.SaleAmt + "" }
                );
            customizeModels.Add(
                 new PosPrint.model.CustomizeList { label = "" }
                 );
            customizeModels.Add(
                new PosPrint.model.CustomizeList { label = "品项均价", value = it.ItemAvgAmt + "" }
                );
            customizeModels.Add(
                new PosPrint.model.CustomizeList { label = "交 易 数", value = it.TranCount + "" }
                );
            customizeModels.Add(
                new PosPrint.model.CustomizeList { label = "票 单 价", value = it.TranAmt + "" }
                );
            // The header text is spaced by hand to line up with the 14/6/7 columns that space()
            // produces.
            customizeModels.Add(
                new PosPrint.model.CustomizeList { label = "项目          数量  金额   ", spLineStyle = "X" }
                );
            decimal qtySum = 0;
            decimal amtSum = 0;
            // qtySum and amtSum accumulate the listed Qty and Amt, so the totals row matches the
            // printed rows rather than it.SaleAmt.
            foreach (var item in sr.Data)
            {
                customizeModels.Add(
               new PosPrint.model.CustomizeList { label = space(item.PluName, 14) + space(item.Qty.ToString(), 6) + space(item.Amt.ToString(), 7), }
               );
                qtySum += (item.Qty);
                amtSum += (item.Amt);
            }

            // The two-character label plus ten spaces fills the first column: two double-width
            // characters count as four cells, and 4 + 10 = 14.
            customizeModels.Add(
                new PosPrint.model.CustomizeList { label = "合计          " + space(qtySum.ToString(), 6) + space(amtSum.ToString(), 7), spLineStyle = "T" }
                );

            PrintCustomizeModel printModel = new PrintCustomizeModel
            {
                PrinterName = tsPosInfos.Where(p => p.ParaScat == "YwPrint" && p.ParaName == "WindowsPrinterName").FirstOrDefault().ParaValue,
                customizeLists = customizeModels
            };
            // As in the other reports, the printer name comes from the first YwPrint entry of any
            // POS, and the device settings come from prtRead for posNo.
            var result = PosPrint.PrintSetting.diyPrint(printModel, prtRead(tsPosInfos, posNo));
            if (result != "ok")
            {
                MessageBox.Show(result);
            }
        }
        /// <summary>
        /// Cashier report over a date range. Every value comes from ct; the method only arranges
        /// the values into labelled sections.
        /// </summary>
        public void cashierPrint(string title, cashierTotal ct, DateTime beginTime, DateTime endTime, string posNo, TorveTor.IModuleServices.CookbookOrder.Models.User LoginUser, List<TorveTor.IModuleServices.CookbookOrder.Models.TsPosInfo> tsPosInfos, int type)
        {

            WareHouse warehouse = ServiceBase.StaticGetService<IWareHouseService>().GetWareHouseById();
            List<PosPrint.model.CustomizeList> customizeModels = new List<PosPrint.model.CustomizeList>();//基础属性
            customizeModels.Add(
               new PosPrint.model.CustomizeList { label = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), value = "" }
               );
            customizeModels.Add(
               new PosPrint.model.CustomizeList { label = "门店：", value = warehouse.WareHouseName }
               );
            customizeModels.Add(
          new PosPrint.model.CustomizeList { label = "" }
          );
            customizeModels.Add(
               new PosPrint.model.CustomizeList { label = title, alignment = "center" }
               );
            customizeModels.Add(
                 new PosPrint.model.CustomizeList { label = "" }
                 );
            customizeModels.Add(
                new PosPrint.model.CustomizeList { label = "开始日期", value = beginTime.ToString("yyyy-MM-dd") }
                );
            customizeModels.Add(
                new PosPrint.model.CustomizeList { label = "结束日期", value = endTime.ToString("yyyy-MM-dd") }
                );
            customizeModels.Add(
                new PosPrint.model.CustomizeList { label = "制单人", spLineStyle = "B", value = LoginUser.Name + "(" + LoginUser.Id + ")" }
                );
            customizeModels.Add(
                 new PosPrint.model.CustomizeList { label = "" }
                 );
            customizeModels.Add(
                new PosPrint.model.CustomizeList { label = "交易统计" }
                );
            customizeModels.Add(
                new PosPrint.model.CustomizeList { label = "交易数", value = ct.TranNum.ToString() }
                );
            customizeModels.Add(
                new PosPrint.model.CustomizeList { label = "票单价", value = ct.TranUnitPrice.ToString() }
                );
            customizeModels.Add(
                new PosPrint.model.CustomizeList { label = "来客数", value = ct.CustNumSum + "" }
                );
            customizeModels.Add(
                new PosPrint.model.CustomizeList { label = "客单价", value = ct.CustUnitPrice + "" }
                );
            customizeModels.Add(
                 new PosPrint.model.CustomizeList { label = "" }
                 );
            customizeModels.Add(
                new PosPrint.model.CustomizeList { label = "营业收入" }
                );
            customizeModels.Add(
                new PosPrint.model.CustomizeList { label = "营业毛额", value = ct.GrosalAmt.ToString() }
                );
            customizeModels.Add(
                new PosPrint.model.CustomizeList { label = "-赠送金额", value = ct.GiveAmt + "" }
                );
            customizeModels.Add(
                new PosPrint.model.CustomizeList { label = "-折扣/让", value = ct.DiscAmt + "" }
                );
            customizeModels.Add(
                new PosPrint.model.CustomizeList { label = "=销售金额", value = ct.SaleAmt + "" }
                );
            customizeModels.Add(
                new PosPrint.model.CustomizeList { label = "营业收入", value = ct.SaleAmt + "" }
                );
            customizeModels.Add(
                 new PosPrint.model.CustomizeList { label = "" }
                 );
            customizeModels.Add(
                new PosPrint.model.CustomizeList { label = "支付合计" }
                );
            // Entries are read dynamically through k.Value and v.Value (as GetCashierReportByTime names them), as on Json.NET
            // tokens. A missing member fails at runtime with a binder exception.
            foreach (dynamic item in (dynamic)ct.payWayDic)
            {
                customizeModels.Add(
                new PosPrint.model.CustomizeList { label = item.k.Value, value = item.v.Value.ToString() }
                );
            }
            customizeModels.Add(
                new PosPrint.model.CustomizeList { label = "合计", value = ct.PayAmt + "" }
                );
            customizeModels.Add(
                 new PosPrint.model.CustomizeList { label = "" }
                 );
            customizeModels.Add(
                new PosPrint.model.CustomizeList { label = "其他" }
                );
            customizeModels.Add(
                new PosPrint.model.CustomizeList { label = "现金收入", value = ct.PaidInAmt.ToString() }
                );
            customizeModels.Add(
                new PosPrint.model.CustomizeList { label = "现金支出", value = ct.PaidOutAmt + "" }
                );
            customizeModels.Add(
                 new PosPrint.model.CustomizeList { label = "" }
                 );
            customizeModels.Add(
                 new PosPrint.model.CustomizeList { label = "" }
                 );
            customizeModels.Add(
                new PosPrint.model.CustomizeList { label = "反 结 账", value = ct.AntiCheckout + "(" + ct.AntiCheckoutCount + "次)" }
                );
            customizeModels.Add(
                new PosPrint.model.CustomizeList { label = "支付溢收", value = ct.OverAmt + "" }
                );
            customizeModels.Add(
                new PosPrint.model.CustomizeList { label = "负向充值", value = ct.NegICAddAmt + "(" + ct.NegICAddCNT + "次)" }
                );
            customizeModels.Add(
                 new PosPrint.model.CustomizeList { label = "" }
                 );
            // type selects the closing section: 0 prints the returned-item count and amount. Any
            // other value prints the float and the expected cash instead.
            if (type == 0)
            {
                customizeModels.Add(
                new PosPrint.model.CustomizeList { label = "落单退菜次数", value = ct.RtnFoodCnt + "" }
                );
                customizeModels.Add(
                    new PosPrint.model.CustomizeList { label = "落单退菜金额", value = ct.RtnFoodPrice + "" }
                    );
            }
            else
            {
                customizeModels.Add(
                    new PosPrint.model.CustomizeList { label = "交班借零", value = ct.BorrowZero + "" }
                    );
                customizeModels.Add(
                    new PosPrint.model.CustomizeList { label = "应有现金", value = ct.DueMoney + "" }
                    );
            }

            PrintCustomizeModel printModel = new PrintCustomizeModel
            {
                PrinterName = tsPosInfos.Where(p => p.ParaScat == "YwPrint" && p.ParaName == "WindowsPrinterName").FirstOrDefault().ParaValue,
                customizeLists = customizeModels
            };
            var result = PosPrint.PrintSetting.diyPrint(printModel, prtRead(tsPosInfos, posNo));
            if (result != "ok")
            {
                MessageBox.Show(result);
            }
        }
        /// <summary>
        /// Report built from the noPayTotal counts and the sr.Data rows. It adds a fourth
        /// Proportion column and prints no totals row, and the business date shown is always today.
        /// </summary>
        public void noPayPrint(string title, saleReport sr, noPayTotal pt, string posNo, TorveTor.IModuleServices.CookbookOrder.Models.User LoginUser, List<TorveTor.IModuleServices.CookbookOrder.Models.TsPosInfo> tsPosInfos)
        {
            WareHouse warehouse = ServiceBase.StaticGetService<IWareHouseService>().GetWareHouseById();
            List<PosPrint.model.CustomizeList> customizeModels = new List<PosPrint.model.CustomizeList>();//基础属性
            customizeModels.Add(
               new PosPrint.model.CustomizeList { label = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), value = "机：" + posNo }
               );
            customizeModels.Add(
               new PosPrint.model.CustomizeList { label = "门店：", value = warehouse.WareHouseName }
               );
            customizeModels.Add(
          new PosPrint.model.CustomizeList { label = "" }
          );
            customizeModels.Add(
               new PosPrint.model.CustomizeList { label = title, spLineStyle = "B", alignment = "center" }
               );
            customizeModels.Add(
                 new PosPrint.model.CustomizeList { label = "" }
                 );
            customizeModels.Add(
                new PosPrint.model.CustomizeList { label = "业务日期", value = DateTime.Now.ToString("yyyy-MM-dd") }
                );
            customizeModels.Add(
                new PosPrint.model.CustomizeList { label = "开 台 数", value = pt.OpenDeskCount + "" }
                );
            customizeModels.Add(
                new PosPrint.model.CustomizeList { label = "来 客 数", value = pt.CustNum + "" }
                );
            customizeModels.Add(
                new PosPrint.model.CustomizeList { label = "票 单 价", value = pt.TranUnitPrice + "" }
                );
            customizeModels.Add(
                new PosPrint.model.CustomizeList { label = "客 单 价", value = pt.CustUnitPrice + "" }
                );
            customizeModels.Add(
                 new PosPrint.model.CustomizeList { label = "" }
                 );
            // The columns are 14, 6, 7 and 7 display cells wide, matching the space() calls below.
            customizeModels.Add(
                new PosPrint.model.CustomizeList { label = "项目          数量  金额   比例   ", spLineStyle = "X" }
                );

            foreach (var item in sr.Data)
            {
                customizeModels.Add(
               new PosPrint.model.CustomizeList { label = space(item.PluName, 14) + space(item.Qty.ToString(), 6) + space(item.Amt.ToString(), 7) + space(item.Proportion.ToString(), 7), }
               );
            }


            PrintCustomizeModel printModel = new PrintCustomizeModel
            {
                PrinterName = tsPosInfos.Where(p => p.ParaScat == "YwPrint" && p.ParaName == "WindowsPrinterName").FirstOrDefault().ParaValue,
                customizeLists = customizeModels
            };
            var result = PosPrint.PrintSetting.diyPrint(printModel, prtRead(tsPosInfos, posNo));
            if (result != "ok")
            {
                MessageBox.Show(result);
            }
        }
        /// <summary>
        /// Member top-up slip. The recharged amount is amt + soluAmt, and the new balance is the
        /// card's current amount plus that sum: balance 50, amt 100 and soluAmt 20 give 120
        /// recharged and 170 remaining. CardCostAmt, CardCurrAmt and CardCurrScore are read with
        /// .Value and must be set.
        /// </summary>
        public void mbTopUpPrint(TorveTor.IModuleServices.DataSync.Models.MbInfoData mb, string posNo, TorveTor.IModuleServices.CookbookOrder.Models.User user, List<TorveTor.IModuleServices.CookbookOrder.Models.TsPosInfo> tsPosInfos, string payName, decimal amt, decimal beforAmt, decimal soluAmt)
        {
            PrintCustomizeModel model = new PrintCustomizeModel();
            model.customizeLists.Add(new CustomizeList { label = "会员充值" });

            model.customizeLists.Add(new CustomizeList { label = "收银:" + user.UserName });
            model.customizeLists.Add(new CustomizeList { label = "时间:" + DateTime.Now.ToString(), spLineStyle = "B" });
            model.customizeLists.Add(new CustomizeList { label = "会员编号:" + mb.MbCard.mbno });
            model.customizeLists.Add(new CustomizeList { label = "会员名称:" + mb.MbInfo.mbName });
            model.customizeLists.Add(new CustomizeList { label = " " });
            if (!string.IsNullOrEmpty(mb.MbInfo.mbMobile)) {
                // Masks the middle four digits of the first eleven-digit run, so 12345678901
                // prints as 123****8901. A number without such a run prints unchanged.
                model.customizeLists.Add(new CustomizeList { label = "手机号码:" + Regex.Replace(mb.MbInfo.mbMobile, @"(\d{3})\d{4}(\d{4})", "$1****$2") });
            }
            model.customizeLists.Add(new CustomizeList { label = "保底金额:" + mb.MbType.CardCostAmt.Value.ToString("#0.00"), });
            model.customizeLists.Add(new CustomizeList { label = "付款方式:" + payName });
            model.customizeLists.Add(new CustomizeList { label = "实收金额:" + amt.ToString("#0.00") });
            model.customizeLists.Add(new CustomizeList { label = "充前金额:" + beforAmt.ToString("#0.00") });
            model.customizeLists.Add(new CustomizeList { label = "充值金额:" + (amt + soluAmt).ToString("#0.00") });
            model.customizeLists.Add(new CustomizeList { label = " " });
            model.customizeLists.Add(new CustomizeList { label = "结余金额:" + (mb.MbCard.CardCurrAmt.Value + amt + soluAmt).ToString("#0.00") });
            model.customizeLists.Add(new CustomizeList { label = "结余积分:" + mb.MbCard.CardCurrScore.Value.ToString("#0.00") });
            model.customizeLists.Add(new CustomizeList { label = " " });
            model.customizeLists.Add(new CustomizeList { label = "谢谢光临，欢迎再次惠顾!" });
            model.PrinterName = tsPosInfos.Where(p => p.ParaScat == "YwPrint" && p.ParaName == "WindowsPrinterName").FirstOrDefault().ParaValue;
            var result = PosPrint.PrintSetting.diyPrint(model, prtRead(tsPosInfos, posNo));
            if (result != "ok")
            {
                MessageBox.Show(result);
            }
        }
        /// <summary>
        /// Builds the single device entry for posNo from the POS parameter list. Each entry looked
        /// up must exist, because ParaValue is read from the FirstOrDefault result. The integer
        /// entries must parse, though Convert.ToInt32 returns 0 for a null value.
        /// </summary>
        public List<tblkitPrtInfo> prtRead(List<TorveTor.IModuleServices.CookbookOrder.Models.TsPosInfo> tsPosInfos, string posNo)
        {
            var type = tsPosInfos.Where(p => p.PosNo == posNo && p.ParaScat == "YwPrint" && p.ParaName == "PrinterType").FirstOrDefault().ParaValue;
            var port = tsPosInfos.Where(p => p.PosNo == posNo && p.ParaScat == "YwPrint" && p.ParaName == "PrinterPort").FirstOrDefault().ParaValue;
            var sortType = tsPosInfos.Where(p => p.PosNo == posNo && p.ParaScat == "YwPrint" && p.ParaName == "PrintBillSortType").FirstOrDefault().ParaValue;
            // kitInter is DRV when PrinterType is the Windows-driver value. Otherwise the port is
            // checked in order, LPT before COM, and anything else gives NET, NETPORT included; for
            // example, port COM1 gives COM. OrdField maps sort types B, S and P to bcatno, scatno
            // and pluno, and anything else to N. PaperSize is the only value read from the dmDev
            // category.
            tblkitPrtInfo tblkitPrtInfo = new tblkitPrtInfo
            {
                KitName = posNo,
                kitInter = type == "Windows驱动打印机" ? "DRV" : (port.Contains("LPT") ? "LPT" : (port.Contains("COM") ? "COM" : (port.Contains("NETPORT") ? "NET" : "NET"))),
                billCount = Convert.ToInt32(tsPosInfos.Where(p => p.PosNo == posNo && p.ParaScat == "YwPrint" && p.ParaName == "BillPrintCount").FirstOrDefault().ParaValue),
                drvName = tsPosInfos.Where(p => p.PosNo == posNo && p.ParaScat == "YwPrint" && p.ParaName == "WindowsPrinterName").FirstOrDefault().ParaValue,
                prtType = type,
                prtPort = port,
                portRate = tsPosInfos.Where(p => p.PosNo == posNo && p.ParaScat == "YwPrint" && p.ParaName == "ComPrtRate").FirstOrDefault().ParaValue,
                prtIpAddr = tsPosInfos.Where(p => p.PosNo == posNo && p.ParaScat == "YwPrint" && p.ParaName == "NetPrinterIP").FirstOrDefault().ParaValue,
                autoCut = tsPosInfos.Where(p => p.PosNo == posNo && p.ParaScat == "YwPrint" && p.ParaName == "PrinterAutoCut").FirstOrDefault().ParaValue,
                beepFlag = string.Empty,
                KitStatus = string.Empty,
                CnStatus = string.Empty,
                PaperStyle = tsPosInfos.Where(p => p.PosNo == posNo && p.ParaScat == "YwPrint" && p.ParaName == "PrinterPaperSize").FirstOrDefault().ParaValue,
                PaperSize = Convert.ToInt32(tsPosInfos.Where(p => p.PosNo == posNo && p.ParaScat == "dmDev" && p.ParaName == "PrinterPaperCustSize").FirstOrDefault().ParaValue),
                PluLineCnt = 0,
                KitBillName = tsPosInfos.Where(p => p.PosNo == posNo && p.ParaScat == "YwPrint" && p.ParaName == "PosBillName").FirstOrDefault().ParaValue,
                KitKcBillName = string.Empty,
                BkKitName = string.Empty,
                OrdField = sortType == "B" ? "bcatno" : (sortType == "S" ? "scatno" : (sortType == "P" ? "pluno" : "N")),
                PaperHeightStyle = tsPosInfos.Where(p => p.PosNo == posNo && p.ParaScat == "YwPrint" && p.ParaName == "PrinterPaperHeight").FirstOrDefault().ParaValue,
                PaperHeight = Convert.ToInt32(tsPosInfos.Where(p => p.PosNo == posNo && p.ParaScat == "YwPrint" && p.ParaName == "PrinterPaperCustHeight").FirstOrDefault().ParaValue)
            };
            // Callers receive a one-element list whose KitName is the POS number.
            return new List<tblkitPrtInfo> { tblkitPrtInfo };
        }
        /// <summary>
        /// Converts payment records to print lines by a JSON round trip, so fields are copied by
        /// property name; Json.NET matches names case-insensitively. Each row then gets its payment
        /// name, and rows with PayWay D or E also get member details.
        /// </summary>
        public List<PosBillPayInfo> payListRead(List<PosTranPay> tanPayList)
        {
            // index never changes, so the first branch below applies to rows with itemseq 1 and
            // the second to all other rows.
            int index = 1;
            var tanPays = JsonConvert.DeserializeObject<List<PosBillPayInfo>>(JsonConvert.SerializeObject(tanPayList));
            foreach (var p in tanPays)
            {
                // Each payWay must resolve to a payment, because PayName is read without a null
                // check.
                p.payName = ServiceBase.StaticGetService<IPaymentService>().GetPaymentsByPayNos(new string[] { p.payWay }).FirstOrDefault().PayName;
                if (p.payWay == "D" || p.payWay == "E")
                {
                    // For the row with itemseq 1, the member is looked up by vipNo, falling back
                    // to mbNo; other rows use cardNo. A lookup that returns null clears the member
                    // fields. Rows with no key keep whatever the round trip copied.
                    if (p.itemseq == index)
                    {
                        if (!string.IsNullOrEmpty(p.vipNo) || !string.IsNullOrEmpty(p.mbNo))
                        {
                            MbTypeInfo vip = ServiceBase.StaticGetService<IMbTypeService>().GetMbTypeInfoByVipNo(string.IsNullOrEmpty(p.vipNo) ? p.mbNo : p.vipNo);
                            p.mbNo = vip?.MbNo;
                            p.mbName = vip?.MbName;
                            p.cardCurrAmt = vip?.CardCurrAmt;
                            p.cardCurrScore = vip?.CardCurrScore;
                            p.cardCostAmt = vip?.CardCostAmt;
                            p.mbMobile = vip?.MbMobile;
                        }
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(p.cardNo))
                        {
                            MbTypeInfo vip = ServiceBase.StaticGetService<IMbTypeService>().GetMbTypeInfoByVipNo(p.cardNo);
                            p.mbNo = vip?.MbNo;
                            p.mbName = vip?.MbName;
                            p.cardCurrAmt = vip?.CardCurrAmt;
                            p.cardCurrScore = vip?.CardCurrScore;
                            p.cardCostAmt = vip?.CardCostAmt;
                            p.mbMobile = vip?.MbMobile;
                        }
                    }
                }
            }
            return tanPays;
        }
        /// <summary>
        /// Fits a string into itemLen display cells for the fixed-width report columns. Characters
        /// above code 127 count as two cells and all others as one. A value that fits is padded
        /// with spaces, so (AB, 6) gives AB plus four spaces. A value that is too wide keeps its
        /// first ceil(itemLen / 2) characters, so (ABCDEFGHIJ, 6) gives ABC. value must be
        /// non-null.
        /// </summary>
        public string space(string value, int itemLen)
        {
            int charNum = 0;

            foreach (char c in value)
            {
                if ((int)c > 127)
                {
                    charNum = charNum + 2;
                }
                else
                {
                    charNum++;
                }
            }
            // Truncation example: a seven-character CJK name is 14 cells wide and fits a 14-cell
            // column exactly. An eight-character one is 16 cells wide and is cut to 7 characters.
            if (itemLen < charNum)
            {
                return value.Substring(0, (int)Math.Ceiling(Convert.ToDecimal(itemLen) / 2));
            }
            // itemLen - charNum cannot be negative here, because wider values have already
            // returned above; equal widths add no padding.
            return value = value + "".PadRight(itemLen - charNum);
        }

        /// <summary>
        /// Equality used by Distinct in KitPrintCore: two printer lists are equal when their first
        /// elements share a PosName. Both lists must be non-empty, which Sorts guarantees.
        /// </summary>
        public class Compare : IEqualityComparer<List<kitFood>>
        {
            public bool Equals(List<kitFood> x, List<kitFood> y)
            {
                return x[0].PosName == y[0].PosName;
            }

            /// <summary>
            /// The hash comes from the same first PosName, so it agrees with Equals. PosName is
            /// never null here, because Sorts drops null printer names.
            /// </summary>
            public int GetHashCode(List<kitFood> obj)
            {
                return obj[0].PosName.GetHashCode();
            }


        }
    }
}
