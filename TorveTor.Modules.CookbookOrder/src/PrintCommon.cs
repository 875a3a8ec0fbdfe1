/*
 * Turns order lines into kitchen tickets and cashier receipts and hands them to the PosPrint
 * routines. The two kitchen methods filter rows by status and pair each row with its food record.
 * They group the dishes per printer with Sorts and merge repeated printers with Compare. Then, for
 * every printer, they build a KitBillModel, save KitMaster and KitDetail rows through
 * IKitDetailService, and pass the JSON to PrintSetting.KitPrint. The receipt method rebuilds the
 * sale lines and fills a PosBillModel mostly from the first payment row, with payListRead
 * supplying payment text and prtRead supplying printer settings. The top-up method prints a fixed
 * run of labelled lines through the same printer settings.
 */
using Newtonsoft.Json;
using TorveTor.Core.Common;
using TorveTor.IModuleServices.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder.Models;
using TorveTor.IModuleServices.DataSync.Models;
using PosDeskInfo = TorveTor.IModuleServices.CookbookOrder.Models.PosDeskInfo;
using PosTranFlowHD = TorveTor.IModuleServices.CookbookOrder.Models.PosTranFlowHD;
using PosTranPay = TorveTor.IModuleServices.CookbookOrder.Models.PosTranPay;
using PosTranflow = TorveTor.IModuleServices.CookbookOrder.Models.PosTranflow;
using ScInfo = TorveTor.IModuleServices.CookbookOrder.Models.ScInfo;
using TranLog = TorveTor.IModuleServices.CookbookOrder.Models.TranLog;
using TsPosInfo = TorveTor.IModuleServices.CookbookOrder.Models.TsPosInfo;
using User = TorveTor.IModuleServices.CookbookOrder.Models.User;
using PosPrint;
using PosPrint.model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using CyvaVel.Core.Logger;
using System.Text.RegularExpressions;

