/*
 * Implements point-of-sale handlers on the form event class that return plain strings or
 * JSON-serialized ServiceResult objects: rounding a subtotal amount by a configured mode, reading
 * payment, set-meal and sell-way data, creating a new transaction flow from an existing one, and
 * reversing a checked-out order. Services are resolved through the static service locator.
 * GenerateTranFlow and OrderAntiCheckout pick the "Secondary" service key when the terminal's
 * HkSvrFlag is "Y". Several partial-class fields hold state between calls: the payment-header
 * tuple, the unit list and the per-terminal parameter dictionary act as caches, and
 * GenerateTranFlow refreshes the desk, quick-flow and flow-header fields.
 */
using Newtonsoft.Json;
using TorveTor.Core.Common;
using TorveTor.IModuleServices.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder.Models;
using TorveTor.Print;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using static TorveTor.Core.Common.ServiceBase;

namespace TorveTor.Events
{
    /// <summary>
    /// 窗体事件转发
    /// </summary>
    public partial class FormEvents
    {
        /// <summary>
        /// 小计金额
        /// </summary>
        public string subTotal(string amt)
        {
            // The rounding mode comes from the RoundOptionExt terminal parameter, read on every
            // call; any value other than "1" to "6" returns the amount unchanged.
            var roundOptionExt = StaticGetService<ITsPosFenviZa>().GetTsPosInfoByParaName("RoundOptionExt").ParaValue;
            // Splitting on '.' puts the whole part at index 0 and the fraction digits at index 1;
            // an amount with no '.' falls through and returns unchanged at the end.
            var smallLenth = amt.Split('.');
            if (smallLenth.Length >= 2)
            {
                switch (roundOptionExt)
                {
                    // Mode 1 rounds to the tenth by the second fraction digit: "12.35" goes
                    // through Math.Round and becomes "12.4", while "12.34" keeps its first digit
                    // and becomes "12.30".
                    case "1": //四舍五入到角
                        if (smallLenth[1].Length >= 2)
                        {
                            if (smallLenth[1] [1]>= '5')//分向角进位
                            {
                                return Math.Round(decimal.Parse(amt), 1, MidpointRounding.AwayFromZero).ToString();
                            }
                            // Zeros the second fraction digit in place without carrying; a
                            // one-digit fraction such as "12.3" skips this and returns as is.
                            smallLenth[1] = smallLenth[1].Remove(1, 1);
                            smallLenth[1] = smallLenth[1].Insert(1, "0");
                        }
                        return string.Join(".", smallLenth);


                    // Mode 2 rounds to the whole unit by the first fraction digit: "12.56" becomes
                    // "13", while "12.34" has its fraction replaced and becomes "12.00".
                    case "2"://四舍五入到元
                        if (smallLenth[1].Length >= 1)
                        {
                            if (smallLenth[1][0] >= '5')//角向圆进位
                            {
                                
                                return Math.Round(decimal.Parse(amt), MidpointRounding.AwayFromZero).ToString();
                            }
                            // Removing at most two characters keeps Remove from running past a
                            // one-digit fraction, so "12.3" becomes "12.00".
                            smallLenth[1] = smallLenth[1].Remove(0, Math.Min(2, smallLenth[1].Length));
                            smallLenth[1] = smallLenth[1].Insert(0, "0");
                            smallLenth[1] = smallLenth[1].Insert(1, "0");
                        }
                        return string.Join(".", smallLenth);
                    // Mode 3 truncates to the tenth with no carry: "12.37" becomes "12.30".
                    case "3"://舍元保角
                        if (smallLenth[1].Length >= 2)
                        {
                            smallLenth[1] = smallLenth[1].Remove(1, 1);
                            smallLenth[1] = smallLenth[1].Insert(1, "0");
                        }
                        return string.Join(".", smallLenth);
                    // Mode 4 returns only the whole part, so "12.78" gives "12" with no carry.
                    case "4":// 舍角
                        if (smallLenth[1].Length >= 1)
                        {
                            smallLenth[1] = smallLenth[1].Remove(0, Math.Min(2, smallLenth[1].Length));
                            smallLenth[1] = smallLenth[1].Insert(0, "0");
                            smallLenth[1] = smallLenth[1].Insert(1, "0");
                        }
                        return smallLenth[0];


                    // Mode 5 snaps to .00, .50 or the next whole unit by the first fraction digit:
                    // "12.05" gives "12.00", "12.34" and "12.59" give "12.50", and "12.70" is
                    // ceiled to "13".
                    case "5": // 四舍五入到元或伍角
                        if (smallLenth[1].Length >= 1)
                        {
                            if (smallLenth[1][0] == '0')
                            {
                                smallLenth[1] = smallLenth[1].Remove(0, Math.Min(2, smallLenth[1].Length));
                                smallLenth[1] = smallLenth[1].Insert(0, "0");
                                smallLenth[1] = smallLenth[1].Insert(1, "0");
                            }
                            else if (smallLenth[1][0] <= '5')//分向角进位
                            {

                                smallLenth[1] = smallLenth[1].Remove(0, Math.Min(2, smallLenth[1].Length));
                                smallLenth[1] = smallLenth[1].Insert(0, "5");
                                smallLenth[1] = smallLenth[1].Insert(1, "0");
                            }
                            else
                            {
                                return Math.Ceiling(decimal.Parse(amt)).ToString();//角向圆进位
                            }
                        }
                        return string.Join(".", smallLenth);


                    // Mode 6 ceils any amount that has fraction digits, so "12.01" gives "13".
                    case "6": // 进到下个元
                        if (smallLenth[1].Length >= 1)
                        {
                            return Math.Ceiling(decimal.Parse(amt)).ToString();
                        }
                        return string.Join(".", smallLenth);

                    default:
                        return amt;
                }
            }

            return amt;

        }

