/*
 * Handles a member's stored-value card at the front-end form: recharging or deducting a balance,
 * opening a new card, looking up and updating member data, and masking a mobile number. Each
 * public method returns a ServiceResult serialized to JSON, so callers read IsSucceed and Message
 * from a string. Card changes follow one order. The log, card and flow records are built first.
 * They are handed to a sync call first (AddMbCard when opening, MbTranFlow when recharging). Only
 * when that call succeeds is the member messaged and the local card, flow and log written through
 * the module services. The account, warehouse and operator fields come from the form's _wareHouse
 * and LoginUser.
 */
using Autofac;
using Newtonsoft.Json;
using TorveTor.Core.Common;
using TorveTor.Core.Common.Pay.BaseModel;
using TorveTor.IModuleServices.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder.Models;
using TorveTor.IModuleServices.DataSync;
using MbCardData = TorveTor.IModuleServices.DataSync.Models.MbCardData;
using MbInfoData = TorveTor.IModuleServices.DataSync.Models.MbInfoData;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using MbCard = TorveTor.IModuleServices.CookbookOrder.Models.MbCard;

namespace TorveTor.Events
{
    public partial class FormEvents
    {
        /// <summary>
        /// Applies a signed amount to a member's card: amt is parsed as a decimal, where a positive
        /// value adds to the balance and a negative one deducts. When addType is "A", new flow
        /// numbers are generated; any other type reuses flowNo and flowhdno from the caller. Every
        /// failure comes back as a serialized ServiceResult with IsSucceed false rather than an
        /// exception. This includes a parse error, a failed card-writer step and an exception from
        /// a service.
        /// </summary>
        public string RechargeMbCard(string amt, int mbinfoId, string cardId, string payWay, decimal discountAmt, string paidFlag = "Y", string addType = "A", string flowhdno = "", string flowNo = "")
        {
            string str;
            string str1;
            ITSSysFenviZa tSSysFenviZa;
            try
            {
                // decimal.Parse throws on text such as "abc"; the catch at the end turns that into
                // a failure result carrying the exception message.
                decimal d = decimal.Parse(amt);
                // Starts as success and is only changed after the sync call, either by the local
                // card-service results or by the sync's failure message.
                ServiceResult serviceResult = new ServiceResult()
                {
                    IsSucceed = true
                };
                // Three views of the same member are loaded: the POS member record, the package
                // data keyed by its TId, and the local card matched by the member's card number.
                // FirstOrDefault gives null when no card matches.
                PosMbInfo mbInfoById = ServiceBase.StaticGetService<IMbFenviZa>().GetMbInfoById(mbinfoId);
                MbInfoData mbInfoData = ServiceBase.StaticGetService<IBasicDataPackageService>().GetMbInfoData(mbInfoById.TId);
                MbCard mbCard = ServiceBase.StaticGetService<IMbCardService>().GetMbCardByCardIds(new string[] { mbInfoById.MbCardNo }).FirstOrDefault<MbCard>();
                tSSysFenviZa = ServiceBase.StaticGetService<ITSSysFenviZa>();
                MbType mbTypeByTypeId = ServiceBase.StaticGetService<IMbTypeService>().GetMbTypeByTypeId(mbInfoById.Mbtype);
                // icCard_using decides below whether a physical IC card is written, and
                // icCardPrivateKey supplies the key value passed to the card writer.
                TSSysInfo tSSysInfoByName = tSSysFenviZa.GetTSSysInfoByName("icCard_using");
                TSSysInfo tSSysInfoByName1 = tSSysFenviZa.GetTSSysInfoByName("icCardPrivateKey");
                // Only deductions are checked, and the check uses the package data's balance
                // rather than the local card's.
                if (d < 0)
                {
                    decimal? cardCurrAmt = mbInfoData.MbCard.CardCurrAmt;
                    decimal? nullable = (cardCurrAmt.HasValue ? new decimal?(cardCurrAmt.GetValueOrDefault() + d) : null);
                    decimal num1 = new decimal();
                    // Example: CardCurrAmt 30 and amt "-50" give 30 + (-50) = -20, below zero, so
                    // the call stops with the insufficient-balance message. A null CardCurrAmt
                    // makes the sum null; the HasValue test then yields false and the deduction
                    // goes on.
                    if ((nullable.GetValueOrDefault() < num1 ? nullable.HasValue : false))
                    {
                        return JsonConvert.SerializeObject(new ServiceResult<bool>()
                        {
                            IsSucceed = false,
                            Message = "储值卡余额不足"
                        });
                    }
                }
                // The physical card is written only when all three hold: the IC card setting is
                // "2", payWay is "D" and the member type's MbCardProp is not "WX". Otherwise the
                // change is recorded in data only.
                if (tSSysInfoByName.PValue == "2" && payWay == "D" && mbTypeByTypeId.MbCardProp != "WX")
                {
                    // Connect and then SearchCard must both succeed before the amount is written;
                    // each failure returns the card helper's own message.
                    Rslt<bool> rslt = MELMEMEX.SuperMarket.control.IcCardHelper.Connect();
                    if (!rslt.IsDefaultBizSuccess)
                    {
                        return JsonConvert.SerializeObject(new ServiceResult<bool>()
                        {
                            IsSucceed = false,
                            Message = rslt.Message
                        });
                    }
                    rslt = MELMEMEX.SuperMarket.control.IcCardHelper.SearchCard();
                    if (!rslt.IsDefaultBizSuccess)
                    {
                        return JsonConvert.SerializeObject(new ServiceResult<bool>()
                        {
                            IsSucceed = false,
                            Message = rslt.Message
                        });
                    }
                    if (mbInfoById == null)
                    {
                        return JsonConvert.SerializeObject(new ServiceResult()
                        {
                            Message = "此IC卡查找不到会员信息，不能在门店消费"
                        });
                    }
                    decimal num2 = new decimal();
                    // amt is parsed again here; since decimal.Parse above already succeeded, num2
                    // holds the same value as d.
                    decimal.TryParse(amt, out num2);
                    string value = tSSysInfoByName1.PValue;
                    string mbCardNo = mbInfoById.MbCardNo;
                    decimal num3 = num2;
                    decimal? cardCurrAmt1 = mbCard.CardCurrAmt;
                    // The writer receives the key setting, the member's card number, the signed
                    // amount and the local card's current balance, or 0 when that is null. The
                    // connection is closed right after, whatever the write result.
                    Rslt<decimal> rslt1 = MELMEMEX.SuperMarket.control.IcCardHelper.AddCardAmt(value, mbCardNo, num3, cardCurrAmt1.GetValueOrDefault());
                    MELMEMEX.SuperMarket.control.IcCardHelper.CloseConnect();
                    if (!rslt1.IsDefaultBizSuccess)
                    {
                        return JsonConvert.SerializeObject(new ServiceResult<bool>()
                        {
                            IsSucceed = false,
                            Message = rslt1.Message
                        });
                    }
                }
                // Flow numbers default to the caller's values; only addType "A" replaces them with
                // numbers from the basic service's flow rules. Both flow records below share
                // whichever pair ends up here.
                str = flowNo;
                str1 = flowhdno;
                if (addType == "A")
                {
                    str = ServiceBase.StaticGetService<IBasicFenviZa>().GetCardTranFlowRule();
                    str1 = ServiceBase.StaticGetService<IBasicFenviZa>().GetCardTranFlowHDRule();
                }
                // The POS number from GetPosInfo is stamped on both flow records.
                PosInfo posInfo = ServiceBase.StaticGetService<IPosFenviZa>().GetPosInfo();
                // The remark is the raw amt text followed by the front-desk label and the add
                // type's label, e.g. amt "100" with addType "A" gives "100前台充值". MbState holds the
                // same label, which is empty for an unknown code.
                TorveTor.IModuleServices.CookbookOrder.Models.MbInfoLog mbInfoLog = new TorveTor.IModuleServices.CookbookOrder.Models.MbInfoLog()
                {
                    Account = _wareHouse.Account.GetValueOrDefault(),
                    MbExt = mbCard.MbExt,
                    MbNo = mbInfoById.MbNo,
                    MbRemark = string.Format("{0}{1}", amt, string.Concat("前台", this.GetAddTypeString(addType))),
                    MbState = this.GetAddTypeString(addType),
                    OperID = LoginUser.UserName,
                    Operdate = new DateTime?(DateTime.Now),
                    WarehouseID = _wareHouse.WareHouseID
                };
                // Adjusts the local card object in memory: the three balance fields move by d
                // together and CardUpFlag is set to "N". A field that is null stays null, because
                // the lifted addition is skipped for it.
                if (mbCard != null)
                {
                    // Example: CardCurrAmt 50, CardAddAmt 200 and CardAmt_b 50 with d = 20 become
                    // 70, 220 and 70.
                    if (d >= 0)
                    {
                        MbCard mbCard1 = mbCard;
                        decimal? nullable1 = mbCard1.CardCurrAmt;
                        decimal num4 = d;
                        mbCard1.CardCurrAmt = (nullable1.HasValue ? new decimal?(nullable1.GetValueOrDefault() + num4) : null);
                        MbCard mbCard2 = mbCard;
                        nullable1 = mbCard2.CardAddAmt;
                        num4 = d;
                        mbCard2.CardAddAmt = (nullable1.HasValue ? new decimal?(nullable1.GetValueOrDefault() + num4) : null);
                        MbCard mbCard3 = mbCard;
                        nullable1 = mbCard3.CardAmt_b;
                        num4 = d;
                        mbCard3.CardAmt_b = (nullable1.HasValue ? new decimal?(nullable1.GetValueOrDefault() + num4) : null);
                        mbCard.CardUpFlag = "N";
                    }
                    else
                    {
                        // A deduction is applied only when the local balance covers it; e.g. d =
                        // -30 needs CardCurrAmt of at least 30. A null or smaller local balance
                        // leaves the card fields untouched and raises no error here.
                        decimal? cardCurrAmt2 = mbCard.CardCurrAmt;
                        decimal num5 = -d;
                        if ((cardCurrAmt2.GetValueOrDefault() >= num5 ? cardCurrAmt2.HasValue : false))
                        {
                            if (d < 0)
                            {
                                MbCard mbCard4 = mbCard;
                                decimal? nullable2 = mbCard4.CardCurrAmt;
                                decimal num6 = d;
                                mbCard4.CardCurrAmt = (nullable2.HasValue ? new decimal?(nullable2.GetValueOrDefault() + num6) : null);
                                MbCard mbCard5 = mbCard;
                                nullable2 = mbCard5.CardAddAmt;
                                num6 = d;
                                mbCard5.CardAddAmt = (nullable2.HasValue ? new decimal?(nullable2.GetValueOrDefault() + num6) : null);
                                MbCard mbCard6 = mbCard;
                                nullable2 = mbCard6.CardAmt_b;
                                num6 = d;
                                mbCard6.CardAmt_b = (nullable2.HasValue ? new decimal?(nullable2.GetValueOrDefault() + num6) : null);
                                mbCard.CardUpFlag = "N";
                            }
                        }
                    }
                }
                // Two flows are built from the same inputs and flow numbers. The first has the
                // caller's addType and a zero discount; the second has type "Y" and carries
                // discountAmt. Both take the package card's balance as the balance passed to
                // GetCardFlow.
                List<TorveTor.IModuleServices.CookbookOrder.Models.MbCardFlow> mbCardFlows = new List<TorveTor.IModuleServices.CookbookOrder.Models.MbCardFlow>();
                string str7 = addType;
                string str8 = posInfo.PosNo;
                string str9 = payWay;
                string str10 = paidFlag;
                string str11 = cardId;
                string str12 = mbInfoById.MbNo;
                decimal num7 = d;
                decimal num8 = new decimal();
                decimal? cardCurrAmt3 = mbInfoData.MbCard.CardCurrAmt;
                TorveTor.IModuleServices.CookbookOrder.Models.MbCardFlow cardFlow = this.GetCardFlow(str7, str8, str9, str10, str11, str12, num7, num8, cardCurrAmt3.GetValueOrDefault(), mbInfoById.MbExt, str, str1);
                mbCardFlows.Add(cardFlow);
                List<TorveTor.IModuleServices.CookbookOrder.Models.MbCardFlow> mbCardFlows1 = mbCardFlows;
                string str13 = "Y";
                string str14 = posInfo.PosNo;
                string str15 = payWay;
                string str16 = paidFlag;
                string str17 = cardId;
                string str18 = mbInfoById.MbNo;
                decimal num9 = d;
                decimal num10 = discountAmt;
                decimal? nullable3 = mbInfoData.MbCard.CardCurrAmt;
                mbCardFlows1.Add(this.GetCardFlow(str13, str14, str15, str16, str17, str18, num9, num10, nullable3.GetValueOrDefault(), mbInfoById.MbExt, str, str1));
                // The sync call receives the package card and member info, not the local card
                // adjusted above, together with the log and both flows.
                ServiceResult<string> serviceResult1 = this.MbTranFlow(mbInfoData.MbCard, mbInfoData.MbInfo, mbInfoLog, mbCardFlows);
                if (serviceResult1.IsSucceed)
                {
                    // The member message is sent only after the sync has succeeded.
                    this.SendMbInfoMsg(mbInfoById.MbName, d, cardFlow.LastCardAmt, mbCard.CardCurrScore, mbInfoById.MbMobile);
                    // The package card's three balances are passed with cardId to UpdateMbCard;
                    // reading Value throws if any of them is null, which the catch reports as a
                    // failure. The IsSucceed set here is replaced on the next statement by the
                    // RechargeMbCard result.
                    ServiceResult serviceResult2 = serviceResult;
                    IMbCardService mbCardService = ServiceBase.StaticGetService<IMbCardService>();
                    string str19 = cardId;
                    decimal? nullable4 = mbInfoData.MbCard.CardCurrAmt;
                    decimal value1 = nullable4.Value;
                    nullable4 = mbInfoData.MbCard.CardAddAmt;
                    decimal value2 = nullable4.Value;
                    nullable4 = mbInfoData.MbCard.CardAmt_b;
                    serviceResult2.IsSucceed = mbCardService.UpdateMbCard(str19, value1, value2, nullable4.Value);
                    // RechargeMbCard is called with cardId and d. Its result alone decides the
                    // returned IsSucceed and whether anything is stored below.
                    serviceResult.IsSucceed = ServiceBase.StaticGetService<IMbCardService>().RechargeMbCard(cardId, d);
                    // Only cardFlow and the log are stored locally; the discount flow went to the
                    // sync call alone.
                    if (serviceResult.IsSucceed)
                    {
                        ServiceBase.StaticGetService<IMbCardFlowService>().AddMbCardFlow(cardFlow);
                        ServiceBase.StaticGetService<IMbInfoLogService>().AddMbInfoLog(mbInfoLog);
                    }
                }
                else
                {
                    // On sync failure no local card-service call is made, and the sync's message
                    // is returned instead.
                    serviceResult = new ServiceResult()
                    {
                        IsSucceed = false,
                        Message = serviceResult1.Message
                    };
                }
                return JsonConvert.SerializeObject(serviceResult);
            }
            catch (Exception exception)
            {
                // Reached by any exception in the body, such as a malformed amt, a missing member
                // record or a null balance read through Value. Its message becomes the result.
                return JsonConvert.SerializeObject(new ServiceResult<bool>()
                {
                    IsSucceed = false,
                    Message = exception.Message
                });
            }
        }

