/*
 * Takes payment for the current order either by deducting from a member's stored-value card or by
 * charging a scanned WeChat or Alipay payment code through the pay service. Both paths record a
 * successful payment through AddPosTranPayHD, set IsTask on the download-data service to true, and
 * return a ServiceResult serialized to JSON. ScanCodePay chooses a payment channel from the
 * configured PValue and, on the official channel, refuses a code whose payment method is not set
 * up. It also stores the provider's trade number in _tradeNos, keyed by the locally generated
 * out-trade number. The three lookup helpers return the PayNo of the first entry in _payments
 * matching by NetPay value or by PayName text.
 */
using CefSharp;
using CefSharp.WinForms;
using CalraRel.Core.Common;
using CalraRel.Core.Common.Pay.Model;
using CalraRel.Core.Common.ServicesException;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using WelbeRex.IModuleServices.Basic;
using TorveTor.Core.Common;
using TorveTor.Core.Common.Pay;
using TorveTor.Core.System;
using TorveTor.DataAccess.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder.Models;
using TorveTor.IModuleServices.DataSync;
using TorveTor.WebUI;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Web;
using System.Windows.Forms;

namespace TorveTor.Events
{
    public partial class FormEvents
    {
        /// <summary>
        /// Deducts amt from the member's card. It returns a failed result with ErrorCode 404 when
        /// the member is not found, has no card number, or the card operation reports failure.
        /// </summary>
        public string MemberPay(string mbNo, string amt, string payNo, bool isFastFood = false)
        {
            var iTSSysFenviZa = ServiceBase.StaticGetService<ITSSysFenviZa>();
            // The fast-food path uses the quick flow number, and every other path uses the current
            // desk's transaction flow number.
            string flowNo = isFastFood ? _quickFlowNo : _currentPosDeskInfo.TranFlowno;

            iTSSysFenviZa.GetTSSysInfoByName("icCard_using");
            iTSSysFenviZa.GetTSSysInfoByName("icCardPrivateKey");


            dynamic orderTotal = this.GetOrderTotal(isFastFood);
            // Sums the lines sold with SellWay "A", using MemberPrice when it has a nonzero value
            // and SaleAmt otherwise. For example, lines with MemberPrice 8 and with a null
            // MemberPrice and SaleAmt 5 give 13.
            var amount = _posTranFlowHDs.Where(p => p.SellWay == "A").Sum(p => p.MemberPrice != 0 && p.MemberPrice.HasValue ? p.MemberPrice.Value : p.SaleAmt);
            // The order's SaleAmt minus that sum, so an order total of "50" and the 13 above give
            // 37, which is passed on to RechargeMbCard.
            var sumAmt = decimal.Parse(orderTotal.SaleAmt) - amount;

            var mbFenviZa = ServiceBase.StaticGetService<IMbFenviZa>();
            var mb = mbFenviZa.GetMbInfoByMbNo(mbNo);
            var totalFee = decimal.Parse(amt);
            var serviceResult = new ServiceResult { IsSucceed = true };
            if (mb != null)
            {
                if (string.IsNullOrEmpty(mb.MbCardNo))
                {
                    serviceResult = new ServiceResult
                    {
                        IsSucceed = false,
                        ErrorCode = 404,
                        Message = "操作失败,未开通储值卡"
                    };
                }
                else
                {
                    var flowNo2 = ServiceBase.StaticGetService<IBasicFenviZa>().GetFlowNo();

                    // The amount is sent as a negative string, so amt "20" becomes "-20" and the
                    // call acts as a deduction. Its JSON reply is parsed back into a
                    // ServiceResult.
                    var result = JsonConvert.DeserializeObject<ServiceResult>(RechargeMbCard($"-{totalFee}", mb.Id, mb.MbCardNo, payNo, sumAmt, "N", "S", flowNo, flowNo2));
                    if (result.IsSucceed)
                    {
                        // Only a successful deduction is recorded as a payment, carrying the
                        // member's card number.
                        AddPosTranPayHD(payNo, "A", amt, null, 0, isFastFood, "Y", "N", "", mb.MbCardNo);
                    }
                    else
                    {
                        serviceResult = new ServiceResult { IsSucceed = false, ErrorCode = 404, Message = result.Message };
                    }
                    // Cleared whenever the member has a card, whether the deduction succeeded or
                    // failed.
                    _posTranPayHD = null;
                }
            }
            else
            {
                serviceResult = new ServiceResult
                {
                    IsSucceed = false,
                    ErrorCode = 404,
                    Message = "操作失败,会员帐号异常或者会员不存在"
                };
            }
            // Set on every outcome, including failures.
            ServiceBase.StaticGetService<IDownloadDataService>().IsTask = true;
            return JsonConvert.SerializeObject(serviceResult);
        }
        public string ScanCodePay(string code, string totalFee, bool isFastFood = false)
        {
            // A barcode held on HtmlUIForm takes precedence over the code argument whenever it is
            // non-empty.
            code = string.IsNullOrEmpty(HtmlUIForm._barCode) ? code : HtmlUIForm._barCode;
            var ip = "";
            ServiceResult<PosTranPayHD> result;
            try
            {
                ip = ServiceBase.StaticGetService<IPosFenviZa>().GetPosInfo().IpAddress;
                var payAmt = totalFee;
                // Strips trailing carriage returns that scanner input may carry.
                code = code.TrimEnd('\r');
                result = new ServiceResult<PosTranPayHD> { IsSucceed = false };
                var payWayChannel = CalraRel.Core.Common.Pay.Model.PayWayChannel.Offical;
                var scInfo = ServiceBase.StaticGetService<IScFenviZa>().GetPaywayChannel();
                if (scInfo != null)
                {
                    // Maps PValue "T", "L", "S" and "X" to their channels. Any other value, or a
                    // null scInfo, leaves the official channel in place.
                    switch (scInfo.PValue)
                    {
                        case "T":
                            payWayChannel = CalraRel.Core.Common.Pay.Model.PayWayChannel.TaiXing;
                            break;
                        case "L":
                            payWayChannel = CalraRel.Core.Common.Pay.Model.PayWayChannel.LcsWay;
                            break;
                        case "S":
                            payWayChannel = CalraRel.Core.Common.Pay.Model.PayWayChannel.ShatlWay;
                            break;
                        case "X":
                            payWayChannel = CalraRel.Core.Common.Pay.Model.PayWayChannel.XinWa;
                            break;
                        default:
                            payWayChannel = CalraRel.Core.Common.Pay.Model.PayWayChannel.Offical;
                            break;
                    }
                }
                // A null provider means the code was not recognized, which leads to the invalid
                // payment code result below.
                var payType = PayProvider.GetPayProvider(code);
                // Generated before the provider check, so a number is drawn even for codes that
                // are rejected.
                var outTradeNo = ServiceBase.StaticGetService<IBasicFenviZa>().GetPayTranFlowNo();
                if (payType != null)
                {
                    // On the official channel, a WeChat code needs a WeChat payment method in
                    // _payments. Without one, the method returns early before any charge is
                    // attempted.
                    if (payType == PayType.WxPay && payWayChannel == CalraRel.Core.Common.Pay.Model.PayWayChannel.Offical && this.GetWechatPayNo() == null)
                    {
                        result = new ServiceResult<PosTranPayHD> { IsSucceed = false, Message = $"本次支付为微信扫码，但在官方通道下未进行设置-{ _wareHouse.Account }-{ _wareHouse.WareHouseID}" };
                        return JsonConvert.SerializeObject(result);
                    }
                    if (payType == PayType.AliPay && payWayChannel == CalraRel.Core.Common.Pay.Model.PayWayChannel.Offical && this.GetAliPayNo() == null)
                    {
                        result = new ServiceResult<PosTranPayHD> { IsSucceed = false, Message = $"本次支付为支付宝扫码，但在官方通道下未进行设置-{ _wareHouse.Account}-{_wareHouse.WareHouseID}" };
                        return JsonConvert.SerializeObject(result);
                    }
                    var isWechat = payType == PayType.WxPay;
                    var payResult = ServiceBase.StaticGetService<IActPayService>().RealPay(_wareHouse.Account.GetValueOrDefault(), _wareHouse.WareHouseName, _wareHouse.WareHouseID, code, totalFee, (int)payWayChannel, outTradeNo, isWechat);

                    // Read through a null-conditional on Data, so a missing Data gives a null
                    // tradeNo and no entry is added.
                    var tradeNo = payResult.Data?.ResultVal.OutTradeNo;
                    if (!string.IsNullOrEmpty(tradeNo))
                    {
                        // Links the local out-trade number to the provider's trade number.
                        _tradeNos.Add(outTradeNo, tradeNo);
                    }

                    result.IsSucceed = payResult.IsDefaultBizSuccess;
                    // When Data is present but the payment is not yet confirmed, the message is
                    // "支付中". Entity still carries OutTradeNo, so the caller can refer to this
                    // pending trade.
                    result.Message = payResult.Data != null && !payResult.Data.ResultVal.IsPaySuccess ? "支付中" : payResult.Message;
                    result.Entity = new PosTranPayHD { OutTradeNo = outTradeNo };

                    // A payment is recorded only when the call succeeded and the provider reports
                    // the payment as done.
                    if (payResult.IsDefaultBizSuccess && payResult.Data.ResultVal.IsPaySuccess)
                    {
                        string payNo = "";
                        // Picks the payment method in priority order: WeChat first for WeChat
                        // codes and Alipay first otherwise, then the generic scan method, then the
                        // other wallet.
                        if (payType == PayType.WxPay)
                        {
                            payNo = GetWechatPayNo();
                            if (string.IsNullOrEmpty(payNo)) payNo = GetPayNo();
                            if (string.IsNullOrEmpty(payNo)) payNo = GetAliPayNo();
                        }
                        else
                        {
                            payNo = GetAliPayNo();
                            if (string.IsNullOrEmpty(payNo)) payNo = GetPayNo();
                            if (string.IsNullOrEmpty(payNo)) payNo = GetWechatPayNo();
                        }
                        result.IsSucceed = true;
                        // AddPosTranPayHD returns JSON, and only its Entity is kept as the result
                        // entity.
                        result.Entity = JsonConvert.DeserializeObject<ServiceResult<PosTranPayHD>>(this.AddPosTranPayHD(payNo, "A", payAmt, tradeNo, 0, isFastFood, "N", "Y", "", "")).Entity;
                        // Plays the confirmation sound on a background task so the result is not
                        // delayed. The sound uses 1 for WeChat and 2 otherwise.
                        Task.Run(() =>
                        {
                            CommonModule.playSound(isWechat ? 1 : 2, decimal.Parse(payAmt), 0);
                        });

                    }
                }
                else
                {
                    result = new ServiceResult<PosTranPayHD> { IsSucceed = false, Message = "无效付款码" };
                }
                ServiceBase.StaticGetService<IDownloadDataService>().IsTask = true;
                return JsonConvert.SerializeObject(result);
            }
            catch (CommunicateException)
            {
                // Only CommunicateException is caught here. The IP stays empty if the failure came
                // from GetPosInfo itself.
                return JsonConvert.SerializeObject(new ServiceResult<PosTranPayHD>
                {
                    IsSucceed = false,
                    ErrorCode = 404,
                    Message = "无法连接到远程云主机[" + ip + "]"
                });
            }
        }

        public string GetWechatPayNo()
        {
            // Matches NetPay "WxPay" or "WxBarcode", and returns null when no payment method
            // matches.
            return _payments.Where(p => (p.NetPay == "WxPay" || p.NetPay == "WxBarcode")).Select(p => p.PayNo).FirstOrDefault();
        }
        public string GetAliPayNo()
        {
            // Matches NetPay "AliBarcode" or "Alipay", and returns null when no payment method
            // matches.
            return _payments.Where(p => (p.NetPay == "AliBarcode" || p.NetPay == "Alipay")).Select(p => p.PayNo).FirstOrDefault();
        }

        public string GetPayNo()
        {
            // Matches by substring of PayName rather than by NetPay, giving a generic scan-payment
            // fallback.
            return _payments.Where(p => p.PayName.Contains("付款码") || p.PayName.Contains("扫码")).Select(p => p.PayNo).FirstOrDefault();
        }
    }
}
