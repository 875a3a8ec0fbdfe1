/*
 * Desk, coupon and order-total operations that the web front end calls, mostly returning JSON
 * strings built from ServiceResult or anonymous objects. Most methods first read the POS info and
 * pick a service key, "Secondary" when HkSvrFlag is "Y" and null otherwise, then resolve keyed
 * services with it. The methods share instance state: SetCurrentPosDeskInfo fills
 * _currentPosDeskInfo and clears the merge selection that SetMultipleTranFlow stores, and
 * UseCoupon and SetWholeRemark read that current desk for dine-in orders. Several methods turn a
 * CommunicateException into a failure result, and the methods that change data set
 * IDownloadDataService.IsTask to true afterwards.
 */
using CefSharp;
using CalraRel.Core.Common.ServicesException;
using TorveTor.Core.Common;
using TorveTor.IModuleServices.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder.Models;
using TorveTor.IModuleServices.DataSync;
using Coupon = TorveTor.IModuleServices.DataSync.Models.Coupon;
using CouponInfo = TorveTor.IModuleServices.DataSync.Models.CouponInfo;
using TorveTor.WebUI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace TorveTor.Events
{
    /// <summary>
    /// 前端界面的各类事件
    /// </summary>
    public partial class FormEvents
    {
        /// <summary>
        /// 使用优惠券
        /// </summary>
        /// <param name="jsonData">优惠券列表的json数据</param>
        /// <param name="isFastFood">1.快餐标记 0.正餐</param>
        /// <returns>优惠券使用状态</returns>
        public string UseCoupon(string jsonData, bool isFastFood = true)
        {
            int num = 1;//汇率
            // A JSON literal null gives a null list, and the foreach below then throws a
            // NullReferenceException, which the CommunicateException handler does not catch.
            List<Coupon> coupons = Newtonsoft.Json.JsonConvert.DeserializeObject<List<Coupon>>(jsonData);
            // Declared outside the try so the catch message can include the address; it stays
            // empty if GetPosInfo itself fails.
            string ip = "";
            try
            {
                var info = ServiceBase.StaticGetService<IPosFenviZa>().GetPosInfo();
                ip = info.IpAddress;
                string key = info.HkSvrFlag == "Y" ? "Secondary" : null;
                // Starts as failed, so an empty coupon list returns IsSucceed false without
                // writing anything.
                ServiceResult res = new ServiceResult() { IsSucceed = false };
                // Fast food uses _quickFlowNo; dine-in needs _currentPosDeskInfo to have been set
                // by SetCurrentPosDeskInfo.
                string flowNo = isFastFood ? _quickFlowNo : _currentPosDeskInfo.TranFlowno;
                // The loop reads payType.PayNo for every coupon, so a payment whose NetPay matches
                // must be configured before any coupon can be recorded.
                Payment payType = (_payments.Where(p => p.NetPay == "yccp")).FirstOrDefault();
                foreach (var coupon in coupons)
                {
                    // A cpType other than N, D or G leaves the price at 0, and a zero-amount
                    // payment row is still written.
                    decimal couponPrice = 0;
                    if (coupon.CouponInfo.cpType == "N")
                    {
                        // Type N is a fixed amount taken directly from cpAmt.
                        couponPrice = coupon.CouponInfo.cpAmt;
                    }
                    if (coupon.CouponInfo.cpType == "D")
                    {
                        var orderTotal = GetOrderTotal(isFastFood);
                        decimal actualSaleAmt = 0;
                        decimal.TryParse(orderTotal.ActualSaleAmt, out actualSaleAmt);
                        // Type D is a percentage of the actual sale total, fetched again for each
                        // coupon: ActualSaleAmt "200" with cpAmt 15 gives 200 * 0.15 = 30. A total
                        // that does not parse counts as 0.
                        couponPrice = actualSaleAmt * (coupon.CouponInfo.cpAmt / 100);
                    }
                    if (coupon.CouponInfo.cpType == "G")
                    {
                        var total = GetOrderTotal(isFastFood);
                        var foodInfo = ServiceBase.StaticGetService<IFoodFenviZa>().GetFoodInfoByNo(coupon.CouponInfo.cpFoodNo);
                        // Type G prices one free dish: SalePrice1, or 0 when the dish number is
                        // unknown.
                        couponPrice = foodInfo == null ? 0 : foodInfo.SalePrice1.GetValueOrDefault();
                        // When a member is attached, a non-zero MemberPrice replaces SalePrice1; a
                        // MemberPrice of 0 keeps the sale price.
                        couponPrice = _currentMbInfo != null ? (foodInfo == null ? 0 : foodInfo.MemberPrice.GetValueOrDefault() == 0 ? couponPrice : foodInfo.MemberPrice.GetValueOrDefault()) : couponPrice;
                        // Adds up the ordered quantity across every detail row with this dish
                        // number.
                        decimal num1 = _posTranFlowHDs.Where(p => p.PluNo == coupon.CouponInfo.cpFoodNo).Sum(p => p.SaleQty.GetValueOrDefault());
                        // Caps the quantity at the coupon's cpFoodQty: 3 ordered with a limit of 2
                        // gives 2, so a price of 18 becomes 36.
                        num1 = num1 > coupon.CouponInfo.cpFoodQty ? coupon.CouponInfo.cpFoodQty : num1;
                        couponPrice = couponPrice * num1;
                    }
                    // CoinNo carries the coupon barcode, and CoinRate is the fixed rate of 1 from
                    // num.
                    PosTranPayHD entity = new PosTranPayHD
                    {
                        Account = _wareHouse.Account.GetValueOrDefault(),
                        WarehouseID = _wareHouse.WareHouseID,
                        Flowno = flowNo,
                        CoinNo = coupon.BarCode,
                        PayWay = payType.PayNo,
                        SellWay = "A",
                        OperId = LoginUser.UserName,
                        PayAmt = couponPrice,
                        CoinRate = num,
                        CoinName = coupon.CouponInfo.cpName,
                        CanModify = "Y",//标识是否现金结算
                        OperDate = DateTime.Now,
                        IsDirectDisc = "N",
                        HaveServiceAmt = "N",
                        IsScanCode = "N",
                        VipNo = _currentMbInfo?.MbCardNo
                    };
                    // The coupon is marked used for this flow first; the payment row is written
                    // only when that succeeds.
                    var useRes = (ServiceResult)ServiceBase.StaticGetService<IBasicDataPackageService>().UseCoupon(coupon.BarCode, flowNo);
                    if (!useRes.IsSucceed)
                    {
                        // Processing stops at the first failure, and rows already written for
                        // earlier coupons remain.
                        res.IsSucceed = false;
                        break;
                    }

                    else
                    {
                        // AddSinglePosTranPayHD returns a count, and a value above 0 counts as
                        // success.
                        int resa = ServiceBase.StaticGetServiceByKey<IPosTranPayHDService>(key).AddSinglePosTranPayHD(entity);
                        res.IsSucceed = resa > 0;
                        if (!res.IsSucceed)
                        {
                            break;
                        }
                    }
                }

                // When nothing fails, the result reflects the last coupon processed.
                return Newtonsoft.Json.JsonConvert.SerializeObject(res);
            }
            catch (CommunicateException)
            {
                // Reports connection failure as ErrorCode 404 with the address read before the
                // failure.
                return Newtonsoft.Json.JsonConvert.SerializeObject(new ServiceResult() { IsSucceed = false, ErrorCode = 404, Message = "无法连接到远程云主机[" + ip + "]" });
            }
        }
        /// <summary>
        /// 获取该本地分店下的所有餐厅信息
        /// </summary>
        /// <returns>所有餐厅的json数据</returns>
        public string GetPosRoomInfos()
        {
            // Has no try block, so service exceptions reach the caller.
            ServiceResult<List<PosRoomInfo>> result = new ServiceResult<List<PosRoomInfo>>() { IsSucceed = true };
            var infos = ServiceBase.StaticGetService<IPosRoomFenviZa>().GetPosRoomInfos();
            result.Entity = infos;
            return Newtonsoft.Json.JsonConvert.SerializeObject(result);
        }
        /// <summary>
        /// 获取主页右上角的人数和金额
        /// </summary>
        /// <returns>人数及金额的json数据</returns>
        public string GetPosTotal()
        {
            ServiceResult<bool> res = new ServiceResult<bool>() { IsSucceed = true };
            try
            {
                var info = ServiceBase.StaticGetService<IPosFenviZa>().GetPosInfo();
                string key = info.HkSvrFlag == "Y" ? "Secondary" : null;
                // Returns the desk list used below for both the desk count and the open flow
                // numbers.
                var deskInfo = ServiceBase.StaticGetServiceByKey<IPosDeskFenviZa>(key).GetPosDeskInfoByRoomNo("");
                if (deskInfo != null)
                {
                    var tranflows = ServiceBase.StaticGetServiceByKey<IPosTranFlowHDService>(key).GetPosTranFlowHD();
                    // Desks that are not in use may contribute null or empty flow numbers here.
                    var flowNos = deskInfo.Select(p => p.TranFlowno).ToList();//使用中的订单编号
                    if (tranflows.Count() > 0)
                    {
                        // Keeps only flows that belong to a desk in the list or are marked as
                        // quick orders.
                        tranflows = tranflows.Where(p => flowNos.Contains(p.FlowNo) || p.QuickFlag == "Y").ToList();
                    }
                    // Runs on a separate task so the totals return without waiting; it reads
                    // tranflows as filtered above.
                    Task.Factory.StartNew((() =>
                    {
                        var ids = tranflows.Where(p => !((IList<string>)flowNos).Contains(p.FlowNo) && p.QuickFlag == "N").Select(p => p.Id).ToArray();
                        if (ids.Length > 0)
                        {
                            ServiceBase.StaticGetServiceByKey<IPosTranFlowHDService>(key).DeletePosTranFlowHDByUnconfirmed();
                        }
                    }));
                    //已使用的餐台数量，未提交与未结算的储值金额
                    var totolTran = tranflows.Where(p => flowNos.Contains(p.FlowNo) && (!string.IsNullOrEmpty(p.FlowNo))).Sum(p => p.SellWay == "A" ? p.SaleAmt : (p.SellWay == "B" || p.SellWay == "D" ? -p.SaleAmt : 0));
                    // personNum counts the desks that have a flow number, not the number of
                    // guests.
                    return Newtonsoft.Json.JsonConvert.SerializeObject(new { personNum = deskInfo.Count(p => !string.IsNullOrEmpty(p.TranFlowno)), price = totolTran });
                }
                // Without desk data the method returns a null string rather than JSON.
                return null;
            }
            catch (CommunicateException ex)
            {
                res.IsSucceed = false;
                res.Message = ex.Message;
                // On connection failure the front end receives zeros; res is filled but not
                // returned.
                return Newtonsoft.Json.JsonConvert.SerializeObject(new { personNum = 0, price = 0 });
            }

        }
        /// <summary>
        /// 并台
        /// </summary>
        /// <param name="nos">要并的台号</param>
        /// <param name="isPay">并台后是否结账</param>
        /// <returns>并台是否成功</returns>
        public string SetMultipleTranFlow(string nos, bool isPay = false)
        {
            string ip = "";
            try
            {
                // The comma-separated input is passed as-is to GetPosDeskInfoByNos, so an empty
                // string yields one empty entry.
                string[] flowNos = nos.Split(',');
                // Resets the list before the remote calls, so a failure leaves an empty selection
                // behind.
                _multipleTranflowNos = new List<string>();
                PosInfo posInfo= ServiceBase.StaticGetService<IPosFenviZa>().GetPosInfo();
                ip = posInfo.IpAddress;
                string key = posInfo.HkSvrFlag == "Y" ? "Secondary" : null;
                ServiceResult res = new ServiceResult<bool>() { IsSucceed = true };
                var deskInfos = ServiceBase.StaticGetServiceByKey<IPosDeskFenviZa>(key).GetPosDeskInfoByNos(flowNos);

                // Only records the pay flag and the flow numbers of the chosen desks; no merge is
                // written here.
                _isPay = isPay;
                _multipleTranflowNos.AddRange(deskInfos.Select(p => p.TranFlowno).ToList());
                // Sets the background flag after the merge selection has been recorded.
                ServiceBase.StaticGetService<IDownloadDataService>().IsTask = true;
                return Newtonsoft.Json.JsonConvert.SerializeObject(new ServiceResult<List<PosDeskInfo>>() { IsSucceed = true });
            }
            catch (CommunicateException)
            {

                return Newtonsoft.Json.JsonConvert.SerializeObject(new ServiceResult<List<PosDeskInfo>>() { IsSucceed = false, ErrorCode = 404, Message = "无法连接到远程云主机[" + ip + "]" });
            }


        }
        /// <summary>
        /// 获取门店信息
        /// </summary>
        /// <returns>门店信息</returns>
        public PosInfo GetPosInfo()
        {
            // Queries the service again on every call; nothing is cached.
            return ServiceBase.StaticGetService<IPosFenviZa>().GetPosInfo();
        }
        /// <summary>
        /// 使用餐台
        /// </summary>
        /// <param name="deskNo">餐台编号</param>
        /// <param name="num">餐台使用人数</param>
        /// <returns></returns>
        public string UseOccupyDesk(string deskNo, int num)
        {
           
            ServiceResult<bool> res = new ServiceResult<bool>() { IsSucceed = true };
            try
            {
                PosInfo posInfo= ServiceBase.StaticGetService<IPosFenviZa>().GetPosInfo();
                string key = posInfo.HkSvrFlag == "Y" ? "Secondary" : null;
                // Occupies the desk, then reloads it to get the flow number that the opening-fee
                // rows attach to.
                var deskRes = ServiceBase.StaticGetServiceByKey<IPosDeskFenviZa>(key).UseOccupyDesk(deskNo, num);
                PosDeskInfo deskInfo = ServiceBase.StaticGetServiceByKey<IPosDeskFenviZa>(key).GetPosDeskInfoByNo(deskNo);
                //获取自动添加开台费设置
                string autoAdd = ServiceBase.StaticGetService<IScFenviZa>().GetPvalueByName("AutoDoCustPlu");
                //加开台费后，台号会显示已使用，但无流水账，
                string[] costPlus = new string[] { };
                // Any setting value other than "N", including null, adds opening-fee dishes.
                if (autoAdd != "N")
                {
                    //开台费菜品编号数组
                    costPlus = ServiceBase.StaticGetService<IScFenviZa>().GetPvalueByName("CustPluNo").Split(',');
                    //开台费菜品信息
                    var costFoods = ServiceBase.StaticGetService<IFoodFenviZa>().GetFoodInfoByNos(costPlus.ToList());
                    //开台费菜品类型信息
                    var costSCats = ServiceBase.StaticGetService<IFoodSCatService>().GetFoodSCatByNos(costFoods.Select(p => p.CatNo).ToList());
                    //开台费新餐台流水信息
                    List<PosTranFlowHD> posTranFlowHDs = new List<PosTranFlowHD>();
                    // Units are loaded once and kept in _units for later calls.
                    if (_units == null)
                    {
                        _units = ServiceBase.StaticGetService<IUnitService>().GetUnit();
                    }
                    //添加餐台流水
                    foreach (var foodInfo in costFoods)
                    {
                        //获取单位名称
                        var unit = _units.Where(p => p.Unitno == foodInfo?.UnitNo)?.FirstOrDefault();
                        //获取分类编号
                        var cat = costSCats.Where(p => p.SCatNo == foodInfo?.CatNo)?.FirstOrDefault();
                        //开台费菜品数量
                        int costNum = autoAdd == "D" ? 1 : num;
                        // Line total rounded to 2 places: mode D gives quantity 1, otherwise the
                        // quantity is the guest count, so price 5 with 4 guests gives 20. The same
                        // value fills SalePrice, SaleAmt and OrgPrice, while UnitPrice stays per
                        // unit.
                        decimal uPrice = Math.Round(costNum * foodInfo.SalePrice1.GetValueOrDefault(), 2);
                        posTranFlowHDs.Add(new PosTranFlowHD
                        {
                            Account = posInfo.Account,
                            WarehouseID = posInfo.WarehouseID,
                            PluNo = foodInfo.FoodNo,
                            FlowNo = deskInfo.TranFlowno,
                            PluName = foodInfo.FoodName,
                            FoodType = foodInfo.FoodType,
                            Itemsize = foodInfo.ItemSize,
                            CanSellDay = foodInfo.CanSellDay,
                            ChangePxFlag = foodInfo.ChangepxFlag,
                            DiscFlag = foodInfo.DiscFlag,
                            FlagGroup = foodInfo.FlagGroup,
                            MemberPrice = foodInfo.MemberPrice,
                            UnitName = unit?.Unitname,
                            SellWay = "A",
                            SaleQty = costNum,
                            SalePrice = uPrice,
                            ItemSeq = 0,
                            SaleAmt = uPrice,
                            BcatNo = cat?.BCatNo,
                            ScatNo = cat?.SCatNo,
                            PrintKitAndKC = foodInfo.PrintKitAndKC,
                            PrintName = foodInfo.PrinterName,
                            OrgPrice = uPrice,
                            OrgUnitPrice = foodInfo.SalePrice1.GetValueOrDefault(),
                            UnitPrice = foodInfo.SalePrice1.GetValueOrDefault(),
                            DetailDefaultQty = 1,
                            PrintNameBK = foodInfo.PrinterNameExt1,
                            PrintNameKC = foodInfo.PrinterNameExt2,
                            Status = 0
                        });
                    }
                    //添加餐桌明细表
                    ServiceBase.StaticGetServiceByKey<IPosTranFlowHDService>(key).AddPosTranFlowHD(posTranFlowHDs);
                }
                // Set after both the desk occupation and any opening-fee rows.
                ServiceBase.StaticGetService<IDownloadDataService>().IsTask = true;
                // Only the desk occupation result is returned; the fee insertion does not affect
                // it.
                res.Entity = deskRes;
                return Newtonsoft.Json.JsonConvert.SerializeObject(res);
            }
            catch (CommunicateException ex)
            {
                res.IsSucceed = false;
                res.Message = ex.Message;
                return Newtonsoft.Json.JsonConvert.SerializeObject(res);
            }
        }
        /// <summary>
        /// 设置当前选中餐台
        /// </summary>
        /// <param name="deskNo">餐台编号</param>
        /// <returns></returns>
        public string SetCurrentPosDeskInfo(string deskNo)
        {
            
            ServiceResult res = new ServiceResult() { IsSucceed = true };
            try
            {
                var info = ServiceBase.StaticGetService<IPosFenviZa>().GetPosInfo();
                string key = info.HkSvrFlag == "Y" ? "Secondary" : null;
                // The stored desk is read later by UseCoupon and SetWholeRemark for dine-in
                // orders.
                var deskInfo = ServiceBase.StaticGetServiceByKey<IPosDeskFenviZa>(key).GetPosDeskInfoByNo(deskNo);
                _currentPosDeskInfo = deskInfo;
                // For linked desks, the names of all desks sharing LinkFlowNo are joined with
                // commas; otherwise _LinkDeskName keeps its earlier value.
                if (!string.IsNullOrEmpty(deskInfo.LinkFlowNo))
                {
                    List<string> deskName = new List<string>();
                   var deskInfos= ServiceBase.StaticGetServiceByKey<IPosDeskFenviZa>(key).GetDeskInfoByLinkFlowNo(deskInfo.LinkFlowNo);
                    foreach(PosDeskInfo d in deskInfos)
                    {
                        deskName.Add(d.DeskName);
                    }
                    _LinkDeskName = string.Join(",", deskName);

                }
                // Selecting a desk discards any merge selection stored by SetMultipleTranFlow.
                _multipleTranflowNos = null;
                if (_form != null)
                {
                    var r = _form as Form1;
                    if (r._form != null)
                    {
                        // Calls callNotifi('false') in the nested form's browser after the
                        // selection.
                        r._form.Browser.ExecuteScriptAsync("callNotifi('false')");
                    }

                }
                return Newtonsoft.Json.JsonConvert.SerializeObject(res);
            }
            catch (CommunicateException ex)
            {
                res.IsSucceed = false;
                res.Message = ex.Message;
                return Newtonsoft.Json.JsonConvert.SerializeObject(res);
            }
        }
        /// <summary>
        /// 设置整单口味
        /// </summary>
        /// <param name="flowNo">流水编号</param>
        /// <param name="tasteList">口味列表数组</param>
        /// <param name="isFastFood">快餐标记</param>
        /// <returns>设置是否成功</returns>
        public string SetWholeRemark(string flowNo, string tasteList, bool isFastFood = false)
        {
            // Has no try block, so a CommunicateException reaches the caller.
            var info = ServiceBase.StaticGetService<IPosFenviZa>().GetPosInfo();
            string key = info.HkSvrFlag == "Y" ? "Secondary" : null;
            ServiceResult<bool> res = new ServiceResult<bool>() { IsSucceed = true };
            bool resa = true;
            // tasteList must be a JSON string array. Dine-in remarks go through the desk service
            // and fast-food remarks through the order service.
            if (!isFastFood)
            {
                resa = ServiceBase.StaticGetServiceByKey<IPosDeskFenviZa>(key).SetWholeRemark(flowNo, Newtonsoft.Json.JsonConvert.DeserializeObject<string[]>(tasteList));
            }
            else
            {
                resa = ServiceBase.StaticGetServiceByKey<IPosTranOrderService>(key).SetWholeRemark(flowNo, Newtonsoft.Json.JsonConvert.DeserializeObject<string[]>(tasteList));
            }
            res.Entity = resa;
            if (resa && !isFastFood)
            {
                // Reloads the current desk by its own DeskNo, not the flowNo argument, so the
                // cached desk shows the new remark.
                _currentPosDeskInfo = ServiceBase.StaticGetServiceByKey<IPosDeskFenviZa>(key).GetPosDeskInfoByNo(_currentPosDeskInfo.DeskNo);
            }
            // The background flag is set even when the remark update failed.
            ServiceBase.StaticGetService<IDownloadDataService>().IsTask = true;
            return Newtonsoft.Json.JsonConvert.SerializeObject(res);
        }

    }
}
