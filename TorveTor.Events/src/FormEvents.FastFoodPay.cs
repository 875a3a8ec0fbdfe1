/*
 * Settles a pending quick order, or prints a bill for a desk order, and reports each outcome as a
 * ServiceResult serialized to JSON. Settlement first checks that the order has held lines and that
 * a shift is open. It then copies the held lines into transaction rows under a new flow number,
 * records one payment and reads the saved rows back. Finally it swaps _quickFlowNo for a new
 * number and prints receipt and kitchen tickets on a background task. The printer settings for
 * each POS number are cached in _tsPosInfos and shared by all three public methods.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CefSharp;
using Newtonsoft.Json;

#region 本地引入命名


using TorveTor.Core.Common;
using TorveTor.IModuleServices.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder.Models;
using TorveTor.Print;
using TorveTor.WebUI;

#endregion

namespace TorveTor.Events
{
    public partial class FormEvents
    {
        /// <summary>
        /// Settles the order held under _quickFlowNo with one payment of amt by payWay. Only a
        /// CommunicateException becomes a result; any other exception reaches the caller. amt is
        /// passed on as a string and not parsed here.
        /// </summary>
        public string TakeOrderPay(string amt, string payWay)
        {
            // Declared before the try so the catch can name the host; if GetPosInfo itself fails,
            // the message shows an empty address.
            string ip = "";
            try
            {
                var posinfo = ServiceBase.StaticGetService<IPosFenviZa>().GetPosInfo();

                ip = posinfo.IpAddress;


                // A HkSvrFlag of "Y" sends the header-flow and print lookups to the registration
                // keyed "Secondary"; otherwise null is passed as the key.
                var key = posinfo.HkSvrFlag == "Y" ? "Secondary" : null;

                var result = new Core.Common.ServiceResult() { IsSucceed = true };

                var shiftNo = ServiceBase.StaticGetService<IBasicFenviZa>().GetCurrentShiftFlowNo();

                var flows =
                    ServiceBase.StaticGetServiceByKey<IPosTranFlowHDService>(key).GetPosTranFlowHDByFlowNo(_quickFlowNo);

                // An order with no held lines is not an exception: nothing is written and the
                // method falls through to return the failed result set here.
                if (flows.Count() == 0)
                {
                    result = new Core.Common.ServiceResult() { IsSucceed = false, Message = "请添加商品！" };
                }
                else
                {
                    string currShiftFlowNo = ServiceBase.StaticGetService<IBasicFenviZa>().GetCurrentShiftFlowNo();
                    // The shift counts as closed when there is no current shift number or IsShift
                    // returns true for it. The method then returns before any row is written and
                    // before a flow number is drawn.
                    if (string.IsNullOrEmpty(currShiftFlowNo) || ServiceBase.StaticGetService<IPosTranpayService>().IsShift(currShiftFlowNo))
                    {
                        return JsonConvert.SerializeObject(Core.Common.ServiceResult.Create(false, "", "未开班，不能进行结账"));
                    }

                    // The held lines become transaction rows under a fresh flow number, tagged
                    // with shiftNo read above, and the payment row is then written under the same
                    // number.
                    string flowNo = ServiceBase.StaticGetService<IBasicFenviZa>().GetFlowNo();
                    ServiceBase.StaticGetService<IPosTranflowService>().AddPosTranflow(ConvertPosTranflows(flows, flowNo, shiftNo));

                    //快呼单是支付完了再写入数据库的
                    AddFastFoodTranPay(payWay, "A", amt, "", shiftNo, flowNo, "N", "Y", "", "");

                    // The saved rows are read back by flowNo, so the receipt prints from what the
                    // services stored rather than from the held lines.
                    var tranflow = ServiceBase.StaticGetService<IPosTranflowService>().GetPosTranFlowByFlowNo(flowNo);
                    var tranPays = ServiceBase.StaticGetService<IPosTranpayService>().GetPosTranPayByFlowNo(flowNo);

                    // Kept locally because _quickFlowNo is replaced below, while the background
                    // task still needs the settled number for the table process and kitchen
                    // ticket.
                    string quickflowno = _quickFlowNo;
                    _quickFlowNo = null;
                    PrintCommon pcommon = new PrintCommon();

                    User user = LoginUser;
                    //打印机优化添加部分代码
                    List<TsPosInfo> _tsPosInfoItems = new List<TsPosInfo>();
                    // Printer settings are loaded once per PosNo and then reused from _tsPosInfos,
                    // so a later change to them is not seen while the cache holds that entry.
                    if (_tsPosInfos == null || !_tsPosInfos.ContainsKey(posinfo.PosNo))
                    {
                        _tsPosInfos = _tsPosInfos == null ? new Dictionary<string, List<TsPosInfo>>() : _tsPosInfos;
                        _tsPosInfoItems = ServiceBase.StaticGetService<ITsPosFenviZa>().GetTsPosInfoByScat(posinfo.PosNo);
                        _tsPosInfos.Add(posinfo.PosNo, _tsPosInfoItems);
                    }
                    else
                    {
                        _tsPosInfoItems = _tsPosInfos[posinfo.PosNo];
                    }

                    #region 排号机自动下载服务

                    ServiceBase.StaticGetService<IModuleServices.DataSync.IDownloadDataService>().IsTask = true;
                    paiHaoList = new Dictionary<string, string>();

                    #endregion

                    // A new quick-order number is issued immediately, so the next order never
                    // reuses the one just settled; the background task captures the settled number as
                    // quickflowno rather than reading the field, which a later call may change.
                    _quickFlowNo = ServiceBase.StaticGetService<IBasicFenviZa>().GetTranFlowNo();
                    _timeWait = 0;
                    // Printing runs on a thread-pool task, so the JSON result returns without
                    // waiting for it. The lambda uses locals captured before the fields were
                    // reset, and an exception inside the task is not observed by this method.
                    Task.Factory.StartNew(() =>
                    {
                        CashierPrintFilter.PrintFilter("", HandlerType.Print);

                        // The settings are read fresh on each run; a PrinterType of "无" skips the
                        // receipt, and any other value prints it with the final flag true.
                        if (ServiceBase.StaticGetService<ITsPosFenviZa>().GetTsPosInfoByParaName("PrinterType").ParaValue != "无")
                        {
                            ServiceBase.StaticGetServiceByKey<IPrintService>(key).PosPrintCore(tranflow, tranPays, "", user, _tsPosInfoItems, posinfo.PosNo, true);
                        }
                        // Only when showpq is "Y" is the settled number added as a table process
                        // and the held lines sent to the kitchen printer.
                        if (ServiceBase.StaticGetService<ITsPosFenviZa>().GetTsPosInfoByParaName("showpq").ParaValue == "Y")
                        {
                            ServiceBase.StaticGetService<ICookbookService>().AddTableProcess(quickflowno, true);
                            ServiceBase.StaticGetServiceByKey<IPrintService>(key).KitPrintCore(flows, "", quickflowno, user, true, false, "", "", "", "", "");
                        }

                    });
                }
                // Reached with the initial success result or with the empty-order failure.
                return JsonConvert.SerializeObject(result);
            }
            catch (CalraRel.Core.Common.ServicesException.CommunicateException ex)
            {
                // ErrorCode 404 marks a failed connection to the remote host, named by the address
                // read from the POS info.
                return JsonConvert.SerializeObject(new Core.Common.ServiceResult()
                {
                    IsSucceed = false,
                    ErrorCode = 404,
                    Message = "无法连接到远程云主机["+ip+"]"
                });
            }
        }


        /// <summary>
        /// Prints a bill for the order on the current desk (_currentPosDeskInfo.TranFlowno) without
        /// recording a payment. It returns failure when no shift is open, otherwise success once
        /// printing has been started.
        /// </summary>
        public string PrintBill()
        {
            // Used only by the zero-amount payment row below.
            int _coinRate = 1;
            #region 以现有数据打印账单
            var posinfo = ServiceBase.StaticGetService<IPosFenviZa>().GetPosInfo();

            var key = posinfo.HkSvrFlag == "Y" ? "Secondary" : null;

            var result = new Core.Common.ServiceResult();

            var shiftNo = ServiceBase.StaticGetService<IBasicFenviZa>().GetCurrentShiftFlowNo();
            var flowNo = _currentPosDeskInfo.TranFlowno;
            // The bill prints only when a current shift number exists and IsShift returns false
            // for it, the same condition TakeOrderPay requires.
            if (!string.IsNullOrEmpty(shiftNo) && !ServiceBase.StaticGetService<IPosTranpayService>().IsShift(shiftNo))
            {
                var posTranFlowHD = ServiceBase.StaticGetServiceByKey<IPosTranFlowHDService>(key).GetPosTranFlowHDByFlowNo(flowNo);
                var posTranPayHD = GetPosTranPayHDByFlowNo(flowNo, key);
                // An order with no payments yet still gets a bill. A single RMB row of amount 0,
                // with ItemSeq 1 and VoucherNo equal to flowNo, gives the conversion a payment to
                // work from.
                if (posTranPayHD.Count == 0)
                {
                    posTranPayHD.Add(new PosTranPayHD
                    {
                        Account = _wareHouse.Account.GetValueOrDefault(),
                        WarehouseID = _wareHouse.WareHouseID,
                        Flowno = flowNo,
                        CoinNo = "RMB",
                        PayAmt = 0,
                        PayWay = "",
                        SellWay = "A",
                        CoinRate = _coinRate,
                        CoinName = "人民币",
                        OperDate = DateTime.Now,
                        IsDirectDisc = "N",
                        HaveServiceAmt = "N",
                        VoucherNo = flowNo,
                        CardNo = null,
                        VipNo = null,
                        ItemSeq = 1
                    });
                }
                string nullMsg;
                var posTranPay = ConvertPosTranPays(posTranPayHD, posTranFlowHD, out nullMsg, false, flowNo);

                PrintCommon pc = new PrintCommon();
                User user = LoginUser;
                
                //打印机优化添加部分代码
                List<TsPosInfo> _tsPosInfoItems = new List<TsPosInfo>();
                if (_tsPosInfos == null || !_tsPosInfos.ContainsKey(posinfo.PosNo))
                {
                    _tsPosInfos = _tsPosInfos == null ? new Dictionary<string, List<TsPosInfo>>() : _tsPosInfos;
                    _tsPosInfoItems = ServiceBase.StaticGetService<ITsPosFenviZa>().GetTsPosInfoByScat(posinfo.PosNo);
                    _tsPosInfos.Add(posinfo.PosNo, _tsPosInfoItems);
                }
                else
                {
                    _tsPosInfoItems = _tsPosInfos[posinfo.PosNo];
                }
                // Here the flows are converted inside the task. The print call passes false where
                // TakeOrderPay passes true and adds the title "预结单", marking a pre-settlement
                // bill.
                Task.Factory.StartNew(() =>
                {
                    if (ServiceBase.StaticGetService<ITsPosFenviZa>().GetTsPosInfoByParaName("PrinterType").ParaValue != "无")
                    {
                        var posTranflow = ConvertPosTranflows(posTranFlowHD, flowNo, shiftNo);
                        ServiceBase.StaticGetServiceByKey<IPrintService>(key).PosPrintCore(posTranflow, posTranPay, null, user, _tsPosInfoItems, posinfo.PosNo, false, "预结单");
                    }
                });

            }
            else
            {
                return JsonConvert.SerializeObject(Core.Common.ServiceResult.Create(false, "", "未开班，不能打印账单"));
            }
            #endregion
            // Success only means printing was started; a print failure inside the task is not
            // reported.
            return JsonConvert.SerializeObject(Core.Common.ServiceResult.Create(true, "", ""));
        }


        /// <summary>
        /// 统一会员卡卡付
        /// </summary>
        /// <param name="amt">支付金额</param>
        public void ICCardPay(string amt)
        {
            // The finally closes the card reader on every exit, including a FormatException from
            // decimal.Parse on a bad amt, which still propagates to the caller.
            try
            {
                var posinfo = ServiceBase.StaticGetService<IPosFenviZa>().GetPosInfo();

                var key = posinfo.HkSvrFlag == "Y" ? "Secondary" : null;
                //卡片开启
                var service = ServiceBase.StaticGetService<ITSSysFenviZa>();
                var usingInfo = service.GetTSSysInfoByName("icCard_using");
                var keyInfo = service.GetTSSysInfoByName("icCardPrivateKey");

                // Any open connection is closed before reconnecting. If Connect does not report
                // success, or amt is 0 or negative, the method does nothing more and tells the
                // page nothing.
                MELMEMEX.SuperMarket.control.IcCardHelper.CloseConnect();
                if (MELMEMEX.SuperMarket.control.IcCardHelper.Connect().IsDefaultBizSuccess)
                {
                    if (decimal.Parse(amt) > 0)
                    {
                        // The reader is given the key from the icCardPrivateKey setting; a null
                        // response leaves cardNo null for both the member lookup and the page
                        // refresh below.
                        string cardNo = MELMEMEX.SuperMarket.control.IcCardHelper.ReadCardID(keyInfo.PValue)?.Data;
                        var VipInfo = ServiceBase.StaticGetService<IMbFenviZa>().GetMbInfoByCardNo(cardNo);
                        string shiftNo = ServiceBase.StaticGetService<IBasicFenviZa>().GetCurrentShiftFlowNo();

                        var flows =
                            ServiceBase.StaticGetServiceByKey<IPosTranFlowHDService>(key)
                                .GetPosTranFlowHDByFlowNo(_quickFlowNo);
                        // The member account is debited through MemberPay only after the member, items
                        // and shift are checked; the order and payment rows are written only when that succeeds.
                        var result = VipInfo == null ? CardPayFailure("操作失败,会员帐号异常或者会员不存在")
                            : flows.Count() == 0 ? CardPayFailure("请添加商品！")
                            : string.IsNullOrEmpty(shiftNo) || ServiceBase.StaticGetService<IPosTranpayService>().IsShift(shiftNo) ? CardPayFailure("未开班，不能进行结账")
                            : JsonConvert.DeserializeObject<Core.Common.ServiceResult<bool>>(MemberPay(VipInfo.MbNo, amt, "D", true));
                        if (result.IsSucceed)
                        {
                            // Follows the same write sequence as TakeOrderPay, except that the
                            // payment uses pay code "D" and stores the card number.
                            string flowNo = ServiceBase.StaticGetService<IBasicFenviZa>().GetFlowNo();
                            ServiceBase.StaticGetService<IPosTranflowService>()
                                .AddPosTranflow(ConvertPosTranflows(flows, flowNo, shiftNo));

                            //快呼单是支付完了再写入数据库的
                            AddFastFoodTranPay(payNo: "D", sellWay :"A", payAmt:amt,outTradeNo: "",shiftFlowNo: shiftNo,flowNo: flowNo,canModify: "N",isScanCode: "Y",vipNo: "",cardNo: cardNo);


                            var tranflow = ServiceBase.StaticGetService<IPosTranflowService>().GetPosTranFlowByFlowNo(flowNo);
                            var tranPays = ServiceBase.StaticGetService<IPosTranpayService>().GetPosTranPayByFlowNo(flowNo);
                            // _quickFlowNo is swapped directly for a new number, while the settled
                            // one is kept in quickqlowno for the kitchen ticket.
                            var quickqlowno = _quickFlowNo;
                            _quickFlowNo = ServiceBase.StaticGetService<IBasicFenviZa>().GetTranFlowNo();
                            PrintCommon pcommon = new PrintCommon();

                            User user = LoginUser;
                            //打印机优化添加部分代码
                            List<TsPosInfo> _tsPosInfoItems = new List<TsPosInfo>();
                            if (_tsPosInfos == null || !_tsPosInfos.ContainsKey(posinfo.PosNo))
                            {
                                _tsPosInfos = _tsPosInfos == null ? new Dictionary<string, List<TsPosInfo>>() : _tsPosInfos;
                                _tsPosInfoItems = ServiceBase.StaticGetService<ITsPosFenviZa>().GetTsPosInfoByScat(posinfo.PosNo);
                                _tsPosInfos.Add(posinfo.PosNo, _tsPosInfoItems);
                            }
                            else
                            {
                                _tsPosInfoItems = _tsPosInfos[posinfo.PosNo];
                            }

                            #region 排号机自动下载服务

                            ServiceBase.StaticGetService<IModuleServices.DataSync.IDownloadDataService>().IsTask = true;
                            paiHaoList = new Dictionary<string, string>();

                            #endregion

                            _timeWait = 0;
                            Task.Factory.StartNew(() =>
                            {
                                if (ServiceBase.StaticGetService<ITsPosFenviZa>().GetTsPosInfoByParaName("PrinterType").ParaValue != "无")
                                {
                                    ServiceBase.StaticGetServiceByKey<IPrintService>(key).PosPrintCore(tranflow, tranPays, null, user, _tsPosInfoItems, posinfo.PosNo, true);
                                    // The kitchen ticket here depends on PrinterType rather than
                                    // showpq, and LoginUser is read when the task runs instead of
                                    // using the captured user.
                                    ServiceBase.StaticGetServiceByKey<IPrintService>(key).KitPrintCore(flows, null, quickqlowno, LoginUser, true, false, "", "", "", "","");
                                }

                            });

                        }

                        //刷新页面参数
                        if (!string.IsNullOrEmpty(cardNo) && _form != null)
                        {
                            // The page is refreshed on failure too, as long as a card number was
                            // read, so it can show why the payment was refused.
                            var result2 = JsonConvert.SerializeObject(result);
                            if (_form as Form1 != null)
                            {
                                var form = _form as Form1;
                                // result2 is already JSON; serializing it again makes a quoted,
                                // escaped JavaScript string literal. For example,
                                // {"IsSucceed":false} becomes "{\"IsSucceed\":false}", so
                                // loadICCardPay receives a string to parse. This runs only when
                                // _form is a Form1.
                                form.Browser.ExecuteScriptAsync("fastfood.loadICCardPay(" + JsonConvert.SerializeObject(result2) + ");");
                            }
                        }
                    }
                }
            }
            finally
            {
                MELMEMEX.SuperMarket.control.IcCardHelper.CloseConnect();
            }
        }

        /// <summary>
        /// Wraps a message in a failed ServiceResult&lt;bool&gt;, giving each check in ICCardPay
        /// the same type as the deserialized MemberPay result so all of them fit one conditional
        /// chain.
        /// </summary>
        private static Core.Common.ServiceResult<bool> CardPayFailure(string message)
        {
            return new Core.Common.ServiceResult<bool> { IsSucceed = false, Message = message };
        }

    }
}