namespace TorveTor.Modules.CookbookOrder
{
    /// <summary>
    /// The class keeps no fields. All data comes from parameters and ServiceBase lookups made
    /// during each call, so the public methods do not depend on one another. The kitchen methods
    /// share only the static Sorts helper and the Compare comparer.
    /// </summary>
    public class PrintCommon : IPrintCommon
    {
        /// <summary>
        /// 厨房打印核心处理模块
        /// </summary>
        /// <param name="foodInfoList"></param>
        /// <param name="key"></param>
        public void KitPrintCore(List<PosTranFlowHD> foodInfoList, string key, string flowNo, User LoginUser, bool isWM, string title, bool isRtn = false, string rtnReasons = "")
        {
            // The empty list is replaced by one of the two filters below. The unfiltered
            // foodInfoList is still used later for the add-caption check.
            List<PosTranFlowHD> kitFoodInfoList = new List<PosTranFlowHD>();

            // A return ticket takes rows with status 1 or 2. A normal ticket takes only status-0
            // rows.
            if (isRtn)
            {
                kitFoodInfoList = foodInfoList.Where(p => p.Status == 1 || p.Status == 2 ).ToList();
            }
            else
            {
                kitFoodInfoList = foodInfoList.Where(p => p.Status == 0).ToList();
            }
            // An empty or null key takes the default desk service, and any other key takes the
            // service registered under that key. The desk may be missing. Every later use reads it
            // through ?. or a null check, which gives null desk names and a guest count of 0.
            PosDeskInfo deskInfo = (string.IsNullOrEmpty(key) ? ServiceBase.StaticGetService<IPosDeskFenviZa>() : ServiceBase.StaticGetServiceByKey<IPosDeskFenviZa>(key)).GetPosDeskInfoByFlowNo(flowNo);
            // The logs are fetched once for this flow number and shared by every printer group.
            // Only the first entry's TranReason is used, both for the bill's return reason and for
            // the master's cancel reason.
            List<TranLog> tranLogs = ServiceBase.StaticGetService<ITranLogService>().GetUpTranLogByFlowNos(new string[] { flowNo });
            List<kitFood> kitFoodLists = new List<kitFood>();
            // Each filtered row is paired with its food record. Sorts reads the printer names
            // directly from foodInfo, so if the lookup gives null for any dish, the call throws
            // before any ticket is printed.
            foreach (var f in kitFoodInfoList)
            {
                var foodInfo = ServiceBase.StaticGetService<IFoodFenviZa>().GetFoodInfoByNo(f.PluNo);
                kitFoodLists.Add(new kitFood()
                {
                    tranFlow = f,
                    foodInfo = foodInfo
                });
            }

            // Levels 0, 1 and 2 are gathered in that order, so in the merge below a printer's
            // level-0 dishes come before its level-1 and level-2 dishes. Each level adds one inner
            // list per printer name, and a dish appears once for every level at which it names a
            // printer.
            List<List<kitFood>> list = new List<List<kitFood>>();
            var sort1 = Sorts(kitFoodLists, 0);
            list.AddRange(sort1);
            var sort2 = Sorts(kitFoodLists, 1);
            list.AddRange(sort2);
            var sort3 = Sorts(kitFoodLists, 2);
            list.AddRange(sort3);
            List<List<kitFood>> LastList = new List<List<kitFood>>();
            foreach (var item in list)
            {
                List<kitFood> list1 = new List<kitFood>();
                // This merges every level-0/1/2 group that targets the same printer into one
                // ticket group. For example, if dish A goes to printer P at level 0 and dish B
                // goes to P at level 1, the merged list is [A, B]. The same merged list is built
                // again for each matching group, and the Distinct call below keeps only the first
                // copy.
                foreach (var i in list.Where(a => a[0].PosName == item[0].PosName).ToList())
                {
                    list1.AddRange(i);
                }
                // LastList now holds one merged list per original group. A printer that appears at
                // k levels contributes k identical merged lists until Distinct runs. For example,
                // printer P at levels 0 and 2 gives two copies of [level-0 dishes, level-2
                // dishes].
                LastList.Add(list1);
            }
            // Remove the repeated merged groups so each printer receives one ticket. The level-3
            // groups are appended after this step on purpose, so they are never merged with the
            // others and keep isKC = true.
            LastList = LastList.Distinct(new Compare()).ToList();
            // Level 3 is the only level Sorts marks isKC, which switches the caption to kcBillName
            // and the printType to "Total-".
            var sort4 = Sorts(kitFoodLists, 3);
            LastList.AddRange(sort4);
            // The "add" caption is chosen when any row in the full input list, not only the
            // filtered one, has status 1. Both the new and add paths print as "Food+".
            bool isAdd = foodInfoList.Exists(p => p.Status == 1);
            string caption = "";
            string printType = "";
            if (isAdd)
            {
                caption = ServiceBase.StaticGetService<IScFenviZa>().GetPvalueByName("KitCaptionAdd");
                printType = "Food+";
            }
            else
            {
                caption = ServiceBase.StaticGetService<IScFenviZa>().GetPvalueByName("KitCaptionNew");
                printType = "Food+";
            }
            // The return caption overrides the new/add choice, and a non-empty title overrides
            // both.
            if (isRtn)
            {
                caption = ServiceBase.StaticGetService<IScFenviZa>().GetPvalueByName("KitCaptionReturn");
                printType = "Food-";
            }
            if (!string.IsNullOrEmpty(title))
            {
                caption = title;
            }
            // The KC caption is read once. It is used for level-3 groups, both on the printed bill
            // and on the saved master.
            string kcBillName = ServiceBase.StaticGetService<IScFenviZa>().GetPvalueByName("KitCaptionKc");
            // All settings are loaded once per call. The same list is searched for
            // KitPrintOneByOne and KitPrtRtnFood, and it is also passed whole, as JSON, to the
            // print routine.
            List<ScInfo> scinfos = ServiceBase.StaticGetService<IScFenviZa>().GetScInfoAll();
            // The warehouse record supplies the store name and phone on every bill line and the
            // WarehouseID on every saved master and detail, so it must be found.
            var ware = ServiceBase.StaticGetService<IWareHouseService>().GetWareHouseById();
            //打印逻辑
            foreach (var item in LastList)
            {
                // Masters and details are collected per printer group and saved together at the
                // end of this loop pass. A new master template is built for each group, so nothing
                // carries over between groups.
                List<KitMaster> kitMasterList = new List<KitMaster>();
                // The print configuration is reloaded for every group and filtered by the group's
                // printer name. The options and templates come from the first match only, but the
                // whole filtered list is passed to the print routine.
                var kitPrtinfo = ServiceBase.StaticGetServiceByKey<IKitDetailService>(key).GetKitPrintAll().Where(p => p.KitName == item[0].PosName).ToList();
                // For a KC group the printer's bill template is swapped for its KC template before
                // printing.
                if (item[0].isKC && kitPrtinfo.Count > 0)
                {
                    kitPrtinfo[0].KitBillName = kitPrtinfo[0].KitKcBillName;//如果是KC 就是替换单据类型
                }
                // A group whose printer is not configured is logged and skipped, and no records
                // are saved for it.
                if (kitPrtinfo.Count == 0)
                {
                    Log.Write("打印机:" + item[0].PosName + "不存在", MessageType.Warn);
                    continue;
                }
                // billCenters feeds the printed ticket and kitDetailList feeds the saved records.
                // Both are built from the same dishes, but in separate passes.
                List<KitBillCenter> billCenters = new List<KitBillCenter>();
                List<KitDetail> kitDetailList = new List<KitDetail>();
                // Amt is the group subtotal printed as KitSubAmt. It covers every dish line in the
                // group, including lines merged in from other levels.
                decimal Amt = 0;
                foreach (var food in item)
                {
                    // The ?? operator binds looser than *, so this reads (UnitPrice * SaleQty) ??
                    // 1. When the product is null, the line adds 1 to the total rather than a
                    // quantity of 1. For example, a price of 12 and a quantity of 3 adds 36.
                    Amt += food.tranFlow.UnitPrice * food.tranFlow.SaleQty ?? 1;
                    // One bill line is built for each dish entry in the group, in group order,
                    // with its text fields copied from the order row.
                    KitBillCenter center = new KitBillCenter();

                    center.KitSuitPluName = "";
                    center.KitStoreName = ware.WareHouseName;
                    center.KitStoreTel = ware.WareHouseTel;
                    // ItemSeq and SaleQty are nullable. A missing value prints as an empty string,
                    // because Nullable.ToString returns "" when there is no value.
                    center.KitItemSeq = food.tranFlow.ItemSeq.ToString();
                    center.KitFoodName = food.tranFlow.PluName;
                    center.KitQtyMark = "";

                    center.KitFoodQty = food.tranFlow.SaleQty.ToString();

                    center.KitFoodUnit = food.tranFlow.UnitName;//单位名称
                    // When Remark, Feeds and Temps are all null the result is null and the taste
                    // parsing below skips this line. If Remark is empty but Feeds is set, the
                    // string starts with a comma, and that produces an empty first part.
                    center.KitFoodTasteStr = food.tranFlow.Remark == null && food.tranFlow.Feeds == null && food.tranFlow.Temps == null ? null :
                        (string.IsNullOrEmpty(food.tranFlow.Remark) ? "" : food.tranFlow.Remark) +
                        (string.IsNullOrEmpty(food.tranFlow.Feeds) ? "" : "," + food.tranFlow.Feeds) + (string.IsNullOrEmpty(food.tranFlow.Temps) ? "" : "," + food.tranFlow.Temps);
                    center.KitFoodRtnReason = "";
                    center.KitFoodSubName = food.tranFlow.Plusubname;
                    center.KitFoodNo = food.tranFlow.PluNo;
                    center.KitFoodItemSize = food.tranFlow.Itemsize;
                    center.KitFoodPrice = food.tranFlow.UnitPrice.ToString();
                    center.BcatNo = food.tranFlow.BcatNo;
                    center.ScatNo = food.tranFlow.ScatNo;
                    center.KitFoodCanSellDay = food.tranFlow.CanSellDay.ToString();
                    // The make date is today's date at print time, in year-month-day form with
                    // hyphens. It is not taken from the order row.
                    center.KitFoodMKDate = DateTime.Now.ToString("yyyy-MM-dd");//磅秤日期
                    //通过配置项获取是否开启大中类名称
                    if (kitPrtinfo[0].KitOption == 4)
                    {
                        // Options 4 and 5 also fill the big or small category name on each printed
                        // line, matching the category grouping used for the saved records below.
                        // The category lookup must return a record, because its name is read
                        // without a null check.
                        center.BcatName = ServiceBase.StaticGetService<IFoodBCatService>().GetFoodBCatByNo(food.tranFlow.BcatNo).BCatName;
                    }
                    else if (kitPrtinfo[0].KitOption == 5)
                    {
                        center.ScatName = ServiceBase.StaticGetService<IFoodSCatService>().GetFoodSCatByNo(food.tranFlow.ScatNo).SCatName;
                    }
                    billCenters.Add(center);
                }
                KitBillModel model = new KitBillModel();
                model.KitJumpMsg = "";
                // Level-3 groups print the KC caption. All other groups print the caption chosen
                // before the loop.
                model.KitBillTypeName = item[0].isKC ? kcBillName : caption;
                model.KitDeskName = deskInfo?.DeskName;
                model.KitHoldFlowNo = flowNo;
                model.KitOperMan = LoginUser.Name;
                model.KitSalesMan = LoginUser.Name;
                // The time uses the current culture's short time pattern, for example 14:05 in
                // many cultures. The same text is parsed back later for the master's OperDate.
                model.KitTimeStr = DateTime.Now.ToString("t");
                // The guest count comes from the desk record and prints as 0 when no desk was
                // found.
                model.KitCustNumber = deskInfo != null ? deskInfo.CustNumber.ToString() : "0";
                if (tranLogs.Count != 0)
                {
                    model.KitBillRtnReason = tranLogs[0].TranReason;
                }
                
                model.KitBillCatName = "";
                model.KitCenterList = billCenters;
                // The subtotal uses the decimal's default ToString, so its scale follows the
                // operands. For example, 12.50 times 2 gives 25.00.
                model.KitSubAmt = Amt.ToString();
                model.KitPrinterName = item[0].PosName;

                KitPosBillModel model_Bill = new KitPosBillModel();
                // The bill templates are fetched again for every group and sent to the print
                // routine together with the bill.
                var BillList = ServiceBase.StaticGetServiceByKey<IKitDetailService>(key).GetPosBillAll();
                model_Bill.BillList = BillList;
        

                // The taste cleanup rewrites only the printed bill lines. The saved details below
                // copy tasteStr and Remark straight from the order row's Remark, so they keep the
                // raw text and never include Feeds or Temps.
                foreach (var x in model.KitCenterList)
                {
                    if (!string.IsNullOrEmpty(x.KitFoodTasteStr))
                    {
                        // For example, Remark "口味：少辣-2" with Feeds "加蛋" splits into "口味：少辣-2" and
                        // "加蛋", and the loop turns them into "少辣,加蛋".
                        string[] tasteAll = x.KitFoodTasteStr.Split(',');
                        List<string> strList = new List<string>();
                        // Each comma-separated taste part is reduced to its display text.
                        // "口味：少辣-2" gives "少辣" from the text between "：" and "-". "口味：少辣" gives
                        // "少辣" from the text after "：". "少辣-2" gives "少辣" from the text before
                        // "-". Only the full-width colon is recognised.
                        foreach (string s in tasteAll)
                        {
                            //只有备注数据没有赋单数据
                            if (s.IndexOf("-") == -1)
                            {
                                //只有备注数据时的去除：
                                string[] tasteParts = s.Split('：');
                                // Splitting on the full-width colon and keeping only the second
                                // piece drops any text after a second colon. For example, "a：b：c"
                                // becomes "b".
                                strList.Add(tasteParts.Length > 1 ? tasteParts[1] : tasteParts[0]);
                                continue;
                            }
                            //没有赋单数据只有备注数据
                            if (s.IndexOf("：") == -1)
                            {
                                Regex regex2 = new Regex(".*(?=\\-)");//去除-
                                // The pattern is greedy, so when there are several hyphens it
                                // keeps everything up to the last one. For example, "a-b-c" gives
                                // "a-b".
                                strList.Add(regex2.Match(s).Value);
                                continue;
                            }
                            // When a part holds both "：" and "-" but nothing non-blank lies
                            // between them, the match is empty. An empty string is then added,
                            // which leaves an empty slot in the joined list.
                            Regex regex = new Regex("(?<=\\：)\\S+(?=\\-)");//捞取-和：中间数据,如果没有捞出来赋单数据为空
                            // \S+ is also greedy, so "口味：a-b-c" gives "a-b", which runs up to the
                            // last hyphen after the colon.
                            strList.Add(regex.Match(s).Value);
                        }
                        x.KitFoodTasteStr = string.Join(",", strList);
                    }

                }
                model_Bill.Model = model;
                // kitMaster is the template for this group's saved masters. Every master copied
                // from it shares the fields set here. Only flowno changes per row, and for options
                // 4 and 5 CatName changes as well.
                KitMaster kitMaster = new KitMaster();
                kitMaster.WarehouseID = ware.WareHouseID;
                kitMaster.flowno = "";
                kitMaster.printName = item[0].PosName;
                // The order's flow number is taken from the group's first dish and written to both
                // tranFlowNo and TakeOutFlowNo.
                kitMaster.tranFlowNo = item[0].tranFlow.FlowNo;
                kitMaster.Caption = item[0].isKC ? kcBillName : caption;
                kitMaster.printType = item[0].isKC ? "Total-" : printType;
                kitMaster.deskno = deskInfo?.DeskNo;
                kitMaster.deskName = deskInfo?.DeskName;
                kitMaster.salesMan = LoginUser.Name;
                kitMaster.DCMan = LoginUser.Name;
                // operID holds the login user's Id as text. The salesman, DC and operator name
                // fields all use the user's Name.
                kitMaster.operID = LoginUser.Id.ToString();
                kitMaster.operName = LoginUser.Name;
                // With no desk, the saved guest count is 0 and the desk number, desk name and desk
                // remark are null.
                kitMaster.custNumber = deskInfo?.CustNumber ?? 0;
                kitMaster.PaiHao = "";
                kitMaster.printFlag = "";
                kitMaster.tableManage = "";
                // KitTimeStr holds only the short time, so parsing it yields today's date at that
                // minute, with the seconds dropped.
                kitMaster.OperDate = Convert.ToDateTime(model.KitTimeStr);
                kitMaster.printTime = "";
                // The readable grouping caption comes from the setting named "KitOption" followed
                // by the printer's option number.
                kitMaster.CaptionCn = ServiceBase.StaticGetService<IScFenviZa>().GetPvalueByName("KitOption" + kitPrtinfo[0].KitOption);
                kitMaster.TakeOutFlowNo = item[0].tranFlow.FlowNo;
                // A takeaway order (isWM) is recorded as "N" and a dine-in order as "Y".
                kitMaster.InRoomFlag = isWM ? "N" : "Y";
                kitMaster.DetailErrIndex = "";
                // The cancel reason repeats the first log's TranReason, or is empty when the flow
                // has no logs.
                kitMaster.CancelReason = tranLogs.Count > 0 ? tranLogs[0]?.TranReason : "";
                kitMaster.JumpMsg = "";
                kitMaster.deskRemark = deskInfo?.Remark;
                kitMaster.kitType = "";

                #region 门店操作如何分组
                // Option 2 fetches a new master number for each dish. When KitPrintOneByOne is
                // "Y", a detail is added once per unit with Qty 1 and a mark such as "2/3". The
                // denominator is the total quantity of identical lines (same type, name and
                // quantity) in this group.
                if (kitPrtinfo[0].KitOption == 2)
                {
                    foreach (var f in item)
                    {
                        kitMaster.flowno = ServiceBase.StaticGetService<IBasicFenviZa>().GetKitMasterFlowNo();
                        // Each master is added as a JSON copy because the loop keeps writing a new
                        // flowno into the same kitMaster object. Without the copy, every list
                        // entry would end up with the last number.
                        kitMasterList.Add(JsonConvert.DeserializeObject<KitMaster>(JsonConvert.SerializeObject(kitMaster)));//值混淆
                        KitDetail detail = new KitDetail();
                        detail.WarehouseID = ware.WareHouseID;
                        detail.flowno = kitMaster.flowno;
                        // A missing ItemSeq, SaleQty or CanSellDay is saved as 0 in the detail.
                        detail.itemseq = f.tranFlow.ItemSeq ?? 0;
                        detail.siteno = "0";
                        detail.foodType = f.tranFlow.FoodType;
                        detail.pluName = f.tranFlow.PluName;
                        detail.Qty = f.tranFlow.SaleQty ?? 0;
                        detail.unitPrice = f.tranFlow.UnitPrice;
                        detail.tasteStr = f.tranFlow.Remark;
                        detail.CanSellDay = f.tranFlow.CanSellDay??0;
                        detail.unitName = f.tranFlow.UnitName;
                        detail.bcatno = f.tranFlow.BcatNo;
                        detail.scatno = f.tranFlow.ScatNo;
                        detail.itemsize = f.tranFlow.Itemsize;
                        detail.Remark = f.tranFlow.Remark;
                        detail.pluno = f.tranFlow.PluNo;
                        detail.plusubName = f.tranFlow.Plusubname;
                        detail.suitPluName = "";
                        // The caller's rtnReasons is stored on every detail of the call, whether
                        // or not this is a return ticket.
                        detail.RtnReason = rtnReasons;
                        detail.MainPrtName = "";
                        detail.HcFlag = "";
                        detail.HcQty = "";

                        detail.QtyMark = "";
                        // The KitPrintOneByOne setting must exist, because FirstOrDefault
                        // returning null would throw here.
                        if (scinfos.Where(p => p.PName == "KitPrintOneByOne").FirstOrDefault().PValue == "Y")
                        {
                            // With two lines of the same dish, each with quantity 2, qty is 4.
                            // Each line then runs its own loop, so both lines save units marked
                            // 1/4 and 2/4.
                            var qty = item.Where(p => p.tranFlow.FoodType == f.tranFlow.FoodType && p.tranFlow.PluName == f.tranFlow.PluName && p.tranFlow.SaleQty == f.tranFlow.SaleQty).Sum(p => p.tranFlow.SaleQty);
                            int sum = 1;
                            // The int counter is compared with the nullable quantity. A quantity
                            // of 2.5 therefore saves three units, and a null quantity saves none.
                            for (int i = 0; i < f.tranFlow.SaleQty; i++)
                            {
                                // Each unit is a separate JSON copy of the prepared detail, so
                                // setting its QtyMark and Qty leaves the other units unchanged.
                                // Every unit carries Qty 1.0 whatever the line's quantity.
                                KitDetail unit = JsonConvert.DeserializeObject<KitDetail>(JsonConvert.SerializeObject(detail));
                                // The cast truncates, so a total of 4.5 shows as 4 in the mark.
                                unit.QtyMark = sum.ToString() + "/" + (int)qty.Value;
                                unit.Qty = 1.0m;
                                kitDetailList.Add(unit);
                                sum++;
                            }
                        }
                    }
                }
                else if (kitPrtinfo[0].KitOption == 3)
                {
                    // Option 3 first saves one combined master under a single new number, holding
                    // every dish in the group.
                    kitMaster.flowno = ServiceBase.StaticGetService<IBasicFenviZa>().GetKitMasterFlowNo();
                    kitMasterList.Add(JsonConvert.DeserializeObject<KitMaster>(JsonConvert.SerializeObject(kitMaster)));//值混淆
                    // These details all carry the combined master's number and never get per-unit
                    // marks.
                    foreach (var f in item)
                    {
                        KitDetail detail = new KitDetail();
                        detail.WarehouseID = ware.WareHouseID;
                        detail.flowno = kitMaster.flowno;
                        detail.itemseq = f.tranFlow.ItemSeq ?? 0;
                        detail.siteno = "0";
                        detail.foodType = f.tranFlow.FoodType;
                        detail.pluName = f.tranFlow.PluName;
                        detail.Qty = f.tranFlow.SaleQty ?? 0;
                        detail.unitPrice = f.tranFlow.UnitPrice;
                        detail.tasteStr = f.tranFlow.Remark;
                        detail.CanSellDay = f.tranFlow.CanSellDay??0;
                        detail.unitName = f.tranFlow.UnitName;
                        detail.bcatno = f.tranFlow.BcatNo;
                        detail.scatno = f.tranFlow.ScatNo;
                        detail.itemsize = f.tranFlow.Itemsize;
                        detail.Remark = f.tranFlow.Remark;
                        detail.pluno = f.tranFlow.PluNo;
                        detail.plusubName = f.tranFlow.Plusubname;
                        detail.suitPluName = "";
                        detail.RtnReason = rtnReasons;
                        detail.MainPrtName = "";//设置背景时可能需要，现阶段没用
                        detail.HcFlag = "";
                        detail.HcQty = "";
                        detail.QtyMark = "";
                        kitDetailList.Add(detail);
                    }
                    // The dishes are then repeated as in option 2. Each dish gets a new number and
                    // master, plus per-unit details when KitPrintOneByOne is "Y".
                    foreach (var f in item)
                    {
                        kitMaster.flowno = ServiceBase.StaticGetService<IBasicFenviZa>().GetKitMasterFlowNo();
                        kitMasterList.Add(JsonConvert.DeserializeObject<KitMaster>(JsonConvert.SerializeObject(kitMaster)));//值混淆
                        KitDetail detail = new KitDetail();
                        detail.WarehouseID = ware.WareHouseID;
                        detail.flowno = kitMaster.flowno;
                        detail.itemseq = f.tranFlow.ItemSeq ?? 0;
                        detail.siteno = "0";
                        detail.foodType = f.tranFlow.FoodType;
                        detail.pluName = f.tranFlow.PluName;
                        detail.Qty = f.tranFlow.SaleQty ?? 0;
                        detail.unitPrice = f.tranFlow.UnitPrice;
                        detail.tasteStr = f.tranFlow.Remark;
                        detail.CanSellDay = f.tranFlow.CanSellDay??0;
                        detail.unitName = f.tranFlow.UnitName;
                        detail.bcatno = f.tranFlow.BcatNo;
                        detail.scatno = f.tranFlow.ScatNo;
                        detail.itemsize = f.tranFlow.Itemsize;
                        detail.Remark = f.tranFlow.Remark;
                        detail.pluno = f.tranFlow.PluNo;
                        detail.plusubName = f.tranFlow.Plusubname;
                        detail.suitPluName = "";
                        detail.RtnReason = rtnReasons;
                        detail.MainPrtName = "";//设置背景时可能需要，现阶段没用
                        detail.HcFlag = "";
                        detail.HcQty = "";
                        detail.QtyMark = "";
                        if (scinfos.Where(p => p.PName == "KitPrintOneByOne").FirstOrDefault().PValue == "Y")
                        {
                            var qty = item.Where(p => p.tranFlow.FoodType == f.tranFlow.FoodType && p.tranFlow.PluName == f.tranFlow.PluName && p.tranFlow.SaleQty == f.tranFlow.SaleQty).Sum(p => p.tranFlow.SaleQty);
                            int sum = 1;
                            for (int i = 0; i < f.tranFlow.SaleQty; i++)
                            {
                                KitDetail unit = JsonConvert.DeserializeObject<KitDetail>(JsonConvert.SerializeObject(detail));
                                unit.QtyMark = sum.ToString() + "/" + (int)qty.Value;
                                unit.Qty = 1.0m;
                                kitDetailList.Add(unit);
                                sum++;
                            }
                        }
                    }
                }

                else if (kitPrtinfo[0].KitOption == 4)
                {
                    // GroupBy keeps the order in which each big category first appears among the
                    // group's dishes, so the masters are numbered in that order.
                    var sortBcat = item.GroupBy(g => new { g.tranFlow.BcatNo }).Select(g => g.ToList()).ToList();
                    foreach (var f in sortBcat)
                    {
                        // The template is copied before it is changed, so the master added on the
                        // previous pass keeps its own values. The copy is added to the list at the
                        // end of this pass.
                        kitMaster = JsonConvert.DeserializeObject<KitMaster>(JsonConvert.SerializeObject(kitMaster));//值混淆
                        kitMaster.flowno = ServiceBase.StaticGetService<IBasicFenviZa>().GetKitMasterFlowNo();
                        // The category name is wrapped in 【 】 brackets. The category lookup must
                        // return a record, because its name is read without a null check.
                        kitMaster.CatName = "【" + ServiceBase.StaticGetService<IFoodBCatService>().GetFoodBCatByNo(f[0].tranFlow.BcatNo).BCatName + "】";
                        foreach (var p in f)
                        {
                            KitDetail detail = new KitDetail();
                            detail.WarehouseID = ware.WareHouseID;
                            detail.flowno = kitMaster.flowno;
                            detail.itemseq = p.tranFlow.ItemSeq ?? 0;
                            detail.siteno = "0";
                            detail.foodType = p.tranFlow.FoodType;
                            detail.pluName = p.tranFlow.PluName;
                            detail.Qty = p.tranFlow.SaleQty ?? 0;
                            detail.unitPrice = p.tranFlow.UnitPrice;
                            detail.tasteStr = p.tranFlow.Remark;
                            detail.CanSellDay = p.tranFlow.CanSellDay??0;
                            detail.unitName = p.tranFlow.UnitName;
                            detail.bcatno = p.tranFlow.BcatNo;
                            detail.scatno = p.tranFlow.ScatNo;
                            detail.itemsize = p.tranFlow.Itemsize;
                            detail.Remark = p.tranFlow.Remark;
                            detail.pluno = p.tranFlow.PluNo;
                            detail.plusubName = p.tranFlow.Plusubname;
                            detail.suitPluName = "";
                            detail.RtnReason = rtnReasons;
                            detail.MainPrtName = "";//设置背景时可能需要，现阶段没用
                            detail.HcFlag = "";
                            detail.HcQty = "";
                            detail.QtyMark = "";
                            kitDetailList.Add(detail);
                        }
                        // Adding the object itself works here because the next pass first replaces
                        // kitMaster with a fresh copy.
                        kitMasterList.Add(kitMaster);
                    }
                }
                else if (kitPrtinfo[0].KitOption == 5)
                {
                    // Small categories are grouped in first-appearance order as well. Here, unlike
                    // option 4, the shared template is changed first and copied only when it is
                    // added.
                    var sortScat = item.GroupBy(g => new { g.tranFlow.ScatNo }).Select(g => g.ToList()).ToList();
                    foreach (var f in sortScat)
                    {
                        kitMaster.flowno = ServiceBase.StaticGetService<IBasicFenviZa>().GetKitMasterFlowNo();
                        kitMaster.CatName = "【" + ServiceBase.StaticGetService<IFoodSCatService>().GetFoodSCatByNo(f[0].tranFlow.ScatNo).SCatName + "】"; ;
                        foreach (var p in f)
                        {
                            KitDetail detail = new KitDetail();
                            detail.WarehouseID = ware.WareHouseID;
                            detail.flowno = kitMaster.flowno;
                            detail.itemseq = p.tranFlow.ItemSeq ?? 0;
                            detail.siteno = "0";
                            detail.foodType = p.tranFlow.FoodType;
                            detail.pluName = p.tranFlow.PluName;
                            detail.Qty = p.tranFlow.SaleQty ?? 0;
                            detail.unitPrice = p.tranFlow.UnitPrice;
                            detail.tasteStr = p.tranFlow.Remark;
                            detail.CanSellDay = p.tranFlow.CanSellDay??0;
                            detail.unitName = p.tranFlow.UnitName;
                            detail.bcatno = p.tranFlow.BcatNo;
                            detail.scatno = p.tranFlow.ScatNo;
                            detail.itemsize = p.tranFlow.Itemsize;
                            detail.Remark = p.tranFlow.Remark;
                            detail.pluno = p.tranFlow.PluNo;
                            detail.plusubName = p.tranFlow.Plusubname;
                            detail.suitPluName = "";
                            detail.RtnReason = rtnReasons;
                            detail.MainPrtName = "";//设置背景时可能需要，现阶段没用
                            detail.HcFlag = "";
                            detail.HcQty = "";
                            detail.QtyMark = "";
                            kitDetailList.Add(detail);
                        }
                        // The master is copied through a JSON round trip so that each category row
                        // keeps its own flowno and CatName. Without the copy, the next loop pass
                        // would overwrite the object already in the list.
                        kitMasterList.Add(JsonConvert.DeserializeObject<KitMaster>(JsonConvert.SerializeObject(kitMaster)));//值混淆
                    }
                }
                else
                {
                    // Option values other than 2 to 5 save the single master built above, with the
                    // empty flowno set earlier, and add no detail rows.
                    kitMasterList.Add(kitMaster);
                }
                #endregion

                // kitPrtinfo cannot be empty at this point, because groups without a configured
                // printer were skipped earlier in the loop pass.
                if (kitPrtinfo.Count != 0)
                {
                    // The records are saved before printing, so they exist even when printing
                    // fails or is turned off.
                    ServiceBase.StaticGetServiceByKey<IKitDetailService>(key).AddKitMaster(kitMasterList);
                    ServiceBase.StaticGetServiceByKey<IKitDetailService>(key).AddKitDetails(kitDetailList);
                    string str = string.Empty;
                    // Return tickets are printed only when KitPrtRtnFood is "Y". Otherwise str
                    // stays empty and the check below logs an empty error.
                    if (isRtn)
                    {
                        // The KitPrtRtnFood setting must exist, because its value is read without
                        // a null check.
                        if (scinfos.Where(p => p.PName == "KitPrtRtnFood").FirstOrDefault().PValue == "Y")
                        {
                            // The print routine receives the bill and templates as JSON, the
                            // matching printer rows as objects, and the whole settings list as
                            // JSON.
                            str = PrintSetting.KitPrint(JsonConvert.SerializeObject(model_Bill), kitPrtinfo, JsonConvert.SerializeObject(scinfos));
                        }
                    }
                    else
                    {
                        str = PrintSetting.KitPrint(JsonConvert.SerializeObject(model_Bill), kitPrtinfo, JsonConvert.SerializeObject(scinfos));
                    }
                    // The print routine signals success only by returning "ok". Any other text is
                    // written to the log as an error.
                    if (str != "ok")
                    {
                        Log.Write(str, MessageType.Error);
                    }
                }
            }
        }