        /// <summary>
        /// 根据流水号获取当前交易支付内容
        /// </summary>
        /// <param name="flowNo"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        public List<PosTranPayHD> GetPosTranPayHDByFlowNo(string flowNo, string key)
        {
            // A null flow number returns a new empty list without reading or updating the cache.
            if (flowNo == null)
            {
                return new List<PosTranPayHD>();
            }
            // The tuple caches the last loaded list with its load time and reloads only once it is
            // more than one second old; the cache is not keyed by flowNo or key, so a call within
            // that second returns the earlier list whatever arguments it gets.
            if (_posTranPayHD == null || (DateTime.Now - _posTranPayHD.Item2).TotalSeconds > 1)
            {
                _posTranPayHD = new Tuple<List<PosTranPayHD>, DateTime>(StaticGetServiceByKey<IPosTranPayHDService>(key).GetPosTranPayHDByFlowNo(flowNo), DateTime.Now);
            }
            return _posTranPayHD.Item1;
        }
        
        /// <summary>
        /// 获取套菜扩展信息
        /// </summary>
        /// <param name="suitNo"></param>
        /// <param name="foodNo"></param>
        /// <returns></returns>
        public string GetFoodSuitExts(string suitNo, string foodNo)
        {
            // Wraps whatever the set-meal extension service returns in a result marked as
            // succeeded and returns it as JSON; this method builds no failure result itself.
            var result = new ServiceResult<List<FoodSuitExt>>() { IsSucceed = true };
            var suits = StaticGetService<IFoodSuitExtService>().GetFoodSuitExts(suitNo, foodNo);
            result.Entity = suits;
            return JsonConvert.SerializeObject(result);
        }

