/*
 * Builds sales-flow line records for ordered food items and saves them through the POS services,
 * either as a new line (AddTranFlowHD) or as a replacement for a package line (EditPackageDetail),
 * while AutoReadCard polls on its own endless loop once a second. The two writers share the lazily
 * loaded _units list, the _quickFlowNo cache for fast-food orders and the same service key choice.
 * Each adjusts the sold-out count through ModifySingleQty right after saving. AddTranFlowHD also
 * records a fast-food order total, updates the customer display on a background task and notifies
 * the embedded browser page.
 */
using CalraRel.Core.Common.ServicesException;
using TorveTor.IModuleServices.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder.Models;
using TorveTor.IModuleServices.DataSync;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CefSharp;
using CyvaVel.Core.Logger;
using System.Threading;
using TorveTor.Core.Common;
using TorveTor.WebUI;

namespace TorveTor.Events
{
    public partial class FormEvents
    {
        /// <summary>
        /// 添加销售流水
        /// </summary>
        /// <param name="no">品项编号</param>
        /// <param name="qty">数量</param>
        private void AddTranFlowHD(string no, int qty,bool isFastFood = false)
        {
            // Every new line records a detail default quantity of 1, whatever qty is passed.
            int defaultQty = 1;
            try
            {
                bool serviceResult = false;
                TorveTor.IModuleServices.CookbookOrder.Models.PosInfo posinfo = ServiceBase.StaticGetService<IPosFenviZa>().GetPosInfo();
                // When HkSvrFlag is "Y", the keyed service calls below resolve the "Secondary"
                // instance; otherwise they pass a null key. Calls made through StaticGetService do
                // not use this key.
                string key = posinfo.HkSvrFlag == "Y" ? "Secondary" : null;
                ServiceResult<bool> result = new ServiceResult<bool>() { IsSucceed = true };
                FoodInfo foodInfo = ServiceBase.StaticGetService<IFoodFenviZa>().GetFoodInfoByNo(no);
    
                // An unknown item number raises a plain Exception, which the CommunicateException
                // handler below does not catch, so it reaches the caller.
                if (foodInfo == null)
                {
                    throw new Exception(no + "品项不存在");
                }

                // Units are fetched once and cached on the instance, then reused by later calls
                // here and in EditPackageDetail. An item whose unit number is not in the list gets
                // an empty unit name.
                if (this._units == null)
                {
                    this._units = ServiceBase.StaticGetService<IUnitService>().GetUnit();
                }
                TorveTor.IModuleServices.CookbookOrder.Models.PosInfo m = ServiceBase.StaticGetService<IPosFenviZa>().GetPosInfo();
                TorveTor.IModuleServices.CookbookOrder.Models.FoodSCat catInfo = ServiceBase.StaticGetService<IFoodSCatService>().GetFoodSCatByNo(foodInfo.CatNo);
                string currentFlowNo = _currentPosDeskInfo?.TranFlowno;
                string quickFlag = "N";
                // Fast-food lines share one flow number cached in _quickFlowNo. On first use it
                // comes from the first existing quick-flagged record, or a fresh number is
                // requested when there is none; later calls reuse the cache without asking the
                // service. Other lines use the current desk's flow number, which is null when no
                // desk is set.
                if (isFastFood) 
                {
                    if (_quickFlowNo == null)
                    {
                        List<TorveTor.IModuleServices.CookbookOrder.Models.PosTranFlowHD> posTranFlowHdList = ServiceBase.StaticGetServiceByKey<TorveTor.IModuleServices.CookbookOrder.IPosTranFlowHDService>(key).GetPosTranFlowHDByQuickFlag();
                        var currentFlowNoTemp = posTranFlowHdList.Count == 0 ? ServiceBase.StaticGetService<TorveTor.IModuleServices.CookbookOrder.IBasicFenviZa>().GetTranFlowNo() : posTranFlowHdList.FirstOrDefault().FlowNo;
                        currentFlowNo = currentFlowNoTemp;
                        _quickFlowNo = currentFlowNoTemp;
                    }
                    else 
                    {
                        currentFlowNo = _quickFlowNo;
                    }
                    quickFlag = "Y";
                }
                decimal dQty = qty;
                // The amount is quantity times the first sale price, rounded to 2 places with
                // Math.Round's default to-even rule: qty 3 at 12.345 gives 37.035, which becomes
                // 37.04. A null price makes the product null, so GetValueOrDefault gives 0.
                decimal amt = Math.Round((dQty * foodInfo.SalePrice1).GetValueOrDefault(), 2);
                TorveTor.IModuleServices.CookbookOrder.Models.PosTranFlowHD posTranFlowHD = new TorveTor.IModuleServices.CookbookOrder.Models.PosTranFlowHD()
                {
                    Account = foodInfo.Account,
                    CanSellDay = foodInfo.CanSellDay,
                    ChangePxFlag = foodInfo.ChangepxFlag,
                    DiscFlag = foodInfo.DiscFlag,
                    FlagGroup = foodInfo.FlagGroup,
                    FlowNo = currentFlowNo,
                    FoodType = foodInfo.FoodType,
                    Itemsize = foodInfo.ItemSize,
                    OperId = LoginUser.UserName,
                    FoodWareID = string.IsNullOrEmpty(foodInfo.WarehouseID) ? _wareHouse.WareHouseID : foodInfo.WarehouseID,
                    MemberPrice = foodInfo.MemberPrice,
                    PluName = foodInfo.FoodName,
                    PluNo = foodInfo.FoodNo,
                    InUse = "Y",
                    Posno = m.PosNo,
                    OperDate = DateTime.Now,
                    PrintFlag = foodInfo.PrintFlag,
                    PrintKitAndKC = foodInfo.PrintKitAndKC,
                    PrintName = foodInfo.PrinterName,
                    UnitName = this._units.Where(p => p.Unitno == foodInfo.UnitNo).Select(p => p.Unitname).FirstOrDefault() ?? "",
                    PrintNameBK = foodInfo.PrinterNameExt1,
                    PrintNameKC = foodInfo.PrinterNameExt2,
                    SalePrice = amt,
                    SaleQty = qty,
                    SaleMan = LoginUser.UserName,
                    DCMan = LoginUser.UserName,
                    OrgPrice = amt,
                    OrgUnitPrice =foodInfo.SalePrice1,
                    SaleAmt = amt,
                    SellWay = "A",
                    UnitPrice = foodInfo.SalePrice1 ?? 0,
                    DetailDefaultQty = defaultQty,
                    QuickFlag = quickFlag,
                    BcatNo = catInfo?.BCatNo,
                    ScatNo = catInfo?.SCatNo,
                    WarehouseID = _wareHouse.WareHouseID
                };

                // When _multipleTranflowNos is set, the same record is added once to each flow
                // number in the list. Only the last add's result is kept in serviceResult, and the
                // sold-out count is changed by qty once per flow number.
                if (_multipleTranflowNos != null)
                {
                    // The same record object is reused, so after the loop its FlowNo holds the
                    // last flow number in the list.
                    _multipleTranflowNos.ForEach(p => 
                    {
                        posTranFlowHD.FlowNo = p;
                        serviceResult = ServiceBase.StaticGetServiceByKey<TorveTor.IModuleServices.CookbookOrder.IPosTranFlowHDService>(key).AddSinglePosTranFlowHD(posTranFlowHD);
                    });
                    // With qty 2 and three flow numbers, this single call passes 6.
                    ServiceBase.StaticGetServiceByKey<TorveTor.IModuleServices.CookbookOrder.IFoodDisableService>(key).ModifySingleQty(posTranFlowHD.PluNo, (posTranFlowHD.SaleQty ?? 0) * _multipleTranflowNos.Count);
                }
                else 
                {
                    serviceResult = ServiceBase.StaticGetServiceByKey<TorveTor.IModuleServices.CookbookOrder.IPosTranFlowHDService>(key).AddSinglePosTranFlowHD(posTranFlowHD);
                    ServiceBase.StaticGetServiceByKey<TorveTor.IModuleServices.CookbookOrder.IFoodDisableService>(key).ModifySingleQty(posTranFlowHD.PluNo, posTranFlowHD.SaleQty ?? 0);
                }

                if (isFastFood) 
                {
                    TorveTor.IModuleServices.CookbookOrder.IPosTranOrderService posTranOrderService = ServiceBase.StaticGetService<TorveTor.IModuleServices.CookbookOrder.IPosTranOrderService>();
                    // Fast-food sales also record an order with status 0 under the shared quick
                    // flow number. The total is parsed from the ActualSaleAmt text of
                    // GetOrderTotal(true), so text that does not parse throws FormatException
                    // here, after the line has already been saved.
                    PosTranOrder posTranOrder = new PosTranOrder()
                    {
                        Account = _wareHouse.Account ?? 0,
                        WarehouseID = _wareHouse.WareHouseID,
                        Status = 0,
                        TranFlowNo = currentFlowNo,
                        TotalAmt = decimal.Parse(GetOrderTotal(true).ActualSaleAmt)
                    };
                    posTranOrderService.AddPosTranOrders(posTranOrder);
                }

                //执行客显
                Task.Factory.StartNew(() => {try { GuestShowed(foodInfo.SalePrice1.GetValueOrDefault().ToString(), "price"); } catch (Exception ex) { Log.Write(ex.ToString(), MessageType.EX, typeof(Program), ex); } });

                //使用小票通知
                if (_form != null)
                {
                    // The notification goes to the browser of Form1's inner form. The flag is
                    // inserted as bool text, so the script receives 'True' or 'False'.
                    var f = _form as Form1;
                    if (f._form != null)
                    {
                        f._form.Browser.ExecuteScriptAsync($"callNotifi('{isFastFood}')");
                    }
                }
                // This is reached only when every step above finished without throwing.
                ServiceBase.StaticGetService<IDownloadDataService>().IsTask = true;
            }
            catch (CommunicateException ex)
            {
                // Only CommunicateException is caught here, and it is thrown again, so every
                // failure, including the missing-item Exception, propagates to the caller.
                throw ex;
            }
        }

