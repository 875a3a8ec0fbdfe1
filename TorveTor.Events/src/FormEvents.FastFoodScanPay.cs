/*
 * Both methods take payment for a scanned code and return a JSON-serialized ServiceResult.
 * ScancodeTakeOrder picks a payment method for the code. It then either charges an online wallet
 * barcode or debits a member stored-value card. Once payment is confirmed, it moves the held quick
 * order into saved flows, records the payment, drops the held order, takes a new order number and
 * prints in the background. PayCheck queries a pending online payment by trade number and records
 * it once the pay service returns no message. Both share the _tradeNos map from local pay flow
 * number to outside trade number.
 */
using Newtonsoft.Json;
using WelbeRex.IModuleServices.Basic;
using TorveTor.Core.Common;
using TorveTor.Core.Common.Pay;
using TorveTor.IModuleServices.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder.Models;
using TorveTor.IModuleServices.DataSync;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CalraRel.Core.Common;
using CalraRel.Core.Common.Pay;
using CalraRel.Core.Common.Pay.Model;
using CalraRel.Core.Common.ServicesException;
using TorveTor.Core.Common.Pay.Client.Pay;
using TorveTor.WebUI;
using TorveTor.Print;

namespace TorveTor.Events
{
    public partial class FormEvents
    {
        /// <summary>
        /// 扫码下单
        /// </summary>
        /// <param name="amt"></param>
        /// <param name="payWay"></param>
        /// <param name="scancode"></param>
        /// <returns></returns>
        public string ScancodeTakeOrder(string amt, string payWay, string scancode)
        {
            // Declared outside the try so the CommunicateException handler can show the host; it
            // stays empty if the failure happens before GetPosInfo returns.
            string ipaddress = "";
            try
            {
                string key;
                string outTradeNo = "", cardNo = "";

                var ipService = ServiceBase.StaticGetService<IPosFenviZa>();
                // Strips every carriage return a scanner may append, so the code is classified and
                // charged without it.
                scancode = scancode.Replace("\r", "");
                var posTranFlowNo = "";
                var posinfo = ipService.GetPosInfo();
                ipaddress = posinfo.IpAddress;
                // The key "Secondary" when the POS flag is "Y", otherwise null; it picks the keyed
                // held-order services below and is passed to the printer.
                key = posinfo.HkSvrFlag == "Y" ? "Secondary" : null;
                var shiftFlowNo = ServiceBase.StaticGetService<IBasicFenviZa>().GetCurrentShiftFlowNo();//班次流水单号
                var order = GetOrderTotal(true);

                // Starts with ErrorCode 0, so the record-keeping block at the end runs only when a
                // branch explicitly sets ErrorCode 200.
                ServiceResult result = new ServiceResult { IsSucceed = true };

                // amt must parse as a decimal; a FormatException is not turned into a result by
                // the catch below, which handles only CommunicateException.
                var totalAmt = decimal.Parse(amt);
                int payTypeValue = 0;

                // Maps the channel setting to payTypeValue: "T", "L", "S" and "X" pick the four
                // CarefreePay channels. Any other value, or no setting, leaves 0, which the checks
                // below treat as the official channel.
                var sXFlag = ServiceBase.StaticGetService<IScFenviZa>().GetPaywayChannel();
                if (sXFlag != null)
                {
                    switch (sXFlag.PValue)
                    {
                        case "T":
                            payTypeValue = (int)PayChannelType.CarefreePay;
                            break;
                        case "L":
                            payTypeValue = (int)PayChannelType.CarefreePayL;
                            break;
                        case "S":
                            payTypeValue = (int)PayChannelType.CarefreePayM;
                            break;
                        case "X":
                            payTypeValue = (int)PayChannelType.CarefreePayX;
                            break;
                        default:
                            payTypeValue = 0;
                            break;

                    }
                }

                // The provider chosen from the code decides the branch: only Weixin and Alipay can
                // take the wallet-barcode path, and every other result goes to member card
                // payment.
                PayType? payProvider = PayProvider.GetPayProvider(scancode);
                // tranFlowNo identifies this payment locally; it is returned as Entity.OutTradeNo
                // and used as the _tradeNos key that PayCheck looks up.
                var tranFlowNo = ServiceBase.StaticGetService<IBasicFenviZa>().GetPayTranFlowNo();

                Payment pay = null;
                // Payment methods are loaded once and the non-empty cached list is reused by later
                // calls.
                if (_payments == null || _payments.Count() == 0)
                {
                    _payments = ServiceBase.StaticGetService<IPaymentService>().GetPayments();
                }
                // An empty payWay lets GetPayNo choose by provider; otherwise PayNo must match
                // exactly, and no match gives the "not enabled" failure.
                if (string.IsNullOrEmpty(payWay))
                {
                    pay = GetPayNo(payProvider);
                }
                else
                {
                    pay = _payments.Where(p => p.PayNo == payWay).FirstOrDefault();

                }

                if (pay == null)
                {
                    result = new ServiceResult<PosTranPayHD> { IsSucceed = false, Message = "请开通扫码支付！" };
                }
                else if (payProvider == PayType.Weixin && pay.NetPay == "WxBarcode" || payProvider == PayType.Alipay && pay.NetPay == "AliBarcode")
                {
                    // Reached only when the provider matches the method's NetPay (Weixin with
                    // WxBarcode, or Alipay with AliBarcode). On the official channel (payTypeValue
                    // 0) a provider without its own configured method returns at once, naming the
                    // account and warehouse.
                    if (payProvider == PayType.Weixin && payTypeValue == 0 && GetWechatPayNo() == null)
                    {
                        result = new ServiceResult
                        {
                            IsSucceed = false,
                            Message = string.Format("本次支付为微信扫码，但在官方通道下未进行设置-{0}-{1}", _wareHouse.Account, _wareHouse.WareHouseID)
                        };
                        return JsonConvert.SerializeObject(result);
                    }
                    else if (payProvider == PayType.Alipay && payTypeValue == 0 && GetAliPayNo() == null)
                    {
                        result = new ServiceResult
                        {
                            IsSucceed = false,
                            Message = string.Format("本次支付为支付宝扫码，但在官方通道下未进行设置-{0}-{1}", _wareHouse.Account, _wareHouse.WareHouseID)
                        };
                        return JsonConvert.SerializeObject(result);
                    }

                    var isWechat = payProvider == PayType.Weixin;

                    // Charges the scanned code for amt on the chosen channel under tranFlowNo;
                    // isWechat tells the service which wallet to use.
                    var payResult = ServiceBase.StaticGetService<IActPayService>().RealPay(
                        _wareHouse.Account.GetValueOrDefault(),
                        _wareHouse.WareHouseName,
                        _wareHouse.WareHouseID,
                        scancode,
                        amt,
                        payTypeValue,
                        tranFlowNo,
                        isWechat);
                    // Data may be null, so outTradeNo can be null; only a non-empty value is
                    // remembered for PayCheck.
                    outTradeNo = payResult.Data?.ResultVal.OutTradeNo;
                    if (!string.IsNullOrEmpty(outTradeNo))
                    {
                        _tradeNos.Add(tranFlowNo, outTradeNo);
                    }
                    // IsSucceed is true even when payment is not yet confirmed. ErrorCode becomes
                    // 200 only when both the business call and the payment succeeded, so an
                    // unconfirmed charge skips the record-keeping block.
                    result = new ServiceResult<PosTranPayHD>
                    {
                        IsSucceed = true,
                        Entity = new PosTranPayHD { OutTradeNo = tranFlowNo },
                        ErrorCode = (payResult.IsDefaultBizSuccess && payResult.Data.ResultVal.IsPaySuccess) ? 200 : 0,
                        Message = payResult.Message
                    };
                }
                else
                {
                    // Any other code is treated as a member code and needs a method whose NetPay
                    // is "WxMbNoPay"; that method's PayNo is used for the card debit.
                    pay = _payments.Where(p => p.NetPay == "WxMbNoPay").FirstOrDefault();
                    if (pay == null)
                    {
                        result = new ServiceResult { IsSucceed = false, ErrorCode = 0, Message = "操作失败,未开通微会员支付方式" };
                    }
                    else
                    {
                        // A null result means the code matched no member and gives the
                        // invalid-code failure.
                        var memberVerifiResult = ServiceBase.StaticGetService<IMbFenviZa>().MemberVerifi(scancode);
                        dynamic orderTotal = GetOrderTotal(true);
                        // Sums SellWay "A" lines at MemberPrice, falling back to SaleAmt when
                        // MemberPrice is 0 or null. For example, lines of 20 (member 18) and 10
                        // (member 0) give 18 + 10 = 28.
                        decimal memberAmt = _posTranFlowHDs.Where(p => p.SellWay == "A").Sum(p => p.MemberPrice == 0 ? p.SaleAmt : p.MemberPrice ?? p.SaleAmt);
                        // The discount is the order's SaleAmt string parsed minus memberAmt; an
                        // order total of 30 with the 28 above gives 2.
                        dynamic discount = decimal.Parse(orderTotal.SaleAmt) - memberAmt;

                        if (memberVerifiResult != null)
                        {
                            if (string.IsNullOrEmpty(memberVerifiResult.MbCardNo))
                            {
                                result = new ServiceResult { IsSucceed = false, ErrorCode = 404, Message = "操作失败,未开通储值卡" };
                            }
                            else
                            {
                                // The flow number is taken before the debit, so the card record
                                // and the flows and payment written after success share it. The
                                // later null check fetches a new one only on the wallet path.
                                posTranFlowNo = ServiceBase.StaticGetService<IBasicFenviZa>().GetFlowNo();
                                // A leading minus turns the amount into a debit: "25.50" becomes
                                // "-25.50". Success is read from the JSON that RechargeMbCard
                                // returns.
                                ServiceResult payServiceResult = JsonConvert.DeserializeObject<ServiceResult>(RechargeMbCard(string.Format("-{0}", totalAmt), memberVerifiResult.Id, memberVerifiResult.MbCardNo, pay.PayNo, discount, "N", "S", _quickFlowNo, posTranFlowNo));
                                if (payServiceResult.IsSucceed)
                                {
                                    // Kept so the payment record written after success carries the
                                    // card number; it stays empty on the wallet path.
                                    cardNo = memberVerifiResult.MbCardNo;
                                    result = new ServiceResult { IsSucceed = true, ErrorCode = 200 };
                                }
                                else
                                {
                                    result = new ServiceResult { IsSucceed = false, ErrorCode = 404, Message = "支付失败," + payServiceResult.Message };
                                }
                            }
                        }
                        else
                        {
                            result = new ServiceResult<PosTranPayHD> { IsSucceed = false, Message = "操作失败，无效付款码！" };
                        }
                    }
                }
                // Runs only for a confirmed payment: a wallet charge confirmed by the service, or
                // a successful card debit.
                if (result.ErrorCode == 200 && result.IsSucceed)
                {
                    // Reads the held lines of the current quick order through the keyed service;
                    // they are converted under posTranFlowNo and the current shift.
                    var flows = ServiceBase.StaticGetServiceByKey<IPosTranFlowHDService>(key).GetPosTranFlowHDByFlowNo(_quickFlowNo);

                    if (string.IsNullOrEmpty(posTranFlowNo)) posTranFlowNo = ServiceBase.StaticGetService<IBasicFenviZa>().GetFlowNo();
                    ServiceBase.StaticGetService<IPosTranflowService>().AddPosTranflow(ConvertPosTranflows(flows, posTranFlowNo, shiftFlowNo));
                    //添加支付记录
                    AddFastFoodTranPay(pay.PayNo, "A", amt, outTradeNo, shiftFlowNo, posTranFlowNo, "N", "Y", "", cardNo);

                    // The saved flow and payment are read back by the new number and handed to the
                    // background print.
                    var posTranflow = ServiceBase.StaticGetService<IPosTranflowService>().GetPosTranFlowByFlowNo(posTranFlowNo);
                    var posTranPay = ServiceBase.StaticGetService<IPosTranpayService>().GetPosTranPayByFlowNo(posTranFlowNo);
                    var finishedFlowNo = _quickFlowNo;
                    // Clears the finished order's flow number before the next order's number is
                    // taken below. The deletes below use the finished order's saved number.
                    _quickFlowNo = null;
                    var print = new PrintCommon();
                    var user = LoginUser;
                    var tsPosInfoItems = new List<TsPosInfo>();

                    // TS POS info is cached per PosNo; the first call for a PosNo fetches and
                    // stores it, and later calls reuse the stored list.
                    if (_tsPosInfos == null || !_tsPosInfos.ContainsKey(posinfo.PosNo))
                    {
                        _tsPosInfos = _tsPosInfos ?? new Dictionary<string, List<TsPosInfo>>();
                        tsPosInfoItems = ServiceBase.StaticGetService<ITsPosFenviZa>().GetTsPosInfoByScat(posinfo.PosNo);
                        _tsPosInfos.Add(posinfo.PosNo, tsPosInfoItems);
                    }
                    else
                    {
                        tsPosInfoItems = _tsPosInfos[posinfo.PosNo];
                    }
                    ServiceBase.StaticGetService<IDownloadDataService>().IsTask = true;

                    paiHaoList = new Dictionary<string, string>();
                    // The held lines and pay headers are deleted only after they were read and
                    // converted above; deleting earlier would leave nothing to convert.
                    ServiceBase.StaticGetServiceByKey<IPosTranFlowHDService>(key).DelPosTranFlowHDByFlowNo(finishedFlowNo);
                    ServiceBase.StaticGetServiceByKey<IPosTranPayHDService>(key).DelPosTranPayHDByFlowNo(finishedFlowNo);
                    // The new order number is stored both in the field and in a local; _timeWait
                    // is reset for the new order.
                    var quickflowno = _quickFlowNo = ServiceBase.StaticGetService<IBasicFenviZa>().GetTranFlowNo();
                    _timeWait = 0;
                    // Printing runs on a pool thread so the JSON result returns without waiting;
                    // the lambda uses the locals read above, not the fields.
                    Task.Factory.StartNew(() =>
                    {
                        print.posPrintCore(posTranflow, posTranPay, key, user, tsPosInfoItems, posinfo.PosNo, true);
                    });
                }
                return JsonConvert.SerializeObject(result);
            }
            catch (CommunicateException ce)
            {
                // Only CommunicateException is caught; it becomes a 404 failure naming the POS IP
                // address.
                return JsonConvert.SerializeObject(new ServiceResult<List<PosTranPayHD>> { IsSucceed = false, ErrorCode = 404, Message = "无法连接到远程云主机[" + ipaddress + "]" });
            }
        }