        /// <summary>
        /// 生成交易流水
        /// </summary>
        /// <param name="flowNo">当前volist里面</param>
        /// <returns></returns>
        public string GenerateTranFlow(string flowNo)
        {
            // Declared outside the try so the catch can name the host; it stays empty if the
            // connection fails before the terminal info is read.
            string ip = "";
            try
            {
                var result = new ServiceResult() { IsSucceed = true };
                // Payments are looked up by return flow number, while the order lines come from
                // the flow number itself.
                var currentPayitems =
                    StaticGetService<IPosTranpayService>().GetPosTranPayByRtnFlowNo(flowNo);
                // A new transaction flow number that every new header row and the desk record
                // receive.
                var selectedTranFlowNo = StaticGetService<IBasicFenviZa>().GetTranFlowNo();
                var tranflows =
                    StaticGetService<IPosTranflowService>()
                        .GetPosTranFlowByFlowNo(flowNo);

                var pluNos = tranflows.Select(p => p.Pluno).ToList();


                var tsPosInfo = StaticGetService<IPosFenviZa>().GetPosInfo();
                ip = tsPosInfo.IpAddress;
                // Desk and flow-header services are resolved under "Secondary" when HkSvrFlag is
                // "Y", otherwise under the default registration.
                string key = tsPosInfo.HkSvrFlag == "Y" ? "Secondary" : null;
                var foodinfos = StaticGetService<IFoodFenviZa>().GetFoodInfoByNos(pluNos);

                // The unit list is loaded on first use and kept in the shared field for all later
                // calls.
                if (_units == null)
                {
                    _units = StaticGetService<IUnitService>().GetUnit();
                }


                var currentPos = StaticGetService<IPosFenviZa>().GetPosInfo();

                var foodCats =
                    StaticGetService<IFoodSCatService>().GetFoodSCatByNos(foodinfos.Select(p => p.CatNo).ToList());

                var newTranFlows = new List<PosTranFlowHD>();
                string deskno = "";


                // Each order line becomes one header row built mostly from its food record; all
                // prices come from SalePrice1, 0 when unset, quantity, amount and discounts come
                // from the line, and an empty food warehouse falls back to the shared _wareHouse
                // ID. deskno ends as the desk of the last line.
                foreach (var flow in tranflows)
                {
                    deskno = flow.Deskno;
                    var foodInfo = foodinfos.Where(p => p.FoodNo == flow.Pluno).FirstOrDefault();
                    // A missing category leaves BcatNo and ScatNo null through the ?. accesses
                    // below.
                    var foodCat = foodCats.Where(p => p.SCatNo == foodInfo.CatNo).FirstOrDefault();


                    newTranFlows.Add(new PosTranFlowHD()
                    {
                        Account = flow.Account,
                        CanSellDay = foodInfo.CanSellDay,
                        ChangePxFlag = foodInfo.ChangepxFlag,
                        DiscFlag = foodInfo.DiscFlag,
                        FlagGroup = foodInfo.FlagGroup,
                        FlowNo = selectedTranFlowNo,
                        FoodType = foodInfo.FoodType,
                        Itemsize = foodInfo.ItemSize,
                        OperId = LoginUser.UserName,
                        Uploadflag = "N",
                        FoodWareID =
                             string.IsNullOrEmpty(foodInfo.WarehouseID) ? _wareHouse.WareHouseID : foodInfo.WarehouseID,

                        SaleMan = LoginUser.UserName,
                        DCMan = LoginUser.UserName,
                        MemberPrice = foodInfo.MemberPrice,
                        PluName = foodInfo.FoodName,
                        PluNo = foodInfo.FoodNo,
                        Posno = currentPos.PosNo,
                        OperDate = DateTime.Now,
                        PrintFlag = foodInfo.PrintFlag,
                        PrintKitAndKC = foodInfo.PrintKitAndKC,
                        PrintName = foodInfo.PrinterName,
                        UnitName = _units.Where(p => p.Unitno == foodInfo.UnitNo).Select(p => p.Unitname).FirstOrDefault() ?? "",
                        PrintNameBK = foodInfo.PrinterNameExt1,
                        PrintNameKC = foodInfo.PrinterNameExt2,
                        SalePrice = foodInfo.SalePrice1.GetValueOrDefault(),
                        SaleQty = flow.SaleQty,
                        OrgPrice = foodInfo.SalePrice1.GetValueOrDefault(),
                        OrgUnitPrice = foodInfo.SalePrice1.GetValueOrDefault(),
                        SaleAmt = flow.SaleAmt,
                        SellWay = "A",
                        UnitPrice = foodInfo.SalePrice1.GetValueOrDefault(),
                        DetailDefaultQty = 1,
                        BcatNo = foodCat?.BCatNo,
                        ScatNo = foodCat?.SCatNo,
                        WarehouseID = _wareHouse.WareHouseID,
                        DiscAmt = flow.DiscAmt,
                        DiscStr = flow.DiscStr,
                        AuthID = flow.AuthID,
                        Status = 1,
                    });
                }
                // With a desk, the desk is marked occupied under the new flow number and reloaded
                // into the shared desk field; with no desk, every row is flagged as a quick,
                // in-use order and the flow number is kept in _quickFlowNo.
                if (!string.IsNullOrEmpty(deskno))
                {
                    // Indexes the first payment for its customer count, so this branch expects at
                    // least one payment for the return flow number.
                    StaticGetServiceByKey<IPosDeskFenviZa>(key).UseOccupyDesk(deskno,
                        currentPayitems[0].CustNumber.GetValueOrDefault(), selectedTranFlowNo);
                    _currentPosDeskInfo = StaticGetServiceByKey<IPosDeskFenviZa>(key)
                        .GetPosDeskInfoByNo(deskno);
                    _currentPosDeskInfo.TranFlowno = selectedTranFlowNo;
                }
                else
                {
                    newTranFlows.ForEach(p =>
                    {
                        p.QuickFlag = "Y";
                        p.InUse = "Y";
                    });

                    _quickFlowNo = selectedTranFlowNo;
                }
                // Rows are saved before the shared header list is reloaded under the new flow
                // number, so the field reflects what was stored.
                StaticGetServiceByKey<IPosTranFlowHDService>(key).AddPosTranFlowHD(newTranFlows);
                _posTranFlowHDs =
                    StaticGetServiceByKey<IPosTranFlowHDService>(key).GetPosTranFlowHDByFlowNo(selectedTranFlowNo);
                return JsonConvert.SerializeObject(result);
            }
            catch (CalraRel.Core.Common.ServicesException.CommunicateException)
            {
                // Only CommunicateException becomes this 404 result naming the host; any other
                // exception propagates to the caller.
                return JsonConvert.SerializeObject(new ServiceResult()
                {
                    IsSucceed = false,
                    ErrorCode = 404,
                    Message = $"无法连接到远程云主机[{ip}]"
                });
            }
        }