        /// <summary>
        /// 厨房打印核心处理模块
        /// </summary>
        /// <param name="foodInfoList"></param>
        /// <param name="key"></param>
        public void KitPrintCore1(List<PosTranFlowHD> foodInfoList, string key, string flowNo, User LoginUser, bool isWM, bool isRtn = false, string rtnReasons = "",string printTypeName="",string content="", string paiHao = "", string deskName = "")
        {
            // Seat number 1 selects the "待" marker below.
            int siteNo = 1;
            // Follows the same path as KitPrintCore, with these differences: marks in front of
            // dish names, a content text that can replace the dish lines, printTypeName in place
            // of title, optional paiHao and desk-name values for the bill, the desk remark on the
            // bill, and print errors shown in a dialog.
            List<PosTranFlowHD> kitFoodInfoList = new List<PosTranFlowHD>();

            // A return ticket takes rows with status 1 or 2. A normal ticket takes only status-0
            // rows.
            if (isRtn)
            {
                kitFoodInfoList = foodInfoList.Where(p => p.Status == 1 || p.Status == 2 ).ToList();
            }
            else
            {
                kitFoodInfoList = foodInfoList.Where(p => p.Status == 0).ToList();
            }
            // The desk is always read from the keyed service, through GetDeskInfoByFlowNo. The key
            // is passed to the keyed lookup even when it is empty.
            PosDeskInfo deskInfo = ServiceBase.StaticGetServiceByKey<IPosDeskFenviZa>(key).GetDeskInfoByFlowNo(flowNo);
            List<TranLog> tranLogs = ServiceBase.StaticGetService<ITranLogService>().GetUpTranLogByFlowNos(new string[] { flowNo });
            List<kitFood> kitFoodLists = new List<kitFood>();
            foreach (var f in kitFoodInfoList)
            {
                var foodInfo = ServiceBase.StaticGetService<IFoodFenviZa>().GetFoodInfoByNo(f.PluNo);
                kitFoodLists.Add(new kitFood()
                {
                    tranFlow = f,
                    foodInfo = foodInfo
                });
            }

            // Groups are built exactly as in KitPrintCore. Levels 0 to 2 are merged per printer
            // and de-duplicated, and then level 3 is appended unmerged with isKC set.
            List<List<kitFood>> list = new List<List<kitFood>>();
            var sort1 = Sorts(kitFoodLists, 0);
            list.AddRange(sort1);
            var sort2 = Sorts(kitFoodLists, 1);
            list.AddRange(sort2);
            var sort3 = Sorts(kitFoodLists, 2);
            list.AddRange(sort3);
            List<List<kitFood>> LastList = new List<List<kitFood>>();
            foreach (var item in list)
            {
                List<kitFood> list1 = new List<kitFood>();
                foreach (var i in list.Where(a => a[0].PosName == item[0].PosName).ToList())
                {
                    list1.AddRange(i);
                }
                LastList.Add(list1);
            }
            LastList = LastList.Distinct(new Compare()).ToList();
            var sort4 = Sorts(kitFoodLists, 3);
            LastList.AddRange(sort4);
            // As in KitPrintCore, the add caption depends on status-1 rows in the unfiltered list,
            // and a return overrides it.
            bool isAdd = foodInfoList.Exists(p => p.Status == 1);
            string caption = "";
            string printType = "";
            if (isAdd)
            {
                caption = ServiceBase.StaticGetService<IScFenviZa>().GetPvalueByName("KitCaptionAdd");
                printType = "Food+";
            }
            else
            {
                caption = ServiceBase.StaticGetService<IScFenviZa>().GetPvalueByName("KitCaptionNew");
                printType = "Food+";
            }
            if (isRtn)
            {
                caption = ServiceBase.StaticGetService<IScFenviZa>().GetPvalueByName("KitCaptionReturn");
                printType = "Food-";
            }
            // A non-empty printTypeName replaces whichever caption was chosen above.
            caption = string.IsNullOrEmpty(printTypeName) ? caption : printTypeName;//特殊打印
          
            // The KC caption, the settings list and the warehouse are each loaded once and shared
            // by every printer group, as in KitPrintCore.
            string kcBillName = ServiceBase.StaticGetService<IScFenviZa>().GetPvalueByName("KitCaptionKc");
            List<ScInfo> scinfos = ServiceBase.StaticGetService<IScFenviZa>().GetScInfoAll();
            var ware = ServiceBase.StaticGetService<IWareHouseService>().GetWareHouseById();
            //打印逻辑
            foreach (var item in LastList)
            {
                List<KitMaster> kitMasterList = new List<KitMaster>();
                var kitPrtinfo = ServiceBase.StaticGetServiceByKey<IKitDetailService>(key).GetKitPrintAll().Where(p => p.KitName == item[0].PosName).ToList();
                if (item[0].isKC && kitPrtinfo.Count > 0)
                {
                    kitPrtinfo[0].KitBillName = kitPrtinfo[0].KitKcBillName;//如果是KC 就是替换单据类型
                }
                if (kitPrtinfo.Count == 0)
                {
                    Log.Write("打印机:" + item[0].PosName + "不存在", MessageType.Warn);
                    continue;
                }
                List<KitBillCenter> billCenters = new List<KitBillCenter>();
                List<KitDetail> kitDetailList = new List<KitDetail>();
                decimal Amt = 0;
                // When content is given, it replaces the whole dish list with one line and the
                // amount stays 0. The database records below are still built from the dishes.
                if (string.IsNullOrEmpty(content))
                {
                    foreach (var food in item)
                    {
                        // jgStr is the mark placed in front of the printed dish name. It stays
                        // empty for lines that match none of the checks.
                        string jgStr = "";
                        //比较是否是否待客

                        if (food.tranFlow.SiteNo != null && food.tranFlow.SiteNo == siteNo) { jgStr = "*（待）"; }//待
                        else
                        {
                            if (food.tranFlow.SellWay == "C") { jgStr = "*（赠）"; }//赠
                            else if (food.tranFlow.SellWay == "B") { jgStr = "*（退）"; }//退
                            else if (food.tranFlow.SellWay == "T") { jgStr = "*（特）"; }//特
                        }
                        // The subtotal is summed as in KitPrintCore, but only when content is
                        // empty.
                        Amt += food.tranFlow.UnitPrice * food.tranFlow.SaleQty ?? 1;
                        KitBillCenter center = new KitBillCenter();
                        center.KitSuitPluName = "";
                        center.KitStoreName = ware.WareHouseName;
                        center.KitStoreTel = ware.WareHouseTel;
                        center.KitItemSeq = food.tranFlow.ItemSeq.ToString();
                        // The mark changes only the printed name. The saved detail's pluName stays
                        // as it is on the order row.
                        center.KitFoodName = jgStr + food.tranFlow.PluName;
                        center.KitQtyMark = "";

                        center.KitFoodQty = food.tranFlow.SaleQty.ToString();

                        // Two spaces stand in for a missing unit so the column keeps its width.
                        center.KitFoodUnit = string.IsNullOrEmpty(food.tranFlow.UnitName) ? "  " : food.tranFlow.UnitName;//单位名称
                        // When Remark, Feeds and Temps are all null the result is null and the
                        // taste parsing below skips this line. If Remark is empty but Feeds is
                        // set, the string starts with a comma, and that produces an empty first
                        // part.
                        center.KitFoodTasteStr = food.tranFlow.Remark == null && food.tranFlow.Feeds == null && food.tranFlow.Temps == null ? null :
                            (string.IsNullOrEmpty(food.tranFlow.Remark) ? "" : food.tranFlow.Remark) +
                            (string.IsNullOrEmpty(food.tranFlow.Feeds) ? "" : "," + food.tranFlow.Feeds) + (string.IsNullOrEmpty(food.tranFlow.Temps) ? "" : "," + food.tranFlow.Temps);
                        center.KitFoodRtnReason = "";
                        center.KitFoodSubName = food.tranFlow.Plusubname;
                        center.KitFoodNo = food.tranFlow.PluNo;
                        center.KitFoodItemSize = food.tranFlow.Itemsize;
                        center.KitFoodPrice = food.tranFlow.UnitPrice.ToString();
                        center.BcatNo = food.tranFlow.BcatNo;
                        center.ScatNo = food.tranFlow.ScatNo;
                        center.KitFoodCanSellDay = food.tranFlow.CanSellDay.ToString();
                        center.KitFoodMKDate = DateTime.Now.ToString("yyyy-MM-dd");//磅秤日期
                                                                                   //通过配置项获取是否开启大中类名称
                        if (kitPrtinfo[0].KitOption == 4)
                        {
                            // Category names for options 4 and 5 are filled in the same way as in
                            // KitPrintCore.
                            center.BcatName = ServiceBase.StaticGetService<IFoodBCatService>().GetFoodBCatByNo(food.tranFlow.BcatNo).BCatName;
                        }
                        else if (kitPrtinfo[0].KitOption == 5)
                        {
                            center.ScatName = ServiceBase.StaticGetService<IFoodSCatService>().GetFoodSCatByNo(food.tranFlow.ScatNo).SCatName;
                        }
                        billCenters.Add(center);
                    }
                }
                else
                {
                    // The replacement line sets only KitFoodName. Its taste string stays null, so
                    // the cleanup loop leaves it alone, and the bill subtotal prints as 0.
                    billCenters.Add(new KitBillCenter() { KitFoodName = content });
                }

                KitBillModel model = new KitBillModel();
                model.KitJumpMsg = "";
                model.KitBillTypeName = item[0].isKC ? kcBillName : caption;
                // An empty deskName means the desk's own name is used.
                model.KitDeskName = deskName == "" ? deskInfo?.DeskName:deskName;
                model.KitHoldFlowNo = flowNo;
                model.KitOperMan = LoginUser.Name;
                model.KitSalesMan = LoginUser.Name;
                // paiHao appears only on the printed bill. The saved master's PaiHao is still set
                // to an empty string below.
                model.KitBillPaiHao = paiHao;
                model.KitTimeStr = DateTime.Now.ToString("t");
                model.KitCustNumber = deskInfo != null ? deskInfo.CustNumber.ToString() : "0";
                // The desk remark is printed here and also saved on the master as deskRemark. With
                // no desk, both are null.
                model.KitBillRemark = deskInfo?.Remark?.ToString(); //备注


                if (tranLogs.Count != 0)
                {
                    model.KitBillRtnReason = tranLogs[0].TranReason;
                }

                model.KitBillCatName = "";
                model.KitCenterList = billCenters;
                model.KitSubAmt = Amt.ToString();
                model.KitPrinterName = item[0].PosName;

                KitPosBillModel model_Bill = new KitPosBillModel();
                var BillList = ServiceBase.StaticGetServiceByKey<IKitDetailService>(key).GetPosBillAll();
                model_Bill.BillList = BillList;


                foreach (var x in model.KitCenterList)
                {
                    if (!string.IsNullOrEmpty(x.KitFoodTasteStr))
                    {
                        string[] tasteAll = x.KitFoodTasteStr.Split(',');
                        List<string> strList = new List<string>();
                        // Each comma-separated taste part is reduced to its display text.
                        // "口味：少辣-2" gives "少辣" from the text between "：" and "-". "口味：少辣" gives
                        // "少辣" from the text after "：". "少辣-2" gives "少辣" from the text before
                        // "-". Only the full-width colon is recognised.
                        foreach (string s in tasteAll)
                        {
                            //只有备注数据没有赋单数据
                            if (s.IndexOf("-") == -1)
                            {
                                //只有备注数据时的去除：
                                string[] tasteParts = s.Split('：');
                                strList.Add(tasteParts.Length > 1 ? tasteParts[1] : tasteParts[0]);
                                continue;
                            }
                            //没有赋单数据只有备注数据
                            if (s.IndexOf("：") == -1)
                            {
                                Regex regex2 = new Regex(".*(?=\\-)");//去除-
                                strList.Add(regex2.Match(s).Value);
                                continue;
                            }
                            Regex regex = new Regex("(?<=\\：)\\S+(?=\\-)");//捞取-和：中间数据,如果没有捞出来赋单数据为空
                            strList.Add(regex.Match(s).Value);
                        }
                        x.KitFoodTasteStr = string.Join(",", strList);
                    }

                }
                model_Bill.Model = model;
                KitMaster kitMaster = new KitMaster();
                kitMaster.WarehouseID = ware.WareHouseID;
                kitMaster.flowno = "";
                kitMaster.printName = item[0].PosName;
                kitMaster.tranFlowNo = item[0].tranFlow.FlowNo;
                // The saved caption follows printTypeName too, because caption was replaced before
                // the loop. KC groups still save the KC caption.
                kitMaster.Caption = item[0].isKC ? kcBillName : caption;
                kitMaster.printType = item[0].isKC ? "Total-" : printType;
                kitMaster.deskno = deskInfo?.DeskNo;
                // The saved desk name always comes from the desk record. A deskName argument
                // changes only the printed bill.
                kitMaster.deskName = deskInfo?.DeskName;
                kitMaster.salesMan = LoginUser.Name;
                kitMaster.DCMan = LoginUser.Name;
                kitMaster.operID = LoginUser.Id.ToString();
                kitMaster.operName = LoginUser.Name;
                kitMaster.custNumber = deskInfo?.CustNumber ?? 0;
                kitMaster.PaiHao = "";
                kitMaster.printFlag = "";
                kitMaster.tableManage = "";
                kitMaster.OperDate = Convert.ToDateTime(model.KitTimeStr);
                kitMaster.printTime = "";
                kitMaster.CaptionCn = ServiceBase.StaticGetService<IScFenviZa>().GetPvalueByName("KitOption" + kitPrtinfo[0].KitOption);
                kitMaster.TakeOutFlowNo = item[0].tranFlow.FlowNo;
                kitMaster.InRoomFlag = isWM ? "N" : "Y";
                kitMaster.DetailErrIndex = "";
                kitMaster.CancelReason = tranLogs.Count > 0 ? tranLogs[0]?.TranReason : "";
                kitMaster.JumpMsg = "";
                kitMaster.deskRemark = deskInfo?.Remark;
                kitMaster.kitType = "";

                #region 门店操作如何分组
                // The grouping options below save records exactly as in KitPrintCore. Their
                // details are built from the dishes even when content replaced the printed lines.
                if (kitPrtinfo[0].KitOption == 2)
                {
                    foreach (var f in item)
                    {
                        kitMaster.flowno = ServiceBase.StaticGetService<IBasicFenviZa>().GetKitMasterFlowNo();
                        kitMasterList.Add(JsonConvert.DeserializeObject<KitMaster>(JsonConvert.SerializeObject(kitMaster)));//值混淆
                        KitDetail detail = new KitDetail();
                        detail.WarehouseID = ware.WareHouseID;
                        detail.flowno = kitMaster.flowno;
                        detail.itemseq = f.tranFlow.ItemSeq ?? 0;
                        detail.siteno = "0";
                        detail.foodType = f.tranFlow.FoodType;
                        detail.pluName = f.tranFlow.PluName;
                        detail.Qty = f.tranFlow.SaleQty ?? 0;
                        detail.unitPrice = f.tranFlow.UnitPrice;
                        detail.tasteStr = f.tranFlow.Remark;
                        detail.CanSellDay = f.tranFlow.CanSellDay ?? 0;
                        detail.unitName = f.tranFlow.UnitName;
                        detail.bcatno = f.tranFlow.BcatNo;
                        detail.scatno = f.tranFlow.ScatNo;
                        detail.itemsize = f.tranFlow.Itemsize;
                        detail.Remark = f.tranFlow.Remark;
                        detail.pluno = f.tranFlow.PluNo;
                        detail.plusubName = f.tranFlow.Plusubname;
                        detail.suitPluName = "";
                        detail.RtnReason = rtnReasons;
                        detail.MainPrtName = "";
                        detail.HcFlag = "";
                        detail.HcQty = "";

                        detail.QtyMark = "";
                        if (scinfos.Where(p => p.PName == "KitPrintOneByOne").FirstOrDefault().PValue == "Y")
                        {
                            var qty = item.Where(p => p.tranFlow.FoodType == f.tranFlow.FoodType && p.tranFlow.PluName == f.tranFlow.PluName && p.tranFlow.SaleQty == f.tranFlow.SaleQty).Sum(p => p.tranFlow.SaleQty);
                            int sum = 1;
                            for (int i = 0; i < f.tranFlow.SaleQty; i++)
                            {
                                KitDetail unit = JsonConvert.DeserializeObject<KitDetail>(JsonConvert.SerializeObject(detail));
                                unit.QtyMark = sum.ToString() + "/" + (int)qty.Value;
                                unit.Qty = 1.0m;
                                kitDetailList.Add(unit);
                                sum++;
                            }
                        }
                    }
                }
                else if (kitPrtinfo[0].KitOption == 3)
                {
                    kitMaster.flowno = ServiceBase.StaticGetService<IBasicFenviZa>().GetKitMasterFlowNo();
                    kitMasterList.Add(JsonConvert.DeserializeObject<KitMaster>(JsonConvert.SerializeObject(kitMaster)));//值混淆
                    foreach (var f in item)
                    {
                        KitDetail detail = new KitDetail();
                        detail.WarehouseID = ware.WareHouseID;
                        detail.flowno = kitMaster.flowno;
                        detail.itemseq = f.tranFlow.ItemSeq ?? 0;
                        detail.siteno = "0";
                        detail.foodType = f.tranFlow.FoodType;
                        detail.pluName = f.tranFlow.PluName;
                        detail.Qty = f.tranFlow.SaleQty ?? 0;
                        detail.unitPrice = f.tranFlow.UnitPrice;
                        detail.tasteStr = f.tranFlow.Remark;
                        detail.CanSellDay = f.tranFlow.CanSellDay ?? 0;
                        detail.unitName = f.tranFlow.UnitName;
                        detail.bcatno = f.tranFlow.BcatNo;
                        detail.scatno = f.tranFlow.ScatNo;
                        detail.itemsize = f.tranFlow.Itemsize;
                        detail.Remark = f.tranFlow.Remark;
                        detail.pluno = f.tranFlow.PluNo;
                        detail.plusubName = f.tranFlow.Plusubname;
                        detail.suitPluName = "";
                        detail.RtnReason = rtnReasons;
                        detail.MainPrtName = "";//设置背景时可能需要，现阶段没用
                        detail.HcFlag = "";
                        detail.HcQty = "";
                        detail.QtyMark = "";
                        kitDetailList.Add(detail);
                    }
                    foreach (var f in item)
                    {
                        kitMaster.flowno = ServiceBase.StaticGetService<IBasicFenviZa>().GetKitMasterFlowNo();
                        kitMasterList.Add(JsonConvert.DeserializeObject<KitMaster>(JsonConvert.SerializeObject(kitMaster)));//值混淆
                        KitDetail detail = new KitDetail();
                        detail.WarehouseID = ware.WareHouseID;
                        detail.flowno = kitMaster.flowno;
                        detail.itemseq = f.tranFlow.ItemSeq ?? 0;
                        detail.siteno = "0";
                        detail.foodType = f.tranFlow.FoodType;
                        detail.pluName = f.tranFlow.PluName;
                        detail.Qty = f.tranFlow.SaleQty ?? 0;
                        detail.unitPrice = f.tranFlow.UnitPrice;
                        detail.tasteStr = f.tranFlow.Remark;
                        detail.CanSellDay = f.tranFlow.CanSellDay ?? 0;
                        detail.unitName = f.tranFlow.UnitName;
                        detail.bcatno = f.tranFlow.BcatNo;
                        detail.scatno = f.tranFlow.ScatNo;
                        detail.itemsize = f.tranFlow.Itemsize;
                        detail.Remark = f.tranFlow.Remark;
                        detail.pluno = f.tranFlow.PluNo;
                        detail.plusubName = f.tranFlow.Plusubname;
                        detail.suitPluName = "";
                        detail.RtnReason = rtnReasons;
                        detail.MainPrtName = "";//设置背景时可能需要，现阶段没用
                        detail.HcFlag = "";
                        detail.HcQty = "";
                        detail.QtyMark = "";
                        if (scinfos.Where(p => p.PName == "KitPrintOneByOne").FirstOrDefault().PValue == "Y")
                        {
                            var qty = item.Where(p => p.tranFlow.FoodType == f.tranFlow.FoodType && p.tranFlow.PluName == f.tranFlow.PluName && p.tranFlow.SaleQty == f.tranFlow.SaleQty).Sum(p => p.tranFlow.SaleQty);
                            int sum = 1;
                            for (int i = 0; i < f.tranFlow.SaleQty; i++)
                            {
                                KitDetail unit = JsonConvert.DeserializeObject<KitDetail>(JsonConvert.SerializeObject(detail));
                                unit.QtyMark = sum.ToString() + "/" + (int)qty.Value;
                                unit.Qty = 1.0m;
                                kitDetailList.Add(unit);
                                sum++;
                            }
                        }
                    }
                }

                else if (kitPrtinfo[0].KitOption == 4)
                {
                    var sortBcat = item.GroupBy(g => new { g.tranFlow.BcatNo }).Select(g => g.ToList()).ToList();
                    foreach (var f in sortBcat)
                    {
                        kitMaster = JsonConvert.DeserializeObject<KitMaster>(JsonConvert.SerializeObject(kitMaster));//值混淆
                        kitMaster.flowno = ServiceBase.StaticGetService<IBasicFenviZa>().GetKitMasterFlowNo();
                        kitMaster.CatName = "【" + ServiceBase.StaticGetService<IFoodBCatService>().GetFoodBCatByNo(f[0].tranFlow.BcatNo).BCatName + "】";
                        foreach (var p in f)
                        {
                            KitDetail detail = new KitDetail();
                            detail.WarehouseID = ware.WareHouseID;
                            detail.flowno = kitMaster.flowno;
                            detail.itemseq = p.tranFlow.ItemSeq ?? 0;
                            detail.siteno = "0";
                            detail.foodType = p.tranFlow.FoodType;
                            detail.pluName = p.tranFlow.PluName;
                            detail.Qty = p.tranFlow.SaleQty ?? 0;
                            detail.unitPrice = p.tranFlow.UnitPrice;
                            detail.tasteStr = p.tranFlow.Remark;
                            detail.CanSellDay = p.tranFlow.CanSellDay ?? 0;
                            detail.unitName = p.tranFlow.UnitName;
                            detail.bcatno = p.tranFlow.BcatNo;
                            detail.scatno = p.tranFlow.ScatNo;
                            detail.itemsize = p.tranFlow.Itemsize;
                            detail.Remark = p.tranFlow.Remark;
                            detail.pluno = p.tranFlow.PluNo;
                            detail.plusubName = p.tranFlow.Plusubname;
                            detail.suitPluName = "";
                            detail.RtnReason = rtnReasons;
                            detail.MainPrtName = "";//设置背景时可能需要，现阶段没用
                            detail.HcFlag = "";
                            detail.HcQty = "";
                            detail.QtyMark = "";
                            kitDetailList.Add(detail);
                        }
                        kitMasterList.Add(kitMaster);
                    }
                }
                else if (kitPrtinfo[0].KitOption == 5)
                {
                    var sortScat = item.GroupBy(g => new { g.tranFlow.ScatNo }).Select(g => g.ToList()).ToList();
                    foreach (var f in sortScat)
                    {
                        kitMaster.flowno = ServiceBase.StaticGetService<IBasicFenviZa>().GetKitMasterFlowNo();
                        kitMaster.CatName = "【" + ServiceBase.StaticGetService<IFoodSCatService>().GetFoodSCatByNo(f[0].tranFlow.ScatNo).SCatName + "】"; ;
                        foreach (var p in f)
                        {
                            KitDetail detail = new KitDetail();
                            detail.WarehouseID = ware.WareHouseID;
                            detail.flowno = kitMaster.flowno;
                            detail.itemseq = p.tranFlow.ItemSeq ?? 0;
                            detail.siteno = "0";
                            detail.foodType = p.tranFlow.FoodType;
                            detail.pluName = p.tranFlow.PluName;
                            detail.Qty = p.tranFlow.SaleQty ?? 0;
                            detail.unitPrice = p.tranFlow.UnitPrice;
                            detail.tasteStr = p.tranFlow.Remark;
                            detail.CanSellDay = p.tranFlow.CanSellDay ?? 0;
                            detail.unitName = p.tranFlow.UnitName;
                            detail.bcatno = p.tranFlow.BcatNo;
                            detail.scatno = p.tranFlow.ScatNo;
                            detail.itemsize = p.tranFlow.Itemsize;
                            detail.Remark = p.tranFlow.Remark;
                            detail.pluno = p.tranFlow.PluNo;
                            detail.plusubName = p.tranFlow.Plusubname;
                            detail.suitPluName = "";
                            detail.RtnReason = rtnReasons;
                            detail.MainPrtName = "";//设置背景时可能需要，现阶段没用
                            detail.HcFlag = "";
                            detail.HcQty = "";
                            detail.QtyMark = "";
                            kitDetailList.Add(detail);
                        }
                        // The master is copied through a JSON round trip so that each category row
                        // keeps its own flowno and CatName. Without the copy, the next loop pass
                        // would overwrite the object already in the list.
                        kitMasterList.Add(JsonConvert.DeserializeObject<KitMaster>(JsonConvert.SerializeObject(kitMaster)));//值混淆
                    }
                }
                else
                {
                    kitMasterList.Add(kitMaster);
                }
                #endregion

                if (kitPrtinfo.Count != 0)
                {
                    ServiceBase.StaticGetServiceByKey<IKitDetailService>(key).AddKitMaster(kitMasterList);
                    ServiceBase.StaticGetServiceByKey<IKitDetailService>(key).AddKitDetails(kitDetailList);
                    string str = string.Empty;
                    if (isRtn)
                    {
                        if (scinfos.Where(p => p.PName == "KitPrtRtnFood").FirstOrDefault().PValue == "Y")
                        {
                            str = PrintSetting.KitPrint(JsonConvert.SerializeObject(model_Bill), kitPrtinfo, JsonConvert.SerializeObject(scinfos));
                        }
                    }
                    else
                    {
                        str = PrintSetting.KitPrint(JsonConvert.SerializeObject(model_Bill), kitPrtinfo, JsonConvert.SerializeObject(scinfos));
                    }
                    // In this variant, a print error is shown to the operator in a dialog rather
                    // than written to the log.
                    if (str != "ok")
                    {
                        MessageBox.Show(str);
                    }
                }
            }
        }