        /// <summary>
        /// Returns the POS member record with its type name and current card balance filled in. A
        /// missing type gives an empty TypeName.
        /// </summary>
        public string GetMbInfoById(int id)
        {
            ServiceResult<PosMbInfo> serviceResult = new ServiceResult<PosMbInfo>()
            {
                IsSucceed = true
            };
            serviceResult.Entity = ServiceBase.StaticGetService<IMbFenviZa>().GetMbInfoById(id);
            MbType mbTypeByTypeId = ServiceBase.StaticGetService<IMbTypeService>().GetMbTypeByTypeId(serviceResult.Entity.Mbtype);
            List<MbCard> mbCards = ServiceBase.StaticGetService<IMbCardService>().GetMbCardByCardIds(new string[] { serviceResult.Entity.MbCardNo });
            serviceResult.Entity.TypeName = (mbTypeByTypeId == null ? "" : mbTypeByTypeId.TypeName);
            // Takes the balance of the first matched card. With no card, FirstOrDefault yields
            // null and GetValueOrDefault turns it into 0, as it does for a null balance.
            serviceResult.Entity.CardCurrAmt = (
                from p in mbCards
                select p.CardCurrAmt).FirstOrDefault<decimal?>().GetValueOrDefault();
            return JsonConvert.SerializeObject(serviceResult);
        }