        /// <summary>
        /// 快餐付款
        /// </summary>
        /// <param name="code"></param>
        /// <param name="tradeNo"></param>
        /// <param name="payAmt"></param>
        /// <param name="isFastFood"></param>
        /// <param name="isFastPay"></param>
        /// <returns></returns>
        public string PayCheck(string code, string tradeNo, string payAmt, bool isFastFood = false, bool isFastPay = true)
        {
            // A barcode held in HtmlUIForm._barCode overrides the argument; it is cleared before a
            // normal return.
            code = string.IsNullOrEmpty(HtmlUIForm._barCode) ? code : HtmlUIForm._barCode;
            string ipaddress = "";
            try
            {
                // Only trailing carriage returns are trimmed here.
                code = code.TrimEnd(new[] { '\r' });
                ipaddress = ServiceBase.StaticGetService<IPosFenviZa>().GetPosInfo().IpAddress;
                var posTranPayHDServiceResult = new ServiceResult<PosTranPayHD> { IsSucceed = true };
                // Starts empty and is filled from _tradeNos for tradeNo below; it is recorded as
                // the payment's outside trade number.
                string seriousNo = "";
                int payTypeValue = 0;

                // Same channel mapping as in ScancodeTakeOrder; 0 means the official channel.
                var sXFlag = ServiceBase.StaticGetService<IScFenviZa>().GetPaywayChannel();
                if (sXFlag != null)
                {
                    switch (sXFlag.PValue)
                    {
                        case "T":
                            payTypeValue = (int)PayChannelType.CarefreePay;
                            break;
                        case "L":
                            payTypeValue = (int)PayChannelType.CarefreePayL;
                            break;
                        case "S":
                            payTypeValue = (int)PayChannelType.CarefreePayM;//微生活
                            break;
                        case "X":
                            payTypeValue = (int)PayChannelType.CarefreePayX;//新生活
                            break;
                        default:
                            payTypeValue = 0;
                            break;

                    }
                }

                var payProvider = PayProvider.GetPayProvider(code);
                // An unrecognized code fails as invalid without contacting the pay service.
                if (payProvider != null)
                {
                    var isWechat = payProvider == PayType.Weixin;

                    var result = ServiceBase.StaticGetService<IActPayService>().PayCheck(_wareHouse.Account.GetValueOrDefault(), _wareHouse.WareHouseID, payTypeValue, isWechat, seriousNo, tradeNo);
                    // The entry is taken out of the map; if the payment is still pending it is put
                    // back below, so a later check can find it.
                    if (_tradeNos.ContainsKey(tradeNo))
                    {
                        _tradeNos.TryGetValue(tradeNo, out seriousNo);
                        _tradeNos.Remove(tradeNo);
                    }
                    // A null message from the pay service is the success condition. Any message is
                    // returned to the caller with IsSucceed still true and nothing recorded.
                    posTranPayHDServiceResult.Message = result.Message;
                    //更新PosTranPayHD
                    if (posTranPayHDServiceResult.Message == null)
                    {
                        // Weixin tries the WeChat method, then GetPayNo(), then the Alipay method;
                        // other providers try Alipay first, then GetPayNo(), then WeChat. If all
                        // are empty, payWay stays empty.
                        string payWay = "";
                        if (payProvider == PayType.Weixin)
                        {
                            payWay = GetWechatPayNo();
                            if (string.IsNullOrEmpty(payWay))
                                payWay = GetPayNo();
                            if (string.IsNullOrEmpty(payWay))
                                payWay = GetAliPayNo();
                        }
                        else
                        {
                            payWay = GetAliPayNo();
                            if (string.IsNullOrEmpty(payWay))
                                payWay = GetPayNo();
                            if (string.IsNullOrEmpty(payWay))
                                payWay = GetWechatPayNo();
                        }
                        // Dine-in and non-fast-pay orders add a PosTranPayHD and return it.
                        // Fast-pay orders write the order's lines and the fast-food payment record
                        // under a new flow number and the current shift instead.
                        if (!isFastFood)
                        {
                            posTranPayHDServiceResult.Entity = JsonConvert.DeserializeObject<ServiceResult<PosTranPayHD>>(AddPosTranPayHD(payWay, "A", payAmt, seriousNo, 0, isFastFood, "N", "Y", "", "")).Entity;//添加支付记录
                        }
                        else
                        {
                            if (isFastPay)
                            {
                                var shiftFlowNo = ServiceBase.StaticGetService<IBasicFenviZa>().GetCurrentShiftFlowNo();//班次流水单号
                                var flowNo = ServiceBase.StaticGetService<IBasicFenviZa>().GetFlowNo();
                                var key = ServiceBase.StaticGetService<IPosFenviZa>().GetPosInfo().HkSvrFlag == "Y" ? "Secondary" : null;
                                // The held lines of _quickFlowNo become flows under a new flow
                                // number. Unlike ScancodeTakeOrder, nothing here deletes the held
                                // lines or renews _quickFlowNo, and Entity stays null.
                                ServiceBase.StaticGetService<IPosTranflowService>().AddPosTranflow(ConvertPosTranflows(ServiceBase.StaticGetServiceByKey<IPosTranFlowHDService>(key).GetPosTranFlowHDByFlowNo(_quickFlowNo), flowNo, shiftFlowNo));
                                AddFastFoodTranPay(payWay, "A", payAmt, seriousNo, shiftFlowNo, flowNo, "N", "Y", "", "");
                            }
                            else
                            {
                                posTranPayHDServiceResult.Entity = JsonConvert.DeserializeObject<ServiceResult<PosTranPayHD>>(AddPosTranPayHD(payWay, "A", payAmt, seriousNo, 0, isFastFood, "N", "Y", "", "")).Entity;//添加支付记录
                            }
                            // Reset for both fast-food variants, but not for non-fast-food orders.
                            _timeWait = 0;
                        }
                        Task.Run(() =>
                        {
                            // Plays sound 1 for WeChat and 2 otherwise, with the parsed amount, on
                            // a pool thread, so the result does not wait for it.
                            CommonModule.playSound(isWechat ? 1 : 2, decimal.Parse(payAmt), 0);
                        });
                    }
                    else
                    {
                        // Because any existing entry was removed above, Add finds no duplicate
                        // here; a tradeNo not seen before is stored with an empty value.
                        _tradeNos.Add(tradeNo, seriousNo);
                    }

                }
                else
                {
                    posTranPayHDServiceResult = new ServiceResult<PosTranPayHD> { IsSucceed = false, Message = "无效付款码" };
                }
                // Clears the held barcode so the next call uses its own code argument.
                HtmlUIForm._barCode = "";
                return JsonConvert.SerializeObject(posTranPayHDServiceResult);
            }
            catch (CommunicateException ce)
            {
                return JsonConvert.SerializeObject(new ServiceResult<PosTranPayHD> { IsSucceed = false, ErrorCode = 404, Message = "无法连接到远程云主机[" + ipaddress + "]" });
            }
        }
    }
}