        /// <summary>
        /// 自动关闭桌台打印付款小票通用调用方法(核心处理方法)
        /// </summary>
        public string posPrintCore(List<PosTranflow> foodInfoList, List<PosTranPay> tanPayList, string key, User LoginUser, List<TsPosInfo> tsPosInfos, string posNo, bool isQuick = false, string PosBillType = "结账单", string deskLinNos = "", List<PosTranFlowHD> flowHDs = null, bool isString = false)
        {
            // When the PrintReturnQty setting is absent, the value is null and the list is printed
            // as given.
            var RtnParam = ServiceBase.StaticGetServiceByKey<ITsPosFenviZa>(key).GetTsPosInfoByParaName("PrintReturnQty")?.ParaValue;
            // A value of "Y" copies every line into a new list, so the caller's list and its items
            // are not changed. Each copy gets the cashier's UserName as DCMan and has Uploadflag
            // set to N.
            if (RtnParam == "Y")
            {
                var AllDetail = new List<PosTranflow>();
                // sn counts the input lines from 1 and gives each copy its Itemseq.
                int sn = 0;
                foreach (var item in foodInfoList)
                {
                    sn++;
                    // When the PrintReturnQty option is on, a normal sale (SellWay "A") with a
                    // positive return quantity is printed as two lines. The first line carries
                    // the full quantity including the returned part. The second is a "B" line
                    // carrying only the returned quantity.
                    if (item.LdRtnQty > 0 && item.SellWay == "A")
                    {
                        // The unit price is derived from the amount and rounded half away from
                        // zero. For example, SaleAmt 31 over SaleQty 3 gives 10.33. A zero
                        // quantity gives 0, which avoids dividing by zero.
                        var unitPrice = item.SaleQty == 0 ? 0 : item.SaleAmt / item.SaleQty;
                        // If SaleAmt or SaleQty is null, the nullable division yields null, and ??
                        // 0 makes the price 0 before rounding.
                        decimal? price = Math.Round(unitPrice ?? 0, 2, MidpointRounding.AwayFromZero);
                        // The first line's amount is the rounded price times SaleQty, or times
                        // LdRtnQty when SaleQty is null. For a price of 10.33 and SaleQty 3 that
                        // gives 30.99. Its quantity is SaleQty plus LdRtnQty, so 3 plus 1 gives 4,
                        // and the sum is null if either value is null.
                        AllDetail.Add(new PosTranflow()
                        {
                            Account = item.Account,
                            BCatno = item.BCatno,
                            Deskno = item.Deskno,
                            DiscAmt = item.DiscAmt,
                            Flowno = item.Flowno,
                            ShiftFlowno = item.ShiftFlowno,
                            DCMan = LoginUser.UserName,
                            FoodType = item.FoodType,
                            FoodWareID = item.FoodWareID,
                            TCStr = item.TCStr,
                            StockRate = item.StockRate,
                            Itemseq = sn,
                            StockPrice = item.StockPrice,
                            IsDirectDisc = item.IsDirectDisc,
                            Itemsize = item.Itemsize,
                            AccDate = item.AccDate,
                            OpenDeskDate = item.OpenDeskDate,
                            operDate = item.operDate,
                            OperId = item.OperId,
                            orgUnitPrice = item.orgUnitPrice,
                            OrgSuitDetail = item.OrgSuitDetail,
                            Pluno = item.Pluno,
                            SaleAmt = (decimal)price * (item.SaleQty ?? item.LdRtnQty ?? 0),//费买单销售金额
                            SaleMan = item.SaleMan,
                            SalePrice = item.SalePrice,
                            BeforeDiscAmt = item.SalePrice,
                            Uploadflag = "N",//料头发送后写为Y，其余发送写为N
                            SaleQty = item.SaleQty + item.LdRtnQty,//R买单量等于数量加赏退量
                            SCatno = item.SCatno,
                            SellWay = item.SellWay,
                            DiscStr = item.DiscStr ?? "",//R ABCD ABCABCD BCDABCD若为空赋值“” 原值不变
                            SpMemberPrice = item.SpMemberPrice,
                            SuitNo = item.SuitNo,
                            TasteAmt = item.TasteAmt,
                            TId = item.TId,
                            TXMan = item.TXMan,
                            UnitPrice = item.UnitPrice,//R折前优惠价
                            WarehouseID = item.WarehouseID,
                            SpDiscAmt = item.SpDiscAmt,
                            SpDiscType = item.SpDiscType,
                            DiscStrCn = item.DiscStrCn,
                            LdRtnQty = item.LdRtnQty,
                        });
                        // The second line has Itemseq sn + 1, SellWay set to B, quantity LdRtnQty
                        // and amount price times LdRtnQty. For a price of 10.33 and one returned
                        // unit, that gives 10.33. The receipt loop below puts the return mark on
                        // its name and negates its amount.
                        AllDetail.Add(new PosTranflow()
                        {
                            Account = item.Account,
                            BCatno = item.BCatno,
                            Deskno = item.Deskno,
                            DiscAmt = item.DiscAmt,
                            Flowno = item.Flowno,
                            ShiftFlowno = item.ShiftFlowno,
                            DCMan = LoginUser.UserName,
                            FoodType = item.FoodType,
                            FoodWareID = item.FoodWareID,
                            TCStr = item.TCStr,
                            StockRate = item.StockRate,
                            Itemseq = sn + 1,
                            StockPrice = item.StockPrice,
                            IsDirectDisc = item.IsDirectDisc,
                            Itemsize = item.Itemsize,
                            AccDate = item.AccDate,
                            OpenDeskDate = item.OpenDeskDate,
                            operDate = item.operDate,
                            OperId = item.OperId,
                            orgUnitPrice = item.orgUnitPrice,
                            OrgSuitDetail = item.OrgSuitDetail,
                            Pluno = item.Pluno,
                            SaleAmt = (decimal)price * (decimal)item.LdRtnQty,//各费已买单销售金额
                            SaleMan = item.SaleMan,
                            SalePrice = item.SalePrice,
                            BeforeDiscAmt = item.SalePrice,
                            Uploadflag = "N",//料头发送后写为Y，其余发送写为N
                            SaleQty = item.LdRtnQty,
                            SCatno = item.SCatno,
                            SellWay = "B",
                            DiscStr = item.DiscStr ?? "",//R ABCD ABCABCD BCDABCD若为空赋值“” 原值不变
                            SpMemberPrice = item.SpMemberPrice,
                            SuitNo = item.SuitNo,
                            TasteAmt = item.TasteAmt,
                            TId = item.TId,
                            TXMan = item.TXMan,
                            UnitPrice = item.UnitPrice,//R折前优惠价
                            WarehouseID = item.WarehouseID,
                            SpDiscAmt = item.SpDiscAmt,
                            SpDiscType = item.SpDiscType,
                            DiscStrCn = item.DiscStrCn,
                            LdRtnQty = item.LdRtnQty,
                        });
                        // Skip the plain copy below, since this item is already represented by its
                        // two split lines.
                        continue;
                    }
                    // Any other line is copied field by field and keeps its own SaleAmt, SaleQty
                    // and SellWay.
                    AllDetail.Add(new PosTranflow()
                    {
                        Account = item.Account,
                        BCatno = item.BCatno,
                        Deskno = item.Deskno,
                        DiscAmt = item.DiscAmt,
                        Flowno = item.Flowno,
                        ShiftFlowno = item.ShiftFlowno,
                        DCMan = LoginUser.UserName,
                        FoodType = item.FoodType,
                        FoodWareID = item.FoodWareID,
                        TCStr = item.TCStr,
                        StockRate = item.StockRate,
                        Itemseq = sn,
                        StockPrice = item.StockPrice,
                        IsDirectDisc = item.IsDirectDisc,
                        Itemsize = item.Itemsize,
                        AccDate = item.AccDate,
                        OpenDeskDate = item.OpenDeskDate,
                        operDate = item.operDate,
                        OperId = item.OperId,
                        orgUnitPrice = item.orgUnitPrice,
                        OrgSuitDetail = item.OrgSuitDetail,
                        Pluno = item.Pluno,
                        SaleAmt = item.SaleAmt,
                        SaleMan = item.SaleMan,
                        SalePrice = item.SalePrice,
                        BeforeDiscAmt = item.SalePrice,
                        Uploadflag = "N",//料头发送后写为Y，其余发送写为N
                        SaleQty = item.SaleQty,
                        SCatno = item.SCatno,
                        SellWay = item.SellWay,
                        DiscStr = item.DiscStr ?? "",//R ABCD ABCABCD BCDABCD若为空赋值“” 原值不变
                        SpMemberPrice = item.SpMemberPrice,
                        SuitNo = item.SuitNo,
                        TasteAmt = item.TasteAmt,
                        TId = item.TId,
                        TXMan = item.TXMan,
                        UnitPrice = item.UnitPrice,//R折前优惠价
                        WarehouseID = item.WarehouseID,
                        SpDiscAmt = item.SpDiscAmt,
                        SpDiscType = item.SpDiscType,
                        DiscStrCn = item.DiscStrCn,
                        LdRtnQty = item.LdRtnQty,

                    });
                }
                // From here on the receipt uses the rebuilt list, whose Itemseq values are
                // renumbered by position.
                foodInfoList = AllDetail;
            }

            // On this receipt the warehouse supplies only the store phone.
            var ware = ServiceBase.StaticGetService<IWareHouseService>().GetWareHouseById();
            // BillTitle is matched by name only, across all POS numbers, and a missing row leaves
            // the title null. BillFooter1 is also matched by name only but is read without a null
            // check, so it must exist.
            var BillTitle = tsPosInfos.Where(p => p.ParaName == "BillTitle").FirstOrDefault();

            // The desk is looked up through the first HD row's flow number when HD rows are given,
            // and otherwise through the first payment's. tanPayList must therefore never be empty.
            var deskInfo = ServiceBase.StaticGetServiceByKey<IPosDeskFenviZa>(key).GetPosDeskInfoByFlowNo(flowHDs == null ? tanPayList[0].Flowno : flowHDs[0].FlowNo);
            // The header count is read from this POS's YwPrint settings and must exist. An empty
            // value or "0" prints as 1, while the footer count is passed through unchanged.
            string headerEnterCount = tsPosInfos.Where(p => p.PosNo == posNo && p.ParaScat == "YwPrint" && p.ParaName == "HeaderEnterCount").FirstOrDefault().ParaValue;
            // Most header figures come from the first payment row, including flow number, paiHao,
            // totals, discounts, overage, voucher and remarks. The change amount and the PayWay 0
            // amount are sums over all payment rows. The gift amount is read from the payment with
            // Itemseq 1, which must exist. hh is the 12-hour hour, so 14:05 prints as 02:05. A
            // missing open-desk date prints as the current time, and an empty SaleMan falls back
            // to the cashier.
            PosBillModel posBill = new PosBillModel()
            {
                BillPrintCount = string.Empty,//所有头部信息
                HeaderEnterCount = string.IsNullOrEmpty(headerEnterCount) || headerEnterCount == "0" ? "1" : headerEnterCount,
                FooterEnterCount = tsPosInfos.Where(p => p.PosNo == posNo && p.ParaScat == "YwPrint" && p.ParaName == "FooterEnterCount").FirstOrDefault().ParaValue,
                PosBill = string.Empty,//所有表头信息
                PosBillTips = string.Empty,//无
                PosBillType = PosBillType,
                PosBillTitle = BillTitle?.ParaValue,
                PosBillPaiHao = tanPayList[0].PaiHao,
                PosBillCompanyName = string.Empty,//无
                PosBillStoreName = string.Empty,//无
                PosBillComAddr = string.Empty,//无
                PosBillCloseDeskTime = tanPayList[0].OperDate?.ToString("yyyy-MM-dd hh:mm"),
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
                PosBillFlowNo = tanPayList[0].Flowno,
                PosBillCustNumber = tanPayList[0].CustNumber.GetValueOrDefault().ToString(),
                PosBillSalesManName = string.IsNullOrEmpty(tanPayList[0].SaleMan)? LoginUser.UserName: tanPayList[0].SaleMan,
                PosBillDeskName = deskInfo?.DeskName,
                PosBillCashierName = LoginUser.UserName,
                PosBillPosNo = posNo,
                PosBillOpenDeskTime = tanPayList[0].OpenDeskDate != null ? tanPayList[0].OpenDeskDate.ToString() : DateTime.Now.ToString(),
                PosBillDeskRemark = tanPayList[0].Remark,
                PosBillEatTime = string.Empty,
                PosBillRelateDesk = deskLinNos,
                PosBillTopStr1 = string.Empty,
                PosBillGrosalAmt = string.Empty,//无
                PosBillBtmStr1 = string.Empty,
                PosBillDiscPayInfo = string.Empty,//无
                PosBillTotalAmt = tanPayList[0].GrosalAmt.ToString(),
                PosBillLowAmt = string.Empty,
                PosBillServiceAmt = string.Empty,
                PosBillGiveAmt = tanPayList.FirstOrDefault(p => p.Itemseq == 1).GiveAmt.ToString(),
                PosBillAfterDiscCn = tanPayList[0].DiscStrCn,
                PosBillAfterDiscAmt = tanPayList[0].AfterDiscAmt != null ? tanPayList[0].AfterDiscAmt.ToString() : null,
                PosBillSpDiscAmt = tanPayList[0].SpDiscAmt != null ? tanPayList[0].SpDiscAmt.ToString() : null,
                PosBillSmallAmt = tanPayList.Where(p => p.PayWay == "0").Sum(p => p.PayAmt).ToString(),
                PosBillShouldAmt = tanPayList[0].SaleAmt.ToString(),
                PosBillTotalDisc = tanPayList[0].DiscAmt.ToString(),
                PosBillPayInfo = string.Empty,//无
                PosBillChangeAmt = tanPayList.Where(p => p.SellWay == "D").Sum(p => p.PayAmt).ToString(),
                PosBillOverAmt = tanPayList[0].OverAmt.ToString(),
                PosBillMbInfo = string.Empty,//无
                PosBillFlowHdNo = tanPayList[0].VoucherNo,
                PosBillPayRemark = tanPayList[0].PayRemark,
                PosBillOrgFlowNo = string.Empty,//无
                PosBillComTel = ware.WareHouseTel,
                PosBillFooterStr = tsPosInfos.Where(p => p.ParaName == "BillFooter1").FirstOrDefault().ParaValue,
                PosBillUniqueBarCode = string.Empty,
                PosBillVenderInfo = string.Empty,//无
                CenterList = new List<PosBillCenter>(),
            };
            // The payments are converted for the print model here. The raw tanPayList still
            // supplied the header figures above.
            var payList = payListRead(tanPayList);
            // One receipt line is built for each sale line, in list order, using the food record
            // for the printed name, sub name and unit.
            foreach (var item in foodInfoList)
            {
                PosBillCenter pos = new PosBillCenter();
                // GetFoodInfoByNos is called with a single number and the first result is used.
                // FoodName and FoodSubName are read without a null check, so every dish number
                // must resolve.
                var food = ServiceBase.StaticGetService<IFoodFenviZa>().GetFoodInfoByNos(new List<string> { item.Pluno }).FirstOrDefault();
                pos.PosBillItemSeq = item.Itemseq?.ToString();
                // Prefixes are applied in rising priority. A gift or special-price mark is
                // replaced by a set or detail mark, and a return mark replaces all of them.
                pos.PosBillFoodName = item.SellWay == "C" ? "(赠)" + food.FoodName : string.IsNullOrEmpty(item.SpDiscType) ? food.FoodName : "(特价)" + food.FoodName;//SpDiscType:special price discount type
                pos.PosBillFoodName = item.FoodType == "T" ? "(套)" + food.FoodName : item.FoodType == "M" ? "(细)" + food.FoodName : pos.PosBillFoodName;
                pos.PosBillFoodName = item.SellWay == "B" ? "(退)" + food.FoodName : pos.PosBillFoodName;
                // The explicit cast from a nullable quantity throws when SaleQty is null, so every
                // sale line must carry a quantity.
                pos.PosBillFoodQty = (decimal)item.SaleQty;
                // The unit name is looked up from the food's unit number and may be null.
                pos.PosBillFoodUnit = ServiceBase.StaticGetService<IUnitService>().GetUnitByNo(food?.UnitNo)?.Unitname;
                pos.PosBillSalePrice = item.SalePrice;
                pos.PosBillFoodPrice = item.UnitPrice;
                // The subtotal is price times quantity. For example, 10 × 3 gives 30. Returned
                // lines show their amount negated in the next field.
                pos.PosBillSubAmt = item.UnitPrice * (decimal)item.SaleQty;//SubAmt = 单价*数量
                pos.PosBillSubAmtExt = item.SellWay == "B" ? -item.SaleAmt : item.SaleAmt;//键入金额    赠送原价
                // A missing original price or discount amount prints as 0.
                pos.PosBillSpOrgPrice = item.orgUnitPrice ?? 0;//原单价
                pos.PosBillFoodDiscAmt = item.DiscAmt ?? 0;
                pos.PosBillFoodDiscRate = string.Empty;
                pos.PosBillFoodNo = item.Pluno;
                pos.PosBillFoodSubName = food.FoodSubName;
                pos.PosBillDiscCn = item.DiscStrCn;
                // Taste text is added only when HD rows were supplied. Otherwise
                // PosBillFoodTasteStr is left unset. When HD rows are given, every dish on the
                // bill needs a matching row, because the first match is read without a null check.
                if (flowHDs != null && flowHDs.Count > 0)
                {
                    // The taste line is taken from the first HD row with the same dish number. Two
                    // lines of the same dish on one bill therefore show the first line's tastes.
                    var flowHD = flowHDs.FirstOrDefault(t => t.PluNo == item.Pluno);
                    // When Remark, Feeds and Temps are all null the result is null and no taste
                    // line is printed. Otherwise the non-empty parts are joined with commas,
                    // Remark first.
                    var tastes = flowHD.Remark == null && flowHD.Feeds == null && flowHD.Temps == null ? null :
                       (string.IsNullOrEmpty(flowHD.Remark) ? "" : flowHD.Remark) +
                       (string.IsNullOrEmpty(flowHD.Feeds) ? "" : "," + flowHD.Feeds) + (string.IsNullOrEmpty(flowHD.Temps) ? "" : "," + flowHD.Temps);
                    if (!string.IsNullOrEmpty(tastes))
                    {
                        string[] tasteAll = tastes.Split(',');
                        List<string> strList = new List<string>();
                        // The taste text is parsed with the same rules as the kitchen tickets, so
                        // the receipt shows the same short taste names.
                        foreach (string s in tasteAll)
                        {
                            //只有备注数据没有赋单数据
                            if (s.IndexOf("-") == -1)
                            {
                                //只有备注数据时的去除：
                                string[] tasteParts = s.Split('：');
                                strList.Add(tasteParts.Length > 1 ? tasteParts[1] : tasteParts[0]);
                                continue;
                            }
                            //没有赋单数据只有备注数据
                            if (s.IndexOf("：") == -1)
                            {
                                Regex regex2 = new Regex(".*(?=\\-)");//去除-
                                strList.Add(regex2.Match(s).Value);
                                continue;
                            }
                            Regex regex = new Regex("(?<=\\：)\\S+(?=\\-)");//捞取-和：中间数据,如果没有捞出来赋单数据为空
                            strList.Add(regex.Match(s).Value);
                        }
                        pos.PosBillFoodTasteStr = string.Join(",", strList);
                    };
                }
                posBill.CenterList.Add(pos);
            }
            // The print model bundles the receipt, the converted payments and the bill templates
            // fetched through the keyed service.
            TblPosBillModel model = new TblPosBillModel()
            {
                Model = posBill,
                tranPayList = payList,
                BillList = ServiceBase.StaticGetServiceByKey<IKitDetailService>(key).GetPosBillAll()
            };
            // prtRead builds the single printer row for this POS from the same settings list.
            var prtList = prtRead(tsPosInfos, posNo);
            // The printer name and the bill template name come from this POS's YwPrint settings
            // and must exist.
            model.Model.PrinterName = tsPosInfos.Where(p => p.PosNo == posNo && p.ParaScat == "YwPrint" && p.ParaName == "WindowsPrinterName").FirstOrDefault().ParaValue;
            model.Model.PosBill = tsPosInfos.Where(p => p.PosNo == posNo && p.ParaScat == "YwPrint" && p.ParaName == "PosBillName").FirstOrDefault().ParaValue;
            // The log records the interface code chosen by prtRead: DRV, LPT, COM or NET.
            Log.Write("打印机类型：" + prtList[0].kitInter, MessageType.Info);
            // isString is passed straight to the print routine, and its result string is returned
            // to the caller unchanged.
            return PrintSetting.Print(JsonConvert.SerializeObject(model), prtList, null, isString);
        }