        /// <summary>
        /// Issues card cardNo to member mbinfoId unless the member's DeliveryCardFlag is already
        /// "Y"; in that case it fails with the already-opened message and nothing is written.
        /// </summary>
        public string OpenCard(int mbinfoId, string cardNo)
        {
            ServiceResult serviceResult = new ServiceResult()
            {
                IsSucceed = true
            };
            PosMbInfo mbInfoById = ServiceBase.StaticGetService<IMbFenviZa>().GetMbInfoById(mbinfoId);
            if (mbInfoById.DeliveryCardFlag != "Y")
            {
                string cardTranFlowRule = ServiceBase.StaticGetService<IBasicFenviZa>().GetCardTranFlowRule();
                string cardTranFlowHDRule = ServiceBase.StaticGetService<IBasicFenviZa>().GetCardTranFlowHDRule();
                PosInfo posInfo = ServiceBase.StaticGetService<IPosFenviZa>().GetPosInfo();
                // The log uses the "HQ" extension and a remark of the issue label followed by the
                // card number in parentheses, e.g. "发卡(X1)" for card X1.
                TorveTor.IModuleServices.CookbookOrder.Models.MbInfoLog mbInfoLog = new TorveTor.IModuleServices.CookbookOrder.Models.MbInfoLog()
                {
                    Account = _wareHouse.Account.GetValueOrDefault(),
                    MbExt = "HQ",
                    MbNo = mbInfoById.MbNo,
                    MbRemark = string.Format("{0}({1})", "发卡", cardNo),
                    MbState = "正常",
                    OperID = LoginUser.UserName,
                    Operdate = new DateTime?(DateTime.Now),
                    WarehouseID = _wareHouse.WareHouseID
                };
                // The new card starts with every amount, score and counter at zero, CardTypeID
                // "01", SellWay "1" and WriteCardFlag "Y". It is valid from now until AddYears(1)
                // of now.
                TorveTor.IModuleServices.CookbookOrder.Models.MbCard mbCard = new TorveTor.IModuleServices.CookbookOrder.Models.MbCard()
                {
                    Account = mbInfoById.Account,
                    AmtFlag = "N",
                    WarehouseID = mbInfoById.WarehouseID,
                    mbno = mbInfoById.MbNo,
                    CardAddAmt = new decimal?(new decimal()),
                    CardDeliveryDate = new DateTime?(DateTime.Now),
                    CardEndDate = new DateTime?(DateTime.Now.AddYears(1)),
                    CardStartDate = new DateTime?(DateTime.Now),
                    CreateDate = new DateTime?(DateTime.Now),
                    CardAmt_b = new decimal?(new decimal()),
                    CardAmt_blst = new decimal?(new decimal()),
                    CardAmt_g = new decimal?(new decimal()),
                    CardAmt_glst = new decimal?(new decimal()),
                    CardAmt_up = new decimal?(new decimal()),
                    CardCurrAmt = new decimal?(new decimal()),
                    CardCurrScore = new decimal?(new decimal()),
                    CardUseedTime = new int?(0),
                    MbExt = "HQ",
                    CardTypeID = "01",
                    CardStatus = "正常",
                    CardID = cardNo,
                    CardSubAmt = new decimal?(new decimal()),
                    CardSubScore = new decimal?(new decimal()),
                    CardTAmt = new decimal?(new decimal()),
                    CardTScore = new decimal?(new decimal()),
                    CardUpFlag = "N",
                    Discount = new decimal?(new decimal()),
                    Remark = "发卡",
                    SellWay = "1",
                    ScoreFlag = "Y",
                    CardGrowUp = new int?(0),
                    CardUseTime = new int?(0),
                    WriteCardFlag = "Y"
                };
                TorveTor.IModuleServices.CookbookOrder.Models.MbCard mbCard1 = mbCard;
                // The flow's accounting date comes from GetAccDate, formatted as yyyy-MM-dd,
                // rather than from DateTime.Now.
                string str = this.GetAccDate().ToString("yyyy-MM-dd");
                // The opening flow has AddType "N", zero amounts, PaidFlag and UploadStatus "N",
                // and the freshly generated flow numbers; PayWay is not set here.
                TorveTor.IModuleServices.CookbookOrder.Models.MbCardFlow mbCardFlow = new TorveTor.IModuleServices.CookbookOrder.Models.MbCardFlow()
                {
                    Accdate = str,
                    Account = _wareHouse.Account.GetValueOrDefault(),
                    AddAmt = new decimal(),
                    WarehouseID = _wareHouse.WareHouseID,
                    AddScore = new decimal?(new decimal()),
                    AddTcAmt = new decimal?(new decimal()),
                    AddType = "N",
                    CardAmtLeft_b = new decimal?(new decimal()),
                    LastCardAmt = new decimal?(new decimal()),
                    RemainAmt = new decimal?(new decimal()),
                    PosNO = posInfo.PosNo,
                    DiscountAmt = new decimal?(new decimal()),
                    CardId = cardNo,
                    MbNo = mbInfoById.MbNo,
                    OperId = LoginUser.UserName,
                    MbExt = "HQ",
                    UploadStatus = "N",
                    PaidFlag = "N",
                    OperDate = new DateTime?(DateTime.Now),
                    RealAmt = new decimal?(new decimal()),
                    TranFlowNo = cardTranFlowRule,
                    TranFlowNoHD = cardTranFlowHDRule
                };
                // The sync call goes first; only on its success is the member messaged with a zero
                // amount and the card added locally.
                ServiceResult<string> serviceResult1 = this.AddMbCard(mbCard1, mbInfoLog, mbCardFlow);
                if (serviceResult1.IsSucceed)
                {
                    this.SendMbInfoMsg(mbInfoById.MbName, new decimal(), mbCardFlow.LastCardAmt, mbCard1.CardCurrScore, mbInfoById.MbMobile);
                    // When the local insert succeeds, the member's open-card flag is updated with
                    // the card number and the flow and log are stored. A failed insert returns
                    // IsSucceed false with no message, after the sync and the message have already
                    // happened.
                    if (ServiceBase.StaticGetService<IMbCardService>().AddMbCard(new List<TorveTor.IModuleServices.CookbookOrder.Models.MbCard>()
                    {
                        mbCard1
                    }))
                    {
                        ServiceBase.StaticGetService<IMbFenviZa>().UpdateFlagByOpenCard(mbinfoId, cardNo);
                        ServiceBase.StaticGetService<IMbCardFlowService>().AddMbCardFlow(mbCardFlow);
                        ServiceBase.StaticGetService<IMbInfoLogService>().AddMbInfoLog(mbInfoLog);
                    }
                    else
                    {
                        serviceResult.IsSucceed = false;
                    }
                }
                else
                {
                    serviceResult = new ServiceResult()
                    {
                        IsSucceed = false,
                        Message = serviceResult1.Message
                    };
                }
            }
            else
            {
                serviceResult = new ServiceResult()
                {
                    IsSucceed = false,
                    Message = "已开卡，开卡失败"
                };
            }
            return JsonConvert.SerializeObject(serviceResult);
        }

