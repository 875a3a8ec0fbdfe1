/*
 * Handles front-desk member work: topping up a member's stored-value card, optionally paid with a
 * WeChat or Alipay payment code, listing member types, and creating or editing members. A top-up
 * checks the shift, the card-type rule and the payment code, and charges the code through the pay
 * service when one is given. It then works out any bonus from the member type's tier and records
 * the change through MbUp. Only after MbUp succeeds does it block on background work that prints a
 * receipt, updates and recharges the card, messages the member and writes the flow, log and
 * payment records. Saving a member uploads it first, then copies the server's member and card
 * records into local storage.
 */
using CalraRel.Core.Common;
using CalraRel.Core.Common.Pay.Model;
using Newtonsoft.Json;
using WelbeRex.IModuleServices.Basic;
using TorveTor.Core.Common;
using TorveTor.IModuleServices.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder.Models;
using TorveTor.IModuleServices.DataSync;
using TorveTor.Print;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using SyncPosMbInfo = TorveTor.IModuleServices.DataSync.Models.PosMbInfo;


namespace TorveTor.Events
{
    public partial class FormEvents
    {
        public string ScancodeMbCard(string amt, int mbinfoId, string cardId, string payWay, string scancode)
        {
            // The amount must parse as a decimal, or this throws before any check runs. It may be
            // negative, and the card update below treats that case separately.
            var cardAmt = decimal.Parse(amt);
            // The bonus stays zero unless a tier of the member type's add scheme matches the
            // amount.
            var soluAmt = 0M; var result = new ServiceResult() { IsSucceed = true };
            var shiftNo = ServiceBase.StaticGetService<IBasicFenviZa>().GetCurrentShiftFlowNo();
            string outTradeNo = "";
            // A top-up is refused when there is no current shift number, or when IsShift reports
            // true for it.
            if (string.IsNullOrEmpty(shiftNo) || ServiceBase.StaticGetService<IPosTranpayService>().IsShift(shiftNo))
                return JsonConvert.SerializeObject(ServiceResult.Create(false, "", "未开班，不能进行结账"));
            // Stays 0 when no channel setting exists, and the official-channel configuration
            // checks below compare against 0.
            int payChannel = 0;
            var s = ServiceBase.StaticGetService<IScFenviZa>().GetPaywayChannel();
            if (s != null)
            {
                switch (s.PValue)
                {
                    case "T": payChannel = (int)PayWayChannel.TaiXing; break; //天波
                    case "L": payChannel = (int)PayWayChannel.LcsWay; break;
                    case "S": payChannel = (int)PayWayChannel.ShatlWay; break;
                    case "X": payChannel = (int)PayWayChannel.XinWa; break;
                    default: payChannel = (int)PayWayChannel.Offical; break;//官方
                }
            }

            var scancodepay = PayProvider.GetPayProvider(scancode);
            var payTranFlowNo = ServiceBase.StaticGetService<IBasicFenviZa>().GetPayTranFlowNo();
            // The first payment method for payWay supplies the NetPay kind matched against the
            // code and the name printed on the receipt.
            var payment =
                ServiceBase.StaticGetService<IPaymentService>().GetPaymentsByPayNos(new[] { payWay }).FirstOrDefault();
            //查询会员信息
            var mbinfo = ServiceBase.StaticGetService<IMbFenviZa>().GetMbInfoById(mbinfoId);
            //会员类型 
            var mbType = ServiceBase.StaticGetService<IMbTypeService>().GetMbTypeByTypeId(mbinfo.Mbtype);
            // When icCard_using is "2", only members whose type has card property "WX" can be
            // topped up here.
            if (ServiceBase.StaticGetService<ITSSysFenviZa>().GetTSSysInfoByName("icCard_using").PValue == "2" && mbType.MbCardProp != "WX")
                return JsonConvert.SerializeObject(new ServiceResult<PosTranPayHD> { IsSucceed = false, Message = "充值失败，前台不支持IC卡充值！" });
            // With an empty code nothing is charged, and the top-up continues with an empty
            // out-trade number.
            if (!string.IsNullOrEmpty(scancode))
            {
                //判断是否为微信或支付宝付款码
                if ((scancodepay == PayType.WxPay && payment.NetPay == "WxBarcode") ||
                (scancodepay == PayType.AliPay && payment.NetPay == "AliBarcode"))
                {
                    //判断官方微信或支付宝支付时门店是否配置了商户号

                    if (scancodepay == PayType.WxPay && payChannel == 0 && GetWechatPayNo() == null)
                    {
                        result = new ServiceResult() { IsSucceed = false, Message = $"本次支付为微信扫码，但在官方通道下未进行设置-{_wareHouse.Account}-{_wareHouse.WareHouseID}" };
                        return JsonConvert.SerializeObject(result);
                    }
                    if (scancodepay == PayType.AliPay && payChannel == 0 && GetAliPayNo() == null)
                    {
                        result = new ServiceResult() { IsSucceed = false, Message = $"本次支付为支付宝扫码，但在官方通道下未进行设置-{_wareHouse.Account}-{_wareHouse.WareHouseID}" };
                        return JsonConvert.SerializeObject(result);
                    }
                    // The wallet kind decides both the channel call and nothing else here; any
                    // code not matching its configured barcode method was already rejected above.
                    var isWechat = scancodepay == PayType.WxPay ? true : false;
                    var payRs = ServiceBase.StaticGetService<IActPayService>().RealPay(_wareHouse.Account.GetValueOrDefault(),
                        _wareHouse.WareHouseName, _wareHouse.WareHouseID, scancode, amt, payChannel, payTranFlowNo, isWechat);
                    // The charge counts as done only when a provider trade number comes back. A
                    // null response, data or result value all count as failure, and the
                    // pay-success flag is not read.
                    outTradeNo = payRs?.Data?.ResultVal?.OutTradeNo;
                    if (string.IsNullOrEmpty(outTradeNo))
                    {
                        result = new ServiceResult() { IsSucceed = false, Message = "充值失败，扫码支付未成功！" };
                        return JsonConvert.SerializeObject(result);
                    }


                }
                else
                {
                    result = new ServiceResult<PosTranPayHD> { IsSucceed = false, Message = "充值失败，无效付款码！" };
                    return JsonConvert.SerializeObject(result);
                }
            }
            // Both numbers are reused in each card-flow record and in the payment record written
            // after a successful top-up.
            var tranFlowNo = ServiceBase.StaticGetService<IBasicFenviZa>().GetFlowNo();//获取流水号
            var tranFlowNo2 = ServiceBase.StaticGetService<IBasicFenviZa>().GetTranFlowNo();

            // Member data from the basic data package, looked up by TId. Its card balance, not the
            // local card's, feeds the first flow record's amounts.
            var mbinfo1 = ServiceBase.StaticGetService<IBasicDataPackageService>().GetMbInfoData(mbinfo.TId);
            //会员卡
            var card = ServiceBase.StaticGetService<IMbCardService>().GetMbCardByCardIds(new[] { mbinfo.MbCardNo }).FirstOrDefault();
            var posinfo = ServiceBase.StaticGetService<IPosFenviZa>().GetPosInfo();
            // The tier used is the first one where StartAmt <= amount <= EndAmt. Example: a 200
            // top-up in a 100–500 tier with SoluAmt 10 gives a bonus of 10 for GiftType "A".
            var solu = mbType.AddSolu;
            if (!string.IsNullOrEmpty(solu))
            {
                var soluD = ServiceBase.StaticGetService<ISoluDetailService>().GetSoluDetailBySoluNo(solu, "SLMbA")
                    .Where(t => t.StartAmt <= cardAmt && t.EndAmt >= cardAmt).FirstOrDefault();
                if (soluD != null)
                {
                    if (soluD.GiftType == "A")
                    {
                        soluAmt = soluD.SoluAmt.GetValueOrDefault();
                    }
                    else if (soluD.GiftType == "P")
                    {
                        // For GiftType "P", SoluAmt is a percentage: SoluAmt 10 on a 200 top-up
                        // gives 10 / 100 * 200 = 20. Any other gift type leaves the bonus at 0.
                        soluAmt = (soluD.SoluAmt.GetValueOrDefault() / 100) * cardAmt;
                    }
                }
            }
            //卡余及信息变动日志表
            var mbLog = new MbInfoLog()
            {
                Account = _wareHouse.Account.GetValueOrDefault(),
                MbExt = card?.MbExt,
                MbNo = mbinfo.MbNo,
                MbRemark = $"{amt}{"前台充值"}",
                MbState = "充值",//“充值”、“退卡”、“转卡”、“换卡”、“交易”等
                OperID = LoginUser.UserName,
                Operdate = DateTime.Now,
                WarehouseID = _wareHouse.WareHouseID
            };
            // The local card's added amount changes only when the card is found. A positive amount
            // is always added. A negative one is added only when the current balance covers it:
            // balance 30 and amount -20 is applied, but -40 leaves the card unchanged, as does a
            // null balance.
            if (card != null)
            {
                if (cardAmt >= 0)//如果卡充值金额不为负
                {
                    card.CardAddAmt = card.CardAddAmt + cardAmt; card.CardUpFlag = "N";
                }
                else
                {
                    //如果卡余额+卡充值金额≥0 && 卡充值金额＜0
                    if (card.CardCurrAmt >= -cardAmt && cardAmt < 0)
                    { card.CardAddAmt = card.CardAddAmt + cardAmt; card.CardUpFlag += "N"; }
                }

            }

            //会员卡流水
            var cardFlow = new MbCardFlow()
            {
                Accdate = GetAccDate().ToString("yyyy-MM-dd"),
                Account = _wareHouse.Account.GetValueOrDefault(),
                AddAmt = cardAmt + soluAmt,
                WarehouseID = _wareHouse.WareHouseID,
                AddScore = 0,
                AddTcAmt = 0,
                AddType = "A",
                RealAmt = cardAmt,
                RemainAmt = mbinfo1.MbCard.CardCurrAmt + cardAmt + soluAmt,
                LastCardAmt = mbinfo1.MbCard.CardCurrAmt + cardAmt + soluAmt,
                CardAmtLeft_b = mbinfo1.MbCard.CardCurrAmt,
                OutTradeNo = outTradeNo,
                PosNO = posinfo.PosNo,
                DiscountAmt = 0,
                CardId = cardId,
                MbNo = mbinfo.MbNo,
                OperId = LoginUser.UserName,
                MbExt = card?.MbExt,
                UploadStatus = "N",//上传2G状态
                PaidFlag = "Y",   //是否清分
                Remark = "前台充值",
                PayWay = payWay,
                OperDate = DateTime.Now,
                TranFlowNo = tranFlowNo,
                TranFlowNoHD = tranFlowNo2
            };
            // MbUp receives the package card together with the log and the first flow record.
            // Everything after it runs only when it reports success.
            var res = MbUp(mbinfo1.MbCard, mbLog, cardFlow);
            if (res.IsSucceed)
            {

                // The local card's balance before the top-up. It appears on the receipt and as the
                // prior balance in the second flow record.
                var beforAmt = card.CardCurrAmt.GetValueOrDefault();
                // The work runs on a pool thread, but Wait blocks the caller until it finishes.
                // Any exception inside surfaces from Wait as an AggregateException.
                Task.Run(() =>
                {
                    var Data = ServiceBase.StaticGetService<ITsPosFenviZa>().GetTsPosInfoByScat(posinfo.PosNo);
                    new PrintCommon().mbTopUpPrint(mbinfo1, posinfo.PosNo, LoginUser, Data, payment.PayName, cardAmt, beforAmt, soluAmt);
                    result.IsSucceed = ServiceBase.StaticGetService<IMbCardService>().UpdateMbCard(cardId,
                        mbinfo1.MbCard.CardCurrAmt.GetValueOrDefault(),
                        mbinfo1.MbCard.CardAddAmt.GetValueOrDefault(), mbinfo1.MbCard.CardAmt_b.GetValueOrDefault());
                    // This call assigns result.IsSucceed last, so it alone decides whether the
                    // member message and the records below are written.
                    result.IsSucceed = ServiceBase.StaticGetService<IMbCardService>().RechargeMbCard(cardId, cardAmt + soluAmt);
                    if (result.IsSucceed)
                    {
                        // The member is told the new balance computed for the first flow record,
                        // which includes the bonus.
                        SendMbInfoMsg(mbinfo.MbName, cardAmt, cardFlow.LastCardAmt,
                            card.CardCurrScore, mbinfo.MbMobile);
                        var accDate = GetAccDate();
                        // Differs from the first flow record: PaidFlag is "N", there is no
                        // out-trade number or remark, and the prior balance comes from the local
                        // card.
                        var model = new MbCardFlow()
                        {
                            Accdate = accDate.ToString("yyyy-MM-dd"),
                            Account = _wareHouse.Account.GetValueOrDefault(),
                            AddAmt = cardAmt + soluAmt,
                            WarehouseID = _wareHouse.WareHouseID,
                            AddScore = 0,
                            AddTcAmt = 0,
                            AddType = "A",
                            CardAmtLeft_b = beforAmt,//卡充值前余额
                            LastCardAmt = cardFlow.LastCardAmt,
                            RemainAmt = cardFlow.LastCardAmt,
                            PosNO = posinfo.PosNo,
                            DiscountAmt = 0,
                            CardId = cardId,
                            MbNo = mbinfo.MbNo,
                            OperId = LoginUser.UserName,
                            MbExt = card.MbExt,
                            UploadStatus = "N",//上传2G状态
                            PaidFlag = "N",   //是否清分
                            PayWay = payWay,
                            OperDate = DateTime.Now,
                            RealAmt = cardAmt,
                            TranFlowNo = tranFlowNo,
                            TranFlowNoHD = tranFlowNo2
                        };
                        ServiceBase.StaticGetService<IMbCardFlowService>().AddMbCardFlow(model);
                        ServiceBase.StaticGetService<IMbInfoLogService>().AddMbInfoLog(new MbInfoLog()
                        {
                            Account = _wareHouse.Account.GetValueOrDefault(),
                            MbExt = card.MbExt,
                            MbNo = mbinfo.MbNo,
                            MbRemark = $"{amt}{"前台充值"}",
                            MbState = "充值",//“充值”、“退卡”、“转卡”、“换卡”、“交易”等
                            OperID = LoginUser.UserName,
                            Operdate = DateTime.Now,
                            WarehouseID = _wareHouse.WareHouseID
                        });
                        // The remark joins the card number, the member name, "L", the balance and
                        // the score with no separators.
                        AddTranPay(cardAmt, soluAmt, outTradeNo, payWay, mbinfo1.MbCard.CardID, mbinfo1.MbInfo.mbNo,
                            $"{mbinfo1.MbInfo.mbCardNo}{mbinfo1.MbInfo.mbName}{"L"}{mbinfo1.MbCard.CardCurrAmt}{mbinfo1.MbCard.CardCurrScore}", tranFlowNo, tranFlowNo2, shiftNo);
                    }
                    var results = JsonConvert.SerializeObject(result);
                    return results;
                }).Wait();
            }
            else
            {
                // MbUp's own message is passed back when the card change fails.
                result = new ServiceResult() { IsSucceed = false, Message = res.Message };
            }

            // Serialized only after the blocking wait, so it carries the outcome set by the
            // background work.
            return JsonConvert.SerializeObject(result);
        }