        /// <summary>
        /// mb储值打印
        /// </summary>
        public void mbTopUpPrint(MbInfoData mb, string posNo, User user, List<TsPosInfo> tsPosInfos, string payName, decimal amt, decimal beforAmt, decimal soluAmt)
        {
            // The slip is a fixed sequence of labelled lines in print order: title, cashier, time,
            // member number and name, a blank spacer, a masked phone when one is present, card
            // cost, pay name, amounts, balance, score and a closing line. The member data must
            // carry its card, info and type objects with the cost, current amount and score set,
            // since each is read through .Value.
            PrintCustomizeModel printModel = new PrintCustomizeModel();
            printModel.customizeLists.Add(new CustomizeList()
            {
                label = "会员充值"
            });
            printModel.customizeLists.Add(new CustomizeList()
            {
                label = "收银:" + user.UserName
            });
            // The time uses the current culture's default date and time format. This is the only
            // line that sets spLineStyle.
            printModel.customizeLists.Add(new CustomizeList()
            {
                label = "时间:" + DateTime.Now.ToString(),
                spLineStyle = "B"
            });
            printModel.customizeLists.Add(new CustomizeList()
            {
                label = "会员编号:" + mb.MbCard.mbno
            });
            printModel.customizeLists.Add(new CustomizeList()
            {
                label = "会员名称:" + mb.MbInfo.mbName
            });
            printModel.customizeLists.Add(new CustomizeList()
            {
                label = " "
            });
            if (!string.IsNullOrEmpty(mb.MbInfo.mbMobile))
            {
                // Only the first run of 3, 4 and 4 digits is masked, so 13812345678 prints as
                // 138****5678. A number with no such run prints unchanged.
                printModel.customizeLists.Add(new CustomizeList()
                {
                    label = "手机号码:" + Regex.Replace(mb.MbInfo.mbMobile, @"(\d{3})\d{4}(\d{4})", "$1****$2")
                });
            }
            // #0.00 gives two decimals and at least one integer digit, so 5 prints as 5.00 and 0.5
            // as 0.50.
            printModel.customizeLists.Add(new CustomizeList()
            {
                label = "保底金额:" + mb.MbType.CardCostAmt.Value.ToString("#0.00")
            });
            printModel.customizeLists.Add(new CustomizeList()
            {
                label = "付款方式:" + payName
            });
            // amt is the amount received. beforAmt is printed as passed and plays no part in the
            // balance below.
            printModel.customizeLists.Add(new CustomizeList()
            {
                label = "实收金额:" + amt.ToString("#0.00")
            });
            printModel.customizeLists.Add(new CustomizeList()
            {
                label = "充前金额:" + beforAmt.ToString("#0.00")
            });
            // The top-up amount printed is the cash received plus soluAmt. For example, 100 + 20
            // prints as 120.00.
            printModel.customizeLists.Add(new CustomizeList()
            {
                label = "充值金额:" + (amt + soluAmt).ToString("#0.00")
            });
            printModel.customizeLists.Add(new CustomizeList()
            {
                label = " "
            });
            // The balance is computed from the card amount before this top-up, plus the amount
            // received and soluAmt. For example, 50 + 100 + 20 gives 170.00. Passing a card value
            // that already includes the top-up would count it twice.
            printModel.customizeLists.Add(new CustomizeList()
            {
                label = "结余金额:" + (mb.MbCard.CardCurrAmt.Value + amt + soluAmt).ToString("#0.00")
            });
            // The score is printed from the card as passed, with two decimals. The slip does not
            // add anything for this top-up.
            printModel.customizeLists.Add(new CustomizeList()
            {
                label = "结余积分:" + mb.MbCard.CardCurrScore.Value.ToString("#0.00")
            });
            printModel.customizeLists.Add(new CustomizeList()
            {
                label = " "
            });
            printModel.customizeLists.Add(new CustomizeList()
            {
                label = "谢谢光临，欢迎再次惠顾!"
            });
            // Unlike the bill printer, this lookup does not filter by posNo, so the first
            // WindowsPrinterName row found is used.
            printModel.PrinterName = tsPosInfos.Where(p => p.ParaScat == "YwPrint" && p.ParaName == "WindowsPrinterName").FirstOrDefault().ParaValue;
            // The device settings come from prtRead for posNo, even though the printer name above
            // was not filtered by posNo. A result other than "ok" is shown to the operator in a
            // dialog.
            var str = PrintSetting.diyPrint(printModel, prtRead(tsPosInfos, posNo));
            if (str != "ok")
            {
                MessageBox.Show(str);
            }

        }