        /// <summary>
        /// Deserializes formData as a PosMbInfo and passes it to UpdateMbInfoForOpenCard. The reply
        /// is always IsSucceed true; only an exception, such as from malformed JSON, interrupts it,
        /// and that is not caught here.
        /// </summary>
        public string UpdateMbInfo(string formData)
        {
            ServiceResult serviceResult = new ServiceResult()
            {
                IsSucceed = true
            };
            PosMbInfo posMbInfo = JsonConvert.DeserializeObject<PosMbInfo>(formData);
            ServiceBase.StaticGetService<IMbFenviZa>().UpdateMbInfoForOpenCard(posMbInfo);
            return JsonConvert.SerializeObject(serviceResult);
        }

        /// <summary>
        /// Replaces zero-based positions 4 to 7 with asterisks and keeps every other character,
        /// e.g. "12345678901" becomes "1234****901". A string of four characters or fewer comes
        /// back unchanged, and a null mobile throws on Length.
        /// </summary>
        public string GetMbMobile(string mobile)
        {
            StringBuilder stringBuilder = new StringBuilder();
            for (int i = 0; i < mobile.Length; i++)
            {
                if (i < 4 || i > 7)
                {
                    stringBuilder.Append(mobile[i]);
                }
                else
                {
                    stringBuilder.Append("*");
                }
            }
            return stringBuilder.ToString();
        }