        /// <summary>
        /// 自动读取RFID卡并加入消费
        /// </summary>
        private void AutoReadCard()
        {
            // This local flag is sent to the page on each pass as "Y" or "N". Once set, it stays
            // true until a pass sees _timeWait equal to 0.
            bool isProductFood = false;
            while (true)
            {
                try
                {
                    // The Zpdev_TimeWait parameter is read again on every pass, so a change takes
                    // effect within a second. A missing parameter counts as 0, which means the
                    // flag is never set. Non-numeric text makes int.Parse throw, which lands in
                    // the 5-second wait.
                    int rfidReadLoopTime = int.Parse(ServiceBase.StaticGetService<ITsPosFenviZa>().GetTsPosInfoByParaName("Zpdev_TimeWait")?.ParaValue ?? "0");

                    ReadCard(true, false);
                    if (_timeWait == 0) { isProductFood = false; }
                    // The flag turns on at every nonzero multiple of the interval and never at
                    // count 0. With an interval of 5 it turns on when _timeWait is 5, 10, 15 and
                    // so on. The check runs before the increment below.
                    if (rfidReadLoopTime != 0 && _timeWait % rfidReadLoopTime == 0 && _timeWait != 0)
                    {
                        isProductFood = true;
                    }
                    // The counter is an instance field, so its value carries over from pass to
                    // pass and is not reset by this loop.
                    ++_timeWait;
                    if (_form != null)
                    {
                        var f = _form as Form1;
                        string s_isProductFood = isProductFood ? "Y" : "N";
                        // Because f is checked with ?., a _form that is not a Form1 skips the
                        // script call instead of throwing.
                        f?.Browser.ExecuteScriptAsync($"fastfood.loadTooltipAmt('{s_isProductFood}');");
                    }
                    Thread.Sleep(1000);
                }
                catch (Exception)
                {
                    // After any error the loop waits 5 seconds, then polls again in the same loop.
                    Thread.Sleep(5000);
                    continue;
                }
            }
        }