        /// <summary>
        /// 支付方式打印读取方法
        /// </summary>
        /// <param name="tanPayList"></param>
        /// <returns></returns>
        public List<PosBillPayInfo> payListRead(List<PosTranPay> tanPayList)
        {
            // A payment whose itemseq equals 1 is treated as the primary payment for the member
            // lookup below.
            int primaryItemSeq = 1;
            // The payments are copied into the print model through a JSON round trip. Newtonsoft
            // matches property names without regard to case, which is how fields such as PayWay
            // reach payWay.
            List<PosBillPayInfo> payList = JsonConvert.DeserializeObject<List<PosBillPayInfo>>(JsonConvert.SerializeObject(tanPayList));
            // Each converted row keeps its copied fields. Rows with a pay way get a pay name, and
            // member pay ways also get member fields.
            foreach (var item in payList)
            {
                if (!string.IsNullOrEmpty(item.payWay))
                {
                    // The pay name comes from the first payment record that matches the pay way,
                    // and that record must exist.
                    item.payName = ServiceBase.StaticGetService<IPaymentService>().GetPaymentsByPayNos(new string[] { item.payWay }).FirstOrDefault().PayName;
                    // Member details are filled in only for pay ways "D" and "E". The payment with
                    // itemseq 1 is looked up by vipNo, falling back to cardNo. Later payments are
                    // looked up by cardNo only.
                    if (item.payWay == "D" || item.payWay == "E")//会员记账 || 会员充值
                    {
                        if (item.itemseq == primaryItemSeq)
                        {
                            // A primary row with neither a vipNo nor a cardNo keeps its member
                            // fields as copied.
                            if (!string.IsNullOrEmpty(item.vipNo) || !string.IsNullOrEmpty(item.cardNo))
                            {
                                var vipInfo = ServiceBase.StaticGetService<IMbTypeService>().GetMbTypeInfoByVipNo(string.IsNullOrEmpty(item.vipNo) ? item.cardNo : item.vipNo);
                                // A lookup that finds nothing sets every member field to null
                                // instead of throwing.
                                item.mbNo = vipInfo?.MbNo;
                                item.mbName = vipInfo?.MbName;
                                item.cardCurrAmt = vipInfo?.CardCurrAmt;
                                item.cardCurrScore = vipInfo?.CardCurrScore;
                                item.cardCostAmt = vipInfo?.CardCostAmt;
                                item.mbMobile = vipInfo?.MbMobile;
                            }
                        }
                        else
                        {
                            if (!string.IsNullOrEmpty(item.cardNo))
                            {
                                var vipInfo = ServiceBase.StaticGetService<IMbTypeService>().GetMbTypeInfoByVipNo(item.cardNo);
                                item.mbNo = vipInfo?.MbNo;
                                item.mbName = vipInfo?.MbName;
                                item.cardCurrAmt = vipInfo?.CardCurrAmt;
                                item.cardCurrScore = vipInfo?.CardCurrScore;
                                item.cardCostAmt = vipInfo?.CardCostAmt;
                                item.mbMobile = vipInfo?.MbMobile;
                            }
                        }
                    }
                }
            }
            // The returned list is the converted copy, so tanPayList itself is not changed.
            return payList;
        }