        /// <summary>
        /// Packs a new card, its log and its opening flow into one MbCardData request and returns
        /// the package service's AddMbCard result. Each property is copied into its DataSync
        /// counterpart, with renames such as Account to TAccount and MbNo to mbno. Only the flow
        /// fields listed are copied, so fields like Remark or CardAmt_b keep their defaults in the
        /// request.
        /// </summary>
        private ServiceResult<string> AddMbCard(TorveTor.IModuleServices.CookbookOrder.Models.MbCard card, TorveTor.IModuleServices.CookbookOrder.Models.MbInfoLog log, TorveTor.IModuleServices.CookbookOrder.Models.MbCardFlow mbCardFlow)
        {
            MbCardData request = new MbCardData()
            {
                CardFlow = new TorveTor.IModuleServices.DataSync.Models.MbCardFlow()
                {
                    Accdate = mbCardFlow.Accdate,
                    TAccount = mbCardFlow.Account,
                    addAmt = mbCardFlow.AddAmt,
                    WarehouseID = mbCardFlow.WarehouseID,
                    AddScore = mbCardFlow.AddScore,
                    AddTcAmt = mbCardFlow.AddTcAmt,
                    AddType = mbCardFlow.AddType,
                    CardAmtLeft_b = mbCardFlow.CardAmtLeft_b,
                    LastCardAmt = mbCardFlow.LastCardAmt,
                    remainAmt = mbCardFlow.RemainAmt,
                    POSNO = mbCardFlow.PosNO,
                    DiscountAmt = mbCardFlow.DiscountAmt,
                    cardId = mbCardFlow.CardId,
                    MbNo = mbCardFlow.MbNo,
                    operId = mbCardFlow.OperId,
                    MbExt = mbCardFlow.MbExt,
                    UploadStatus = mbCardFlow.UploadStatus,
                    PaidFlag = mbCardFlow.PaidFlag,
                    PayWay = mbCardFlow.PayWay,
                    operDate = mbCardFlow.OperDate,
                    realAmt = mbCardFlow.RealAmt,
                    tranFlowNo = mbCardFlow.TranFlowNo,
                    tranFlowNoHD = mbCardFlow.TranFlowNoHD
                },
                mbCard = new TorveTor.IModuleServices.DataSync.Models.MbCard()
                {
                    TAccount = card.Account,
                    AmtFlag = card.AmtFlag,
                    WarehouseID = card.WarehouseID,
                    mbno = card.mbno,
                    CardAddAmt = card.CardAddAmt,
                    CardDeliveryDate = card.CardDeliveryDate,
                    CardEndDate = card.CardEndDate,
                    CardStartDate = card.CardStartDate,
                    CreateDate = card.CreateDate,
                    CardAmt_b = card.CardAmt_b,
                    CardAmt_blst = card.CardAmt_blst,
                    CardAmt_g = card.CardAmt_g,
                    CardAmt_glst = card.CardAmt_glst,
                    CardAmt_up = card.CardAmt_up,
                    CardCurrAmt = card.CardCurrAmt,
                    CardCurrScore = card.CardCurrScore,
                    CardUseedTime = card.CardUseedTime,
                    MbExt = card.MbExt,
                    CardTypeID = card.CardTypeID,
                    CardStatus = card.CardStatus,
                    CardID = card.CardID,
                    CardSubAmt = card.CardSubAmt,
                    CardSubScore = card.CardSubScore,
                    CardTAmt = card.CardTAmt,
                    CardTScore = card.CardTScore,
                    CardUpFlag = card.CardUpFlag,
                    Discount = card.Discount,
                    Remark = card.Remark,
                    SellWay = card.SellWay,
                    ScoreFlag = card.ScoreFlag,
                    CardGrowUp = card.CardGrowUp,
                    CardUseTime = card.CardUseTime,
                    WriteCardFlag = card.WriteCardFlag
                },
                mbInfoLog = new TorveTor.IModuleServices.DataSync.Models.MbInfoLog()
                {
                    TAccount = log.Account,
                    MbExt = log.MbExt,
                    mbno = log.MbNo,
                    mbRemark = log.MbRemark,
                    mbState = log.MbState,
                    operID = log.OperID,
                    operdate = log.Operdate,
                    WarehouseID = log.WarehouseID
                }
            };
            return ServiceBase.StaticGetService<IBasicDataPackageService>().AddMbCard(request);
        }