        /// <summary>
        /// 获取所有会员类型
        /// </summary>
        /// <returns></returns>
        public string GetMbTypes()
        {
            return JsonConvert.SerializeObject(new ServiceResult<List<MbType>>()
            {
                IsSucceed = true,
                Entity = ServiceBase.StaticGetService<IMbTypeService>().GetMbTypes()//查询会员类型
            });
        }

        /// <summary>
        /// 新增或修改会员
        /// </summary>
        /// <returns></returns>
        public string AddMbInfo(string mbInfo, bool isedit)
        {
            // The member text must deserialize to an object, or the next assignment throws.
            var info = JsonConvert.DeserializeObject<PosMbInfo>(mbInfo);
            info.Account = _wareHouse.Account.GetValueOrDefault();
            info.WarehouseID = _wareHouse.WareHouseID;
            info.UploadFlag = "Y";
            info.CreateDate = DateTime.Now;
            info.CreateMan = LoginUser.UserName;
            // These server-side fields overwrite whatever the caller sent, for both new and edited
            // members.
            info.CardState = "正常";
            //会员类型
            var mbType = ServiceBase.StaticGetService<IMbTypeService>().GetMbTypeByTypeId(info.Mbtype);
            info.MbExt = mbType.MbExt;
            // Duplicate member number and mobile checks run only for new members. Edits skip both
            // checks.
            if (!isedit)
            {
                if (ServiceBase.StaticGetService<IMbFenviZa>().MemberVerify(info.MbNo))
                    return JsonConvert.SerializeObject(new ServiceResult() { IsSucceed = false, Message = "会员编号已存在" });
                if (ServiceBase.StaticGetService<IMbFenviZa>().MemberVerify(info.MbMobile))
                    return JsonConvert.SerializeObject(new ServiceResult() { IsSucceed = false, Message = "手机已存在" });
            }
            //上传会员信息
            var upResult = ServiceBase.StaticGetService<IBasicDataPackageService>().UpMbInfo(new SyncPosMbInfo()
            {
                TId = info.TId,
                mbCardNo = string.IsNullOrEmpty(info.MbCardNo) ? null : info.MbCardNo,
                TAccount = info.Account,
                WarehouseID = info.WarehouseID,
                mbtype = info.Mbtype,
                mbNo = info.MbNo,
                mbName = info.MbName,
                mbMail = info.MbMail,
                idCardno = info.IdCardno,
                mbSex = info.MbSex,
                mbBirthday = info.MbBirthday,
                mbAdd = info.MbAdd,
                mbZip = info.MbZip,
                mbMobile = info.MbMobile,
                mbTel = info.MbTel,
                MbExt = info.MbExt,
                cardState = "正常",
                Remark = info.Remark,
                CreateDate = info.CreateDate,
                CreateMan = info.CreateMan,
                DeliveryCardFlag = info.DeliveryCardFlag
            });
            // On success the upload's Entity holds the member's id as text, and int.Parse throws
            // if it is not numeric.
            if (upResult.IsSucceed)
            {
                info.TId = int.Parse(upResult.Entity);
                var mbInfoData = ServiceBase.StaticGetService<IBasicDataPackageService>().GetMbInfoData(Convert.ToInt32(upResult.Entity));
                // The server's member and card are converted to local types by a JSON round trip.
                // Properties match by name, which Json.NET compares case-insensitively by default.
                ServiceBase.StaticGetService<IMbFenviZa>().AddMbInfo(
                    JsonConvert.DeserializeObject<PosMbInfo>(JsonConvert.SerializeObject(mbInfoData.MbInfo)));
                // The add calls run for edits as well as for new members.
                ServiceBase.StaticGetService<IMbCardService>().AddMbCard(new List<MbCard>()
                {
                    JsonConvert.DeserializeObject<MbCard>(JsonConvert.SerializeObject(mbInfoData.MbCard))
                });
            }
            // The upload's result is passed back as is, even when the local copy steps above ran.
            return JsonConvert.SerializeObject(new ServiceResult()
            {
                IsSucceed = upResult.IsSucceed,
                ErrorCode = upResult.ErrorCode,
                Message = upResult.Message
            });
        }
    }
}