        /// <summary>
        /// Replaces the package line with the given id by the chosen alternative food. The old
        /// item's sold-out count is lowered by 1, a one-unit line priced at the alternative's
        /// change amount is written over the same id, and the new item's count is raised by 1.
        /// Unlike AddTranFlowHD it has no handler, so a non-numeric id or any service failure
        /// reaches the caller.
        /// </summary>
        public void EditPackageDetail(string id,string foodNo,bool isFastFood = false)
        {
            int defaultQty = 1;
            TorveTor.IModuleServices.CookbookOrder.Models.PosInfo posInfo = ServiceBase.StaticGetService<IPosFenviZa>().GetPosInfo();
            string key = posInfo.HkSvrFlag == "Y" ? "Secondary" : null;
           TorveTor.IModuleServices.CookbookOrder.Models.PosTranFlowHD posTranFlowHDSub = ServiceBase.StaticGetServiceByKey<TorveTor.IModuleServices.CookbookOrder.IPosTranFlowHDService>(key).GetPosTranFlowHDById(int.Parse(id));
           // Of the suit options returned for the line's suit number and this food, the first
           // whose ChangeFoodNo equals foodNo is used. When none matches, posSuitExt is null and
           // the price falls back to 0.
           TorveTor.IModuleServices.CookbookOrder.Models.FoodSuitExt posSuitExt = ServiceBase.StaticGetService<IFoodSuitExtService>().GetFoodSuitExts(posTranFlowHDSub.SuitNo, foodNo).Where(p => p.ChangeFoodNo == foodNo).FirstOrDefault();
            /*修改已点品项的数量*/
            ServiceBase.StaticGetServiceByKey<TorveTor.IModuleServices.CookbookOrder.IFoodDisableService>(key).ModifySingleQty(posTranFlowHDSub.PluNo,-1);//编辑品项-1
           TorveTor.IModuleServices.CookbookOrder.Models.FoodInfo foodInfo = ServiceBase.StaticGetService<IFoodFenviZa>().GetFoodInfoByNo(foodNo);
           TorveTor.IModuleServices.CookbookOrder.Models.FoodSCat catInfo = ServiceBase.StaticGetService<IFoodSCatService>().GetFoodSCatByNo(foodInfo.CatNo);

            if (this._units == null)
            {
                this._units = ServiceBase.StaticGetService<IUnitService>().GetUnit();
            }
            var currentFlowNo = _currentPosDeskInfo?.TranFlowno;
            string quickFlag = "N";
            // This uses the same fast-food flow number selection as AddTranFlowHD and shares its
            // _quickFlowNo cache.
            if (isFastFood) 
            {
                if (_quickFlowNo == null)
                {
                    List<TorveTor.IModuleServices.CookbookOrder.Models.PosTranFlowHD> posTranFlowHdList = ServiceBase.StaticGetServiceByKey<TorveTor.IModuleServices.CookbookOrder.IPosTranFlowHDService>(key).GetPosTranFlowHDByQuickFlag();
                    currentFlowNo = posTranFlowHdList.Count == 0 ? ServiceBase.StaticGetService<TorveTor.IModuleServices.CookbookOrder.IBasicFenviZa>().GetTranFlowNo() : posTranFlowHdList.FirstOrDefault().FlowNo;
                    _quickFlowNo = currentFlowNo;
                }
                else 
                {
                    currentFlowNo = _quickFlowNo;
                }
                quickFlag = "Y";
            }
            // The replacement line always has quantity 1 and FoodType "M". Every price field is
            // set to the change amount: a change amount of 3.50 gives a unit price, original
            // price, sale price and sale amount of 3.50 each.
            decimal exDQty = 1 ;
            decimal amt = posSuitExt?.ChangeAmt ?? 0;
            TorveTor.IModuleServices.CookbookOrder.Models.PosTranFlowHD posTranFlowHD = new TorveTor.IModuleServices.CookbookOrder.Models.PosTranFlowHD()
            {
                Account = foodInfo.Account,
                CanSellDay = foodInfo.CanSellDay,
                ChangePxFlag = foodInfo.ChangepxFlag,
                DiscFlag = foodInfo.DiscFlag,
                FlagGroup = foodInfo.FlagGroup,
                FlowNo = currentFlowNo,
                FoodType = "M",
                Itemsize = foodInfo.ItemSize,
                OperId = LoginUser.UserName,
                FoodWareID = string.IsNullOrEmpty(foodInfo.WarehouseID) ? _wareHouse.WareHouseID : foodInfo.WarehouseID,
                MemberPrice = foodInfo.MemberPrice,
                PluName = foodInfo.FoodName,
                PluNo = foodInfo.FoodNo,
                InUse = "Y",
                Posno = posInfo.PosNo,
                OperDate = DateTime.Now,
                PrintFlag = foodInfo.PrintFlag,
                PrintKitAndKC = foodInfo.PrintKitAndKC,
                PrintName = foodInfo.PrinterName,
                UnitName = this._units.Where(p => p.Unitno == foodInfo.UnitNo).Select(p => p.Unitname).FirstOrDefault() ?? "",
                PrintNameBK = foodInfo.PrinterNameExt1,
                PrintNameKC = foodInfo.PrinterNameExt2,
                SalePrice = amt,
                SaleQty = exDQty,
                SaleMan = LoginUser.UserName,
                DCMan = LoginUser.UserName,
                OrgPrice = amt,
                OrgUnitPrice = amt,
                SaleAmt = amt,
                SellWay = "A",
                UnitPrice = amt,
                DetailDefaultQty = defaultQty,
                QuickFlag = quickFlag,
                BcatNo = catInfo?.BCatNo,
                ScatNo = catInfo?.SCatNo,
                WarehouseID = _wareHouse.WareHouseID,
            };
            // The record is written to the existing id instead of being added as a new line. The
            // +1 count change that follows matches the -1 applied to the old item above.
            ServiceBase.StaticGetServiceByKey<TorveTor.IModuleServices.CookbookOrder.IPosTranFlowHDService>(key).EditPackagePosTranFlowHD(int.Parse(id), posTranFlowHD);
            ServiceBase.StaticGetServiceByKey<TorveTor.IModuleServices.CookbookOrder.IFoodDisableService>(key).ModifySingleQty(posTranFlowHD.PluNo, posTranFlowHD.SaleQty ?? 0);
        }
    }
}