        /// <summary>
        /// Maps a one-letter add type code to the label used in log remarks and MbState; e.g. "A"
        /// gives the recharge label and "Y" the discount label. Any other code, including null,
        /// reaches default and returns an empty string.
        /// </summary>
        private string GetAddTypeString(string addType)
        {
            string str = "";
            switch (addType)
            {
                case "A":
                    {
                        str = "充值";
                        break;
                    }
                case "B":
                    {
                        str = "退货";
                        break;
                    }
                case "D":
                    {
                        str = "作废";
                        break;
                    }
                case "G":
                    {
                        str = "礼品兑换";
                        break;
                    }
                case "H":
                    {
                        str = "挂失";
                        break;
                    }
                case "N":
                    {
                        str = "开卡";
                        break;
                    }
                case "O":
                    {
                        str = "启用";
                        break;
                    }
                case "R":
                    {
                        str = "退卡";
                        break;
                    }
                case "S":
                    {
                        str = "消费";
                        break;
                    }
                case "T":
                    {
                        str = "取现";
                        break;
                    }
                case "U":
                    {
                        str = "升级";
                        break;
                    }
                case "X":
                    {
                        str = "挂账";
                        break;
                    }
                case "Y":
                    {
                        str = "折扣";
                        break;
                    }
                case "Z":
                    {
                        str = "冲减积分";
                        break;
                    }
                default:
                    {
                        break;
                    }
            }
            return str;
        }