        /// <summary>
        /// 设备接口打印方法
        /// </summary>
        public List<tblkitPrtInfo> prtRead(List<TsPosInfo> tsPosInfos, string posNo)
        {
            // Every setting here is matched on posNo, setting group and name, and each
            // FirstOrDefault result is read without a null check, so all of them must exist for
            // this POS. PaperSize is the only value read from the dmDev group. All the others are
            // in YwPrint.
            string prtType = tsPosInfos.Where(p => p.PosNo == posNo && p.ParaScat == "YwPrint" && p.ParaName == "PrinterType").FirstOrDefault().ParaValue;
            // The port text decides the interface below whenever the printer type is not the
            // driver-printer value.
            string port = tsPosInfos.Where(p => p.PosNo == posNo && p.ParaScat == "YwPrint" && p.ParaName == "PrinterPort").FirstOrDefault().ParaValue;
            // PrintBillSortType values B, S and P map below to the sort fields bcatno, scatno and
            // pluno. Any other value gives N.
            string sortFiled = tsPosInfos.Where(p => p.PosNo == posNo && p.ParaScat == "YwPrint" && p.ParaName == "PrintBillSortType").FirstOrDefault().ParaValue;
            // A PrinterType equal to the driver-printer value selects DRV. Otherwise LPT is tested
            // first, then COM, and anything else, NETPORT included, gives NET, so port COM2 gives
            // COM. Convert.ToInt32 turns a null value into 0 and throws on text that is not a
            // whole number, for BillPrintCount, PaperSize and PaperHeight.
            tblkitPrtInfo tbl = new tblkitPrtInfo()
            {
                KitName = posNo,
                kitInter = prtType == "Windows驱动打印机" ? "DRV" : port.Contains("LPT") ? "LPT" : port.Contains("COM") ? "COM" : port.Contains("NETPORT") ? "NET" : "NET",
                billCount = Convert.ToInt32(tsPosInfos.Where(p => p.PosNo == posNo && p.ParaScat == "YwPrint" && p.ParaName == "BillPrintCount").FirstOrDefault().ParaValue),
                drvName = tsPosInfos.Where(p => p.PosNo == posNo && p.ParaScat == "YwPrint" && p.ParaName == "WindowsPrinterName").FirstOrDefault().ParaValue,
                prtType = prtType,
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
                OrdField = sortFiled == "B" ? "bcatno" : sortFiled == "S" ? "scatno" : sortFiled == "P" ? "pluno" : "N",
                PaperHeightStyle = tsPosInfos.Where(p => p.PosNo == posNo && p.ParaScat == "YwPrint" && p.ParaName == "PrinterPaperHeight").FirstOrDefault().ParaValue,
                PaperHeight = Convert.ToInt32(tsPosInfos.Where(p => p.PosNo == posNo && p.ParaScat == "YwPrint" && p.ParaName == "PrinterPaperCustHeight").FirstOrDefault().ParaValue),
            };
            // The list always holds exactly one printer row, named after the POS number.
            return new List<tblkitPrtInfo>() { tbl };
        }

