/*
 * Refunds single payment records of an order, changes a record's amount, and lists the payment
 * records of the current order, all as calls from the POS browser UI. Both refund methods read the
 * POS info and the payment record, then choose one of three paths by pay way: member card balance
 * (first writing the amount onto a physical IC card when that setting is on), coupon return, or an
 * online refund through a pay client chosen by the configured payway channel. They return a
 * serialized ServiceResult, and on success they push a notification script into the embedded
 * browser. Refund and modify calls that reach their end set IsTask on the download data service. A
 * CommunicateException becomes a failed result with ErrorCode 404 that names the POS IP address.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Windows.Forms;
using CefSharp;
using CalraRel.Core.Common.ServicesException;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PosPrint;
using TorveTor.Core.Common;
using TorveTor.Core.Common.Pay.BaseModel;
using TorveTor.Core.Common.Pay.Client.Pay;
using TorveTor.Core.Common.Pay.Model;
using TorveTor.IModuleServices.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder.Models;
using TorveTor.IModuleServices.DataSync;
using TorveTor.WebUI;

namespace TorveTor.Events
{
    public partial class FormEvents
    {
        /// <summary>
        /// Refunds the payment record with this id and returns the result as JSON. Unlike
        /// DelPosTranPayHDById, it deletes nothing on success. It reads the record through
        /// IPosTranpayService with no keyed lookup, sends NetPay "WxMbNoPay" down the member card
        /// path as well as pay way "D", and has no "X" channel case.
        /// </summary>
        public string DelPosTranPayById(int id)
        {
            // Declared outside the try so the catch can put it in its message; it is still empty
            // if GetPosInfo itself throws.
            string ipAddress = "";
            string json;
            try
            {
                var posInfo = ServiceBase.StaticGetService<IPosFenviZa>().GetPosInfo();
                ipAddress = posInfo.IpAddress;
                bool isServer = posInfo.HkSvrFlag == "Y";
                // Starts as failed. Only the coupon path or the final success block changes
                // IsSucceed.
                var result = new ServiceResult<bool>() { IsSucceed = false };

                // dog is built from the warehouse account (0 when null) and the warehouse id, and
                // it is the first argument of every online refund call below.
                var dog = DogUtil.GenSaaSDog(_wareHouse.Account ?? 0, _wareHouse.WareHouseID);

                var posTran = ServiceBase.StaticGetService<IPosTranpayService>().GetUpPosTranPayById(id);
                var payway = ServiceBase.StaticGetService<IScFenviZa>().GetPaywayChannel();
                // Stays null unless an online refund call is made; the final success check depends
                // on this.
                Rslt<PayClientResponse> rslt = null;
                // Defaults to true so the online path is judged only by rslt. The member card and
                // coupon paths overwrite it with their own outcome.
                bool refundOk = true;
                // The payment type whose PayNo equals the record's PayWay, or null if none
                // matches. The test below checks PayWay "D" first, so for "D" the payment is not
                // read.
                var payment = _payments.Where(p => p.PayNo == posTran.PayWay).FirstOrDefault();
                if (posTran.PayWay == "D" || payment.NetPay == "WxMbNoPay")
                {
                    #region 会员卡退款
                    var service = ServiceBase.StaticGetService<ITSSysFenviZa>();
                    // "icCard_using" decides whether a physical IC card is written; the value of
                    // "icCardPrivateKey" is passed to every AddCardAmt call.
                    var tSSysInfo = service.GetTSSysInfoByName("icCard_using");
                    var tSSysInfo2 = service.GetTSSysInfoByName("icCardPrivateKey");
                    // The member is found by the record's card number, and the card by that
                    // member's MbCardNo, taking the first match.
                    var posMbInfo = ServiceBase.StaticGetService<IMbFenviZa>().GetMbInfoByCardNo(posTran.CardNo);
                    var mbCard = ServiceBase.StaticGetService<IMbCardService>().GetMbCardByCardIds(new string[] { posMbInfo.MbCardNo }).FirstOrDefault();
                    // Only when icCard_using is "2" is the physical card touched: connect, find
                    // the card, then credit it. Each failure returns at once with the helper's
                    // message, before any server balance change, so IsTask is not set.
                    if (tSSysInfo.PValue == "2")
                    {
                        var connectRslt = MELMEMEX.SuperMarket.control.IcCardHelper.Connect();
                        if (!connectRslt.IsDefaultBizSuccess)
                        {
                            return JsonConvert.SerializeObject(new ServiceResult<bool>
                            {
                                IsSucceed = false,
                                Message = connectRslt.Message
                            });
                        }
                        var searchRslt = MELMEMEX.SuperMarket.control.IcCardHelper.SearchCard();
                        if (!searchRslt.IsDefaultBizSuccess)
                        {
                            return JsonConvert.SerializeObject(new ServiceResult<bool>
                            {
                                IsSucceed = false,
                                Message = searchRslt.Message
                            });
                        }
                        // Credits PayAmt to the card, passing the card's current server balance
                        // (CardCurrAmt.Value) cast to uint.
                        var rslt2 = MELMEMEX.SuperMarket.control.IcCardHelper.AddCardAmt(tSSysInfo2.PValue, posTran.CardNo, posTran.PayAmt, (uint)mbCard.CardCurrAmt.Value);
                        if (!rslt2.IsDefaultBizSuccess)
                        {
                            return JsonConvert.SerializeObject(new ServiceResult<bool>
                            {
                                IsSucceed = false,
                                Message = rslt2.Message
                            });
                        }
                    }
                    // ReturnMbCardAmt returns the amount to the member's balance by member id and
                    // card id. Its bool becomes Entity, the message and refundOk.
                    result.Entity = ReturnMbCardAmt(posTran.PayAmt.ToString(), posMbInfo.Id, mbCard.CardID, posTran.PayWay);
                    result.Message = result.Entity ? "退款成功" : "退款失败";
                    refundOk = result.Entity;
                    // If the server balance update failed after the card was credited, the same
                    // amount is taken back off the card (negative PayAmt) so the card and the
                    // server agree; if that also fails, the helper's message is returned.
                    if (!result.Entity && tSSysInfo.PValue == "2")
                    {
                        var rslt2 = MELMEMEX.SuperMarket.control.IcCardHelper.AddCardAmt(tSSysInfo2.PValue, posTran.CardNo, -posTran.PayAmt, (uint)mbCard.CardCurrAmt.Value);
                        if (!rslt2.IsDefaultBizSuccess)
                        {
                            return JsonConvert.SerializeObject(new ServiceResult<bool>
                            {
                                IsSucceed = false,
                                Message = rslt2.Message
                            });
                        }
                    }
                    #endregion
                }
                else if (payment.NetPay == "yccp")
                {
                    // Coupon path: returns the coupon by its number and the record's flow number
                    // with a count of 1, then copies the outcome into IsSucceed and refundOk.
                    var rs = ServiceBase.StaticGetService<IBasicDataPackageService>().ReturnCoupon(posTran.CoinNo, posTran.Flowno, 1);
                    result.IsSucceed = rs.IsSucceed;
                    result.Message = result.IsSucceed ? "退还成功" : "退还失败";
                    refundOk = rs.IsSucceed;
                }
                else
                {
                    // The online refund is tried only when the record has an OutTradeNo. Without
                    // one, rslt stays null and the check below counts the refund as successful.
                    if (!string.IsNullOrEmpty(posTran.OutTradeNo))
                    {
                        var paymentChannel = _payments.Where(p => p.PayNo == posTran.PayWay).FirstOrDefault();

                        PayClientRouter payClientRouter = new PayClientRouter();

                        // The router picks the pay client by warehouse account, using 0 when it is
                        // null.
                        PayClient payClient = payClientRouter.GetPayClient(_wareHouse.Account ?? 0);
                        if (paymentChannel != null && payway != null)
                        {
                            // Switches on the shop-wide payway channel setting, not on the record.
                            // For example, PValue "L" always calls StartSaobeipayRefund2, whatever
                            // the NetPay. Every call refunds the full PayAmt against OutTradeNo,
                            // with the warehouse name plus a refund suffix as the description and
                            // the POS number.
                            switch (payway.PValue)
                            {
                                case "T":// 多拉宝支付常规接口退款
                                    rslt = payClient.StartDuolabaopayRefund2(dog, posTran.PayAmt.ToString(), _wareHouse.WareHouseName + "退款", posTran.OutTradeNo, "", "", "", posInfo.PosNo, "");
                                    break;
                                case "L":// 收呗支付接口退款
                                    rslt = payClient.StartSaobeipayRefund2(dog, posTran.PayAmt.ToString(), _wareHouse.WareHouseName + "退款", posTran.OutTradeNo, "", "", "", posInfo.PosNo, "");
                                    break;
                                case "S"://乐刷支付常规接口退款
                                    rslt = payClient.StartLeshuapayRefund2(dog, posTran.PayAmt.ToString(), _wareHouse.WareHouseName + "退款", posTran.OutTradeNo, "", "", "", posInfo.PosNo, "");
                                    break;
                                default:
                                    // If NetPay matches neither pair, no call is made and rslt
                                    // stays null, which the final check treats as success.
                                    if (paymentChannel.NetPay == "WxBarcode" || paymentChannel.NetPay == "WxPay") // 微信退款
                                        rslt = payClient.StartWxpayRefund2(dog, posTran.PayAmt.ToString(), _wareHouse.WareHouseName + "退款", posTran.OutTradeNo, "", "", "", posInfo.PosNo, "");
                                    else if (paymentChannel.NetPay == "AliBarcode" || paymentChannel.NetPay == "Alipay") // 支付宝退款
                                        rslt = payClient.StartAlipayRefund2(dog, posTran.PayAmt.ToString(), _wareHouse.WareHouseName + "退款", posTran.OutTradeNo, "", "", "", posInfo.PosNo, "");
                                    break;
                            }
                        }
                    }

                    // Only the message is set here; success is decided after this branch.
                    if (rslt != null && rslt.IsDefaultBizSuccess)
                    {
                        result.Message = result.Message = "退款成功";
                    }
                    else if (rslt != null && !rslt.IsDefaultBizSuccess)
                    {
                        // On a failed online refund the pay client's business error message is
                        // shown.
                        result.Message = result.Message = rslt.BizErrorRslt().Message;
                    }
                }
                // A null rslt means no online refund call was made, which covers the member card
                // and coupon paths. Those cases take this branch only when their own refund succeeded.
                if (refundOk && (rslt == null || rslt.IsDefaultBizSuccess))
                {
                    result.IsSucceed = true;
                    // The browser is notified only when _form is set and its inner form exists, by
                    // running callNotifi('false') in the page.
                    if (this._form != null)
                    {
                        Form1 form = this._form as Form1;
                        if (form._form != null)
                        {
                            form._form.Browser.ExecuteScriptAsync("callNotifi('false')");
                        }
                    }
                }
                //开启补偿任务线程，客户端将数据发送至服务端
                ServiceBase.StaticGetService<IDownloadDataService>().IsTask = true;

                json = JsonConvert.SerializeObject(result);
            }
            catch (CommunicateException ex)
            {
                // Only CommunicateException is caught; any other exception reaches the caller.
                json = JsonConvert.SerializeObject(new ServiceResult<bool>
                {
                    IsSucceed = false,
                    ErrorCode = 404,
                    Message = "无法连接到远程云主机[" + ipAddress + "]"
                });
            }
            return json;
        }

        /// <summary>
        /// Refunds a PosTranPayHD record the same way as DelPosTranPayById and deletes it after a
        /// successful refund. The member card path is taken only for pay way "D", the physical card
        /// is skipped for "WX" member types, and channel "X" is added.
        /// </summary>
        public string DelPosTranPayHDById(int id)
        {
            string ipAddress = "";
            string json;
            try
            {
                IPosFenviZa service = ServiceBase.StaticGetService<IPosFenviZa>();
                PosInfo posInfo = service.GetPosInfo();
                ipAddress = posInfo.IpAddress;
                // "Secondary" selects the keyed service registration when HkSvrFlag is "Y";
                // otherwise the key is null.
                string keyName = posInfo.HkSvrFlag == "Y" ? "Secondary" : null;
                var result = new ServiceResult<bool>() { IsSucceed = false };
                var dog = DogUtil.GenSaaSDog(_wareHouse.Account ?? 0, _wareHouse.WareHouseID);
                // The record is read through the keyed service, while the delete below goes
                // through the default registration.
                PosTranPayHD posTran = ServiceBase.StaticGetServiceByKey<IPosTranPayHDService>(keyName).GetPosTranPayHDById(id);
                var payway = ServiceBase.StaticGetService<IScFenviZa>().GetPaywayChannel();
                Rslt<PayClientResponse> rslt = null;
                bool refundOk = true;
                var payment = _payments.Where(p => p.PayNo == posTran.PayWay).FirstOrDefault();
                if (posTran.PayWay == "D")
                {
                    #region 会员卡退款
                    var service2 = ServiceBase.StaticGetService<ITSSysFenviZa>();
                    var tSSysInfo = service2.GetTSSysInfoByName("icCard_using");
                    var tSSysInfo2 = service2.GetTSSysInfoByName("icCardPrivateKey");
                    var posMbInfo = ServiceBase.StaticGetService<IMbFenviZa>().GetMbInfoByCardNo(posTran.CardNo);
                    var mbCard = ServiceBase.StaticGetService<IMbCardService>().GetMbCardByCardIds(new string[] { posMbInfo.MbCardNo }).FirstOrDefault();
                    // The member type is loaded only to read MbCardProp, which decides whether the
                    // physical card is written.
                    var mbType = ServiceBase.StaticGetService<IMbTypeService>().GetMbTypeByTypeId(posMbInfo.Mbtype);
                    //兼容处理：1.0.0.4之前版本的会员卡可以使用。1.0.0.4及1.0.0.4之后的微信会员卡不存在实体卡片，无需反写金额到会员卡
                    if (tSSysInfo.PValue == "2" && mbType.MbCardProp != "WX")
                    {
                        var connectRslt = MELMEMEX.SuperMarket.control.IcCardHelper.Connect();
                        if (!connectRslt.IsDefaultBizSuccess)
                        {
                            return JsonConvert.SerializeObject(new ServiceResult<bool>
                            {
                                IsSucceed = false,
                                Message = connectRslt.Message
                            });
                        }
                        var searchRslt = MELMEMEX.SuperMarket.control.IcCardHelper.SearchCard();
                        if (!searchRslt.IsDefaultBizSuccess)
                        {
                            return JsonConvert.SerializeObject(new ServiceResult<bool>
                            {
                                IsSucceed = false,
                                Message = searchRslt.Message
                            });
                        }
                        // Same card credit as in DelPosTranPayById: refund amount plus the current
                        // server balance cast to uint.
                        var rslt2 = MELMEMEX.SuperMarket.control.IcCardHelper.AddCardAmt(tSSysInfo2.PValue, posTran.CardNo, posTran.PayAmt, (uint)mbCard.CardCurrAmt.Value);
                        if (!rslt2.IsDefaultBizSuccess)
                        {
                            return JsonConvert.SerializeObject(new ServiceResult<bool>
                            {
                                IsSucceed = false,
                                Message = rslt2.Message
                            });
                        }
                    }
                    // The server balance refund runs for both physical and "WX" cards; only the
                    // card writes depend on the member type.
                    result.Entity = ReturnMbCardAmt(posTran.PayAmt.ToString(), posMbInfo.Id, mbCard.CardID, posTran.PayWay);
                    result.Message = result.Entity ? "退款成功" : "退款失败";
                    refundOk = result.Entity;
                    if (!result.Entity && tSSysInfo.PValue == "2" && mbType.MbCardProp != "WX")
                    {
                        // This reverses the card credit when the server balance update failed. The
                        // record is then kept below.
                        var rslt2 = MELMEMEX.SuperMarket.control.IcCardHelper.AddCardAmt(tSSysInfo2.PValue, posTran.CardNo, -posTran.PayAmt, (uint)mbCard.CardCurrAmt.Value);
                        if (!rslt2.IsDefaultBizSuccess)
                        {
                            return JsonConvert.SerializeObject(new ServiceResult<bool>
                            {
                                IsSucceed = false,
                                Message = rslt2.Message
                            });
                        }
                    }
                    #endregion
                }
                else if (payment.NetPay == "yccp")
                {
                    var rs = ServiceBase.StaticGetService<IBasicDataPackageService>().ReturnCoupon(posTran.CoinNo, posTran.Flowno, 1);
                    result.IsSucceed = rs.IsSucceed;
                    // The coupon message is prefixed with the record's CoinName.
                    result.Message = result.IsSucceed ? posTran.CoinName + "退还成功" : posTran.CoinName + "退还失败";
                    refundOk = rs.IsSucceed;
                }
                else
                {
                    if (!string.IsNullOrEmpty(posTran.OutTradeNo))
                    {
                        var paymentChannel = _payments.Where(p => p.PayNo == posTran.PayWay).FirstOrDefault();

                        PayClientRouter payclientRouter = new PayClientRouter();

                        PayClient payClient = payclientRouter.GetPayClient(_wareHouse.Account ?? 0);
                        if (paymentChannel != null && payway != null)
                        {
                            switch (payway.PValue)
                            {
                                case "T":// 多拉宝支付常规接口退款
                                    rslt = payClient.StartDuolabaopayRefund2(dog, posTran.PayAmt.ToString(), _wareHouse.WareHouseName + "退款", posTran.OutTradeNo, "", "", "", posInfo.PosNo, "");
                                    break;
                                case "L":// 收呗支付接口退款
                                    rslt = payClient.StartSaobeipayRefund2(dog, posTran.PayAmt.ToString(), _wareHouse.WareHouseName + "退款", posTran.OutTradeNo, "", "", "", posInfo.PosNo, "");
                                    break;
                                case "S"://乐刷支付常规接口退款
                                    rslt = payClient.StartLeshuapayRefund2(dog, posTran.PayAmt.ToString(), _wareHouse.WareHouseName + "退款", posTran.OutTradeNo, "", "", "", posInfo.PosNo, "");
                                    break;
                                // Channel "X" is handled here but not in DelPosTranPayById.
                                case "X":
                                    rslt = payClient.StartSuiXinFupayRefund2(dog, posTran.PayAmt.ToString(), _wareHouse.WareHouseName + "退款", posTran.OutTradeNo, "", "", "", posInfo.PosNo, "");
                                    break;
                                default:
                                    if (paymentChannel.NetPay == "WxBarcode" || paymentChannel.NetPay == "WxPay") // 微信退款
                                        rslt = payClient.StartWxpayRefund2(dog, posTran.PayAmt.ToString(), _wareHouse.WareHouseName + "退款", posTran.OutTradeNo, "", "", "", posInfo.PosNo, "");
                                    else if (paymentChannel.NetPay == "AliBarcode" || paymentChannel.NetPay == "Alipay") // 支付宝退款
                                        rslt = payClient.StartAlipayRefund2(dog, posTran.PayAmt.ToString(), _wareHouse.WareHouseName + "退款", posTran.OutTradeNo, "", "", "", posInfo.PosNo, "");
                                    break;
                            }
                        }
                    }

                    if (rslt != null && rslt.IsDefaultBizSuccess)
                    {
                        result.Message = result.Message = "退款成功";
                    }
                    else if (rslt != null && !rslt.IsDefaultBizSuccess)
                    {
                        result.Message = result.Message = rslt.BizErrorRslt().Message;
                    }
                }

                // The record is deleted only after a successful online refund, or when no online
                // call was made and any member card or coupon refund succeeded. A failed refund keeps the record.
                if (refundOk && (rslt == null || rslt.IsDefaultBizSuccess))
                {
                    // Entity holds the delete outcome, but IsSucceed is set to true whatever the
                    // delete returns.
                    result.Entity = ServiceBase.StaticGetService<IPosTranPayHDService>().DelPosTranPayHDById(id);
                    result.IsSucceed = true;
                    if (this._form != null)
                    {
                        Form1 form = this._form as Form1;
                        if (form._form != null)
                        {
                            form._form.Browser.ExecuteScriptAsync("callNotifi('false')");
                        }
                    }
                }

                //开启补偿任务线程，客户端将数据发送至服务端
                ServiceBase.StaticGetService<IDownloadDataService>().IsTask = true;

                json = JsonConvert.SerializeObject(result);
            }
            catch (CommunicateException ex)
            {
                json = JsonConvert.SerializeObject(new ServiceResult<bool>
                {
                    IsSucceed = false,
                    ErrorCode = 404,
                    Message = "无法连接到远程云主机[" + ipAddress + "]"
                });
            }
            return json;
        }

        /// <summary>
        /// Sets a new amount on the PosTranPayHD record through the keyed service and returns
        /// whether it changed.
        /// </summary>
        public bool ModifyPosTranPayHDById(int id, string payAmt)
        {
            try
            {
                PosInfo posInfo = ServiceBase.StaticGetService<IPosFenviZa>().GetPosInfo();

                string keyName = posInfo.HkSvrFlag == "Y" ? "Secondary" : null;

                bool result = false;
                // An id of 0 or less makes no call and returns false, but IsTask is still set.
                if (id > 0)
                {
                    // decimal.Parse uses the current culture; text that cannot be parsed throws
                    // FormatException, which the catch does not handle.
                    result = ServiceBase.StaticGetServiceByKey<IPosTranPayHDService>(keyName).ModifyPosTranPayHDById(id, decimal.Parse(payAmt));
                }
                ServiceBase.StaticGetService<IDownloadDataService>().IsTask = true;
                return result;
            }
            catch (CommunicateException)
            {
                // A communication failure returns false without setting IsTask.
                return false;
            }
        }

        /// <summary>
        /// 根据流水号查询付款记录
        /// </summary>
        /// <param name="isFastFood">是否快餐</param>
        /// <returns></returns>
        public string GetPosTranPayHDByFlowNo1(bool isFastFood = false)
        {
            // Declared outside the try so the catch message can include it.
            string ipAddress = "";
            try
            {
                ServiceResult<List<PosTranPayHD>> result = new ServiceResult<List<PosTranPayHD>>
                {
                    IsSucceed = true
                };
                IPosFenviZa service = ServiceBase.StaticGetService<IPosFenviZa>();
                PosInfo posInfo = service.GetPosInfo();
                ipAddress = posInfo.IpAddress;
                string keyName = posInfo.HkSvrFlag == "Y" ? "Secondary" : null;
                // Fast-food orders use the quick flow number; table orders use the current table's
                // transaction flow number.
                string flowNo = isFastFood ? _quickFlowNo : _currentPosDeskInfo.TranFlowno;
                // GetPosTranPayHDByFlowNo takes the same service key as the refund methods, so a
                // "Y" POS reads from the "Secondary" registration.
                var posTrans = GetPosTranPayHDByFlowNo(flowNo, keyName);
                // A row is kept only if DiscStrCn is empty and it is not a pay way "A" row with a
                // VipNo. For example, PayWay "A" with VipNo "123" is dropped, while PayWay "B"
                // with a VipNo is kept.
                result.Entity = posTrans.Where(p => string.IsNullOrEmpty(p.DiscStrCn) && (p.PayWay != "A" || string.IsNullOrEmpty(p.VipNo))).ToList();//过滤会员赠送和积分兑换
                return JsonConvert.SerializeObject(result);
            }
            catch (CommunicateException ex)
            {
                // The error result has the same shape as the success result, so the caller parses
                // both the same way.
                return JsonConvert.SerializeObject(new ServiceResult<List<PosTranPayHD>>
                {
                    IsSucceed = false,
                    ErrorCode = 404,
                    Message = "无法连接到远程云主机[" + ipAddress + "]"
                });
            }

        }
    }
}