        /// <summary>
        /// Builds the same kind of request as AddMbCard, but the card is already a DataSync model
        /// and is passed through as it is. The flow copy adds the remark, balance-split, shift,
        /// payment, sales and card-count fields. The package service's MbUp result is returned
        /// unchanged.
        /// </summary>
        private ServiceResult<string> MbUp(TorveTor.IModuleServices.DataSync.Models.MbCard card, TorveTor.IModuleServices.CookbookOrder.Models.MbInfoLog log, TorveTor.IModuleServices.CookbookOrder.Models.MbCardFlow mbCardFlow)
        {
            MbCardData request = new MbCardData()
            {
                CardFlow = new TorveTor.IModuleServices.DataSync.Models.MbCardFlow()
                {
                    Accdate = mbCardFlow.Accdate,
                    TAccount = mbCardFlow.Account,
                    addAmt = mbCardFlow.AddAmt,
                    WarehouseID = mbCardFlow.WarehouseID,
                    AddScore = mbCardFlow.AddScore,
                    AddTcAmt = mbCardFlow.AddTcAmt,
                    AddType = mbCardFlow.AddType,
                    CardAmtLeft_b = mbCardFlow.CardAmtLeft_b,
                    LastCardAmt = mbCardFlow.LastCardAmt,
                    remainAmt = mbCardFlow.RemainAmt,
                    POSNO = mbCardFlow.PosNO,
                    DiscountAmt = mbCardFlow.DiscountAmt,
                    cardId = mbCardFlow.CardId,
                    MbNo = mbCardFlow.MbNo,
                    remark = mbCardFlow.Remark,
                    CardAmt_b = mbCardFlow.CardAmt_b,
                    CardAmtLeft_g = mbCardFlow.CardAmtLeft_g,
                    CardAmt_g = mbCardFlow.CardAmt_g,
                    PaidAmt = mbCardFlow.PaidAmt,
                    CardAmt_up = mbCardFlow.CardAmt_up,
                    ShiftFlowNo = mbCardFlow.ShiftFlowNo,
                    CardCnt = mbCardFlow.CardCnt,
                    orgCardId = mbCardFlow.orgCardId,
                    OutTradeNo = mbCardFlow.OutTradeNo,
                    PhysiNo = mbCardFlow.PhysiNo,
                    SalesMan = mbCardFlow.SalesMan,
                    ShiftAmt = mbCardFlow.ShiftAmt,
                    tranSaleAmt = mbCardFlow.TranSaleAmt,
                    operId = mbCardFlow.OperId,
                    MbExt = mbCardFlow.MbExt,
                    UploadStatus = mbCardFlow.UploadStatus,
                    PaidFlag = mbCardFlow.PaidFlag,
                    PayWay = mbCardFlow.PayWay,
                    operDate = mbCardFlow.OperDate,
                    realAmt = mbCardFlow.RealAmt,
                    tranFlowNo = mbCardFlow.TranFlowNo,
                    tranFlowNoHD = mbCardFlow.TranFlowNoHD
                },
                mbCard = card,
                mbInfoLog = new TorveTor.IModuleServices.DataSync.Models.MbInfoLog()
                {
                    TAccount = log.Account,
                    MbExt = log.MbExt,
                    mbno = log.MbNo,
                    mbRemark = log.MbRemark,
                    mbState = log.MbState,
                    operID = log.OperID,
                    operdate = log.Operdate,
                    WarehouseID = log.WarehouseID
                }
            };
            return ServiceBase.StaticGetService<IBasicDataPackageService>().MbUp(request);
        }
    }
}