        /// <summary>
        /// 订单反结账
        /// </summary>
        /// <param name="flowNo">当前交易流水号</param>
        /// <returns></returns>
        public string OrderAntiCheckout(string flowNo)
        {
            var tsPosInfo = StaticGetService<IPosFenviZa>().GetPosInfo();
            // This key only reaches the print job; the reversal itself goes through the default
            // service registrations.
            string key = tsPosInfo.HkSvrFlag == "Y" ? "Secondary" : null;
            {
                var result = new ServiceResult() { IsSucceed = true };
                var posTranPay = StaticGetService<IPosTranpayService>().GetPosTranPayByFlowNo(flowNo);
                // The reversal runs only while at least one payment has no RtnFlowNo; with no
                // payments at all, Any is false and the method returns the already-reversed
                // message with blank numbers.
                if (posTranPay.Any(p => string.IsNullOrEmpty(p.RtnFlowNo)))
                {
                    List<PosTranflow> posTranflow = StaticGetService<IPosTranflowService>().GetPosTranFlowByFlowNo(flowNo);
                    // tranflowno becomes the flow number of the reversal records and tranflowno1
                    // their voucher number.
                    var tranflowno = StaticGetService<IBasicFenviZa>().GetFlowNo();
                    var tranflowno1 = StaticGetService<IBasicFenviZa>().GetTranFlowNo();
                    // The payment-side reversal must return true before anything else changes;
                    // when it returns false, the copy and print are skipped and the success result
                    // is returned unchanged.
                    if (StaticGetService<IPosTranpayService>().RtnPosTranPayByFlowNo(flowNo, tranflowno))
                    {
                        StaticGetService<IPosTranflowService>().RtnPosTranFlowByFlowNo(flowNo, tranflowno);
                        // Each payment is turned into its reversal: moved to the new flow number
                        // with the original kept in RtnFlowNo, timed 10 ms after the original, and
                        // marked for upload; sell way A becomes B, and change rows (D) keep their
                        // code with the amount negated, so 5.00 becomes -5.00.
                        posTranPay.ToList().ForEach(p =>
                        {
                            p.Flowno = tranflowno;

                            p.VoucherNo = tranflowno1;
                            p.OperDate = p.OperDate?.AddMilliseconds(10);
                            p.RtnFlowNo = flowNo;
                            if (p.SellWay == "A")
                            {
                                p.SellWay = "B";
                            }
                            else if (p.SellWay == "D")
                            {
                                p.SellWay = "D";
                                p.PayAmt = -p.PayAmt;
                            }
                            p.UploadFlag = "N";
                            /// 如果是第三方支付， 则删掉重做
                            if (!string.IsNullOrEmpty(p.OutTradeNo) || ((p.PayWay != "A" && !string.IsNullOrEmpty(p.VipNo)) || (p.PayWay != "A" && !string.IsNullOrEmpty(p.CardNo))))
                            {
                                // Payments with an OutTradeNo, or with a pay way other than A plus
                                // a member or card number, are passed by Id to DelPosTranPayById.
                                DelPosTranPayById(p.Id);
                            }
                        });

                        // Order lines get the same new flow number and are all set to sell way B
                        // whatever their previous code.
                        posTranflow.ForEach(p =>
                        {
                            p.Flowno = tranflowno;
                            p.SellWay = "B";
                            p.Uploadflag = "N";
                        });
                        StaticGetService<IPosTranpayService>().AddPosTranPay(posTranPay);
                        StaticGetService<IPosTranflowService>().AddPosTranflow(posTranflow);
                        var printCore = new PrintCommon();
                        // LoginUser is captured now so the background print uses the user at the
                        // time of the reversal.
                        var user = LoginUser;
                        List<TsPosInfo> tsPosInfoItems = new List<TsPosInfo>();
                        // Print parameters are cached per PosNo in the shared dictionary, which is
                        // created on first use; later reversals on the same terminal reuse the
                        // cached list.
                        if (_tsPosInfos == null || !_tsPosInfos.ContainsKey(tsPosInfo.PosNo))
                        {
                            _tsPosInfos = _tsPosInfos ?? new Dictionary<string, List<TsPosInfo>>();
                            tsPosInfoItems = StaticGetService<ITsPosFenviZa>().GetTsPosInfoByScat(tsPosInfo.PosNo);
                            _tsPosInfos.Add(tsPosInfo.PosNo, tsPosInfoItems);
                        }
                        else
                        {
                            tsPosInfoItems = _tsPosInfos[tsPosInfo.PosNo];
                        }
                        // Printing runs on a task the method does not wait for, so the JSON result
                        // returns before printing ends and print errors do not reach the caller; a
                        // PrinterType of "无" turns printing off.
                        Task.Factory.StartNew(() =>
                        {
                            if (StaticGetService<ITsPosFenviZa>().GetTsPosInfoByParaName("PrinterType").ParaValue != "无")
                            {
                                printCore.posPrintCore(posTranflow, posTranPay, key, user, tsPosInfoItems, tsPosInfo.PosNo, false);
                            }
                        });
                    }
                }
                else
                {
                    // Every payment already has a RtnFlowNo here; for an A row the message shows
                    // Flowno as the current number and RtnFlowNo as the reversal number.
                    var posTranPay1 = posTranPay.Where(p => !string.IsNullOrEmpty(p.RtnFlowNo) && p.SellWay == "A").FirstOrDefault();

                    if (posTranPay1 != null)
                    {
                        result = new ServiceResult() { IsSucceed = false, Message = $"当前交易已经做过反结账，不能重复执行. <br />当前交易号：{posTranPay1.Flowno}<br />  反结账交易号：{posTranPay1.RtnFlowNo}" };
                    }
                    else
                    {
                        // For a B row the two fields swap roles in the message, matching how the
                        // reversal copies store the new number in Flowno and the original in
                        // RtnFlowNo.
                        posTranPay1 = posTranPay.Where(p => !string.IsNullOrEmpty(p.RtnFlowNo) && p.SellWay == "B").FirstOrDefault();
                        result = new ServiceResult() { IsSucceed = false, Message = $"当前交易已经做过反结账，不能重复执行. <br />当前交易号：{posTranPay1?.RtnFlowNo}<br />  反结账交易号：{posTranPay1?.Flowno}" };
                    }
                }
                return JsonConvert.SerializeObject(result);
            }
        }

        /// <summary>
        /// 转换交易类型
        /// </summary>
        /// <param name="sellWay"></param>
        /// <returns></returns>
        public string ConvertSellWay(string sellWay)
        {
            // Codes not listed, null included, map to an empty string.
            string sellWayStr = "";
            switch (sellWay)
            {
                case "A":
                    sellWayStr = "正常交易";
                    break;
                case "B":
                    sellWayStr = "反结账";
                    break;
                case "C":
                    sellWayStr = "赠送";
                    break;
                case "D":
                    sellWayStr = "找零";
                    break;
                case "O":
                    sellWayStr = "新开班";
                    break;
                case "F":
                    sellWayStr = "交班下班";
                    break;
                case "I":
                    sellWayStr = "PaidIn";
                    break;
                case "U":
                    sellWayStr = "PaidOut";
                    break;
                case "M":
                    sellWayStr = "前台充值";
                    break;
                case "N":
                    sellWayStr = "前台退卡";
                    break;
            }
            return sellWayStr;
        }
    }
}