        /// <summary>
        /// 按getname分组排序
        /// </summary>
        /// <param name="kitFood">需要被排序的数据</param>
        /// <param name="name">0:一级打印机1:2级打印机2:KC打印3:三级打印机</param>
        /// <returns>返回分类的实体集合</returns>
        public static List<List<kitFood>> Sorts(List<kitFood> kitFood, int name)
        {
            // The result has one inner list per distinct printer name at the chosen level. Each
            // inner list holds fresh entries tagged with that name.
            List<List<kitFood>> list = new List<List<kitFood>>();
            List<List<kitFood>> group = new List<List<kitFood>>();
            #region MyRegion
            // The level chooses which food printer column to group by: 0 is PrinterName, 1 is
            // PrinterNameExt1, 2 is PrintKitAndKC, and any other value is PrinterNameExt2. Dishes
            // whose printer is null or "NONE" are left out at that level.
            switch (name)
            {
                case 0:
                    // GroupBy keeps groups in the order their printer name first appears in the
                    // input, and keeps dishes in input order within each group. For dishes A to
                    // P1, B to P2 and C to P1, the groups are [A, C] and [B].
                    group = kitFood.Where(p => p.foodInfo.PrinterName != "NONE" && p.foodInfo.PrinterName != null)
                .GroupBy(c => new { c.foodInfo.PrinterName }).Select(g => g.ToList()).ToList();
                    break;
                case 1:
                    group = kitFood.Where(p => p.foodInfo.PrinterNameExt1 != "NONE" && p.foodInfo.PrinterNameExt1 != null)
                .GroupBy(c => new { c.foodInfo.PrinterNameExt1 }).Select(g => g.ToList()).ToList();
                    break;
                case 2:
                    group = kitFood.Where(p => p.foodInfo.PrintKitAndKC != "NONE" && p.foodInfo.PrintKitAndKC != null)
                .GroupBy(c => new { c.foodInfo.PrintKitAndKC }).Select(g => g.ToList()).ToList();
                    break;
                default:
                    group = kitFood.Where(p => p.foodInfo.PrinterNameExt2 != "NONE" && p.foodInfo.PrinterNameExt2 != null)
                .GroupBy(c => new { c.foodInfo.PrinterNameExt2 }).Select(g => g.ToList()).ToList();
                    break;
            }
            #endregion
            foreach (var item in group)
            {
                List<kitFood> orderedList = new List<kitFood>();
                foreach (var kit in item)
                {
                    // Fresh entries are built so that PosName and isKC can be set per level
                    // without changing the caller's kitFood objects. Only the default level marks
                    // isKC.
                    switch (name)
                    {
                        case 0:
                            kitFood mod = new kitFood()
                            {
                                foodInfo = kit.foodInfo,
                                tranFlow = kit.tranFlow,
                                PosName = item[0].foodInfo.PrinterName,
                                isKC = false
                            };
                            orderedList.Add(mod);
                            break;
                        case 1:
                            kitFood mod1 = new kitFood()
                            {
                                foodInfo = kit.foodInfo,
                                tranFlow = kit.tranFlow,
                                PosName = item[0].foodInfo.PrinterNameExt1,
                                isKC = false
                            };
                            orderedList.Add(mod1);
                            break;
                        case 2:
                            kitFood mod2 = new kitFood()
                            {
                                foodInfo = kit.foodInfo,
                                tranFlow = kit.tranFlow,
                                PosName = item[0].foodInfo.PrintKitAndKC,
                                isKC = false
                            };
                            orderedList.Add(mod2);
                            break;
                        default:
                            kitFood mod3 = new kitFood()
                            {
                                foodInfo = kit.foodInfo,
                                tranFlow = kit.tranFlow,
                                PosName = item[0].foodInfo.PrinterNameExt2,
                                isKC = true
                            };
                            orderedList.Add(mod3);
                            break;
                    }

                }
                // Every inner list added here has at least one entry, which Compare relies on when
                // it reads the first element.
                list.Add(orderedList);
            }
            return list;
        }

        /// <summary>
        /// Two printer groups count as equal when their first entries target the same printer name.
        /// The Distinct calls rely on this to keep one group per printer, so every group passed in
        /// must hold at least one entry.
        /// </summary>
        public class Compare : IEqualityComparer<List<kitFood>>
        {
            /// <summary>
            /// Only the first entries are compared, so two groups for the same printer count as
            /// equal even when their dishes differ.
            /// </summary>
            public bool Equals(List<kitFood> x, List<kitFood> y)
            {
                return x[0].PosName == y[0].PosName;
            }

            public int GetHashCode(List<kitFood> obj)
            {
                // This must agree with Equals: it hashes only the first entry's printer name. A
                // null PosName throws here, but Sorts already drops null names before any group is
                // built.
                return obj[0].PosName.GetHashCode();
            }
        }
    }
}
