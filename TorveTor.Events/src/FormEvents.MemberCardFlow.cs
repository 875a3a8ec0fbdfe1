/*
 * Builds member-card and payment records for the point-of-sale form and looks up foods by spelling
 * name. MbTranFlow and MbUp map local card, log and card-flow models field by field into DataSync
 * request models and pass them to IBasicDataPackageService; GetCardFlow produces the flow record
 * those requests carry. AddTranPay writes one payment line through IPosTranpayService.
 * GetFoodInfoBySpellName adds disable, special-price, picture and ordered-quantity data to each
 * matched food and returns the result as JSON. These members read shared state such as _wareHouse,
 * LoginUser, _currentPosDeskInfo, _posTranFlowHDs and _quickFlowNo.
 */
using TorveTor.Core.Common;
using TorveTor.IModuleServices.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder.Models;
using TorveTor.IModuleServices.DataSync;
using System;
using System.Collections.Generic;
using System.Linq;
using CalraRel.Core.Common;

namespace TorveTor.Events
{
    public partial class FormEvents
    {
        #region mb

        /// <summary>
        /// Sends a batch of card flows together with the card, member info and log in one request;
        /// card and mbInfo are already DataSync types and go through unchanged, while the flows and
        /// log are copied.
        /// </summary>
        private ServiceResult<string> MbTranFlow(TorveTor.IModuleServices.DataSync.Models.MbCard card, TorveTor.IModuleServices.DataSync.Models.PosMbInfo mbInfo, MbInfoLog log, List<MbCardFlow> mbCardFlows)
        {
            // Local names map to differently named request fields (Account to TAccount, AddAmt to
            // addAmt, MbNo to mbno in the log), so a new field must be added on both sides. An
            // empty mbCardFlows list gives an empty cardFlowList, and holdRecFlow is always sent
            // as a new empty object.
            var request = new TorveTor.IModuleServices.DataSync.Models.MbTranFlowData
            {
                cardFlowList = mbCardFlows.Select(p => new TorveTor.IModuleServices.DataSync.Models.MbCardFlow
                {
                    Accdate = p.Accdate,
                    TAccount = p.Account,
                    addAmt = p.AddAmt,
                    WarehouseID = p.WarehouseID,
                    AddScore = p.AddScore,
                    AddTcAmt = p.AddTcAmt,
                    AddType = p.AddType,
                    CardAmtLeft_b = p.CardAmtLeft_b,
                    LastCardAmt = p.LastCardAmt,
                    remainAmt = p.RemainAmt,
                    POSNO = p.PosNO,
                    DiscountAmt = p.DiscountAmt,
                    cardId = p.CardId,
                    MbNo = p.MbNo,
                    remark = p.Remark,
                    CardAmt_b = p.CardAmt_b,
                    CardAmtLeft_g = p.CardAmtLeft_g,
                    CardAmt_g = p.CardAmt_g,
                    PaidAmt = p.PaidAmt,
                    CardAmt_up = p.CardAmt_up,
                    ShiftFlowNo = p.ShiftFlowNo,
                    CardCnt = p.CardCnt,
                    orgCardId = p.orgCardId,
                    OutTradeNo = p.OutTradeNo,
                    PhysiNo = p.PhysiNo,
                    SalesMan = p.SalesMan,
                    ShiftAmt = p.ShiftAmt,
                    tranSaleAmt = p.TranSaleAmt,
                    operId = p.OperId,
                    MbExt = p.MbExt,
                    UploadStatus = p.UploadStatus,
                    PaidFlag = p.PaidFlag,
                    PayWay = p.PayWay,
                    operDate = p.OperDate,
                    realAmt = p.RealAmt,
                    tranFlowNo = p.TranFlowNo,
                    tranFlowNoHD = p.TranFlowNoHD
                }).ToList(),
                mbCard = card,
                mbLog = new TorveTor.IModuleServices.DataSync.Models.MbInfoLog
                {
                    TAccount = log.Account,
                    MbExt = log.MbExt,
                    mbno = log.MbNo,
                    mbRemark = log.MbRemark,
                    mbState = log.MbState,
                    operID = log.OperID,
                    operdate = log.Operdate,
                    WarehouseID = log.WarehouseID
                },
                holdRecFlow = new TorveTor.IModuleServices.DataSync.Models.MbHoldRecFlow(),
                mbinfo = mbInfo
            };
            // The service result is returned as it is, with no check here.
            return ServiceBase.StaticGetService<IBasicDataPackageService>().MbTranFlow(request);
        }

        /// <summary>
        /// 新增支付流水
        /// </summary>
        /// <param name="amt">支付金额</param>
        /// <param name="outTradeNo">支付调用第三方返回的流水号</param>
        /// <param name="cardNo">会员卡号</param>
        /// <param name="vipNo">会员号</param>
        /// <param name="payWay">支付方式</param>
        public bool AddTranPay(decimal amt, decimal giveAmt, string outTradeNo, string payWay, string cardNo, string vipNo, string Remark, string flowNo, string voucherNo, string shiftNo)
        {
            // The same value 1 fills both CoinRate and SaleQty, so the line is recorded as one
            // unit in "RMB" at rate 1.
            decimal rate = 1;
            // A one-element list is sent: only PayAmt and GiveAmt carry money, while sale,
            // discount, gross and over amounts are fixed at zero, Itemseq is 1, UploadFlag is "N"
            // and SellWay is "M".
            var isSuccess = ServiceBase.StaticGetService<IPosTranpayService>()
                .AddPosTranPay(new List<PosTranPay>
                {
                    new PosTranPay
                    {
                        // Account.Value throws when the warehouse account is null, whereas
                        // GetCardFlow falls back to 0 through GetValueOrDefault.
                        Account = _wareHouse.Account.Value,
                        CardNo=cardNo,
                        CoinNo="RMB",
                        CoinRate=rate,
                        SaleQty=rate,
                        GiveAmt=giveAmt,
                        GrosalAmt=0,
                        AccDate=GetAccDate().ToString("yyyy-MM-dd"),
                        Flowno=flowNo,
                        ShiftFlowNo=shiftNo,
                        DiscAmt=0,
                        SaleAmt=0,
                        OverAmt=0,
                        OutTradeNo=outTradeNo,
                        OperDate=DateTime.Now,
                        OperId=LoginUser.UserName,
                        PayWay=payWay,
                        Itemseq=1,
                        UploadFlag="N",
                        PayAmt=amt,
                        Remark=Remark,
                        SaleMan=LoginUser.UserName,
                        VipNo=vipNo,
                        VoucherNo=voucherNo,
                        WarehouseID=_wareHouse.WareHouseID,
                        SellWay="M"
                    }
                });
            // The success flag from AddPosTranPay is the method's result.
            return isSuccess;
        }

        /// <summary>
        /// Default values first, then the add type adjusts them. Example with cardCurrAmt 100 and
        /// amt 30: AddAmt and RealAmt are 30, RemainAmt and LastCardAmt are 130, CardAmtLeft_b is
        /// 100, PaidAmt is -30. PayWay is always stored as an empty string, and the payWay argument
        /// is read only in the "Y" case.
        /// </summary>
        private MbCardFlow GetCardFlow(string addType, string posNo, string payWay, string paidFlag, string cardId, string mbNo, decimal amt, decimal discountAmt, decimal cardCurrAmt, string mbExt, string tranflow, string tranflowhd)
        {
            var cardFlow = new MbCardFlow
            {
                Accdate = GetAccDate().ToString("yyyy-MM-dd"),
                Account = _wareHouse.Account.GetValueOrDefault(),
                AddAmt = amt,
                RealAmt=amt,
                WarehouseID = _wareHouse.WareHouseID,
                RemainAmt = cardCurrAmt + amt,
                LastCardAmt = cardCurrAmt + amt,
                AddType = addType,
                CardAmtLeft_b = cardCurrAmt,
                PosNO = posNo,
                DiscountAmt = discountAmt,
                CardId = cardId,
                MbNo = mbNo,
                OperId = LoginUser.UserName,
                MbExt = mbExt,
                UploadStatus = "N",
                PaidFlag = paidFlag,
                PayWay = "",
                OperDate = DateTime.Now,
                TranFlowNo = tranflow,
                TranFlowNoHD = tranflowhd,
                PaidAmt=-amt
            };
            // Add types other than "S", "X" and "Y" keep the defaults above and the addType as
            // given.
            switch (addType)
            {
                // The added amount and the new balance stay as computed; only discount, paid and
                // transaction-sale amounts are cleared.
                case "S":
                    cardFlow.DiscountAmt = 0;
                    cardFlow.PaidAmt = 0;
                    cardFlow.TranSaleAmt = 0;
                    cardFlow.AddType = "S";
                    cardFlow.Remark = "前台消费";
                    break;
                // The amount is negated (amt 30 gives AddAmt and RealAmt -30), and RemainAmt and
                // LastCardAmt are set to 0 rather than to cardCurrAmt minus amt; CardAmtLeft_b
                // still holds cardCurrAmt.
                case "X":
                    cardFlow.AddAmt = -amt;
                    cardFlow.RealAmt = -amt;
                    cardFlow.RemainAmt = 0;
                    cardFlow.LastCardAmt = 0;
                    cardFlow.DiscountAmt = 0;
                    cardFlow.PaidAmt = 0;
                    cardFlow.TranSaleAmt = 0;
                    cardFlow.AddType = "X";
                    cardFlow.Remark = "前台消费";
                    break;
                // No money moves on the card: amounts and balances become 0, but DiscountAmt keeps
                // discountAmt and PaidAmt keeps -amt.
                case "Y":
                    cardFlow.AddAmt = 0;
                    cardFlow.RealAmt = 0;
                    cardFlow.RemainAmt = 0;
                    cardFlow.LastCardAmt = 0;
                    cardFlow.Remark = "会员折扣(正常销售)";
                    // TranSaleAmt is set to -amt only for pay way "E"; for other pay ways it is
                    // not assigned here.
                    if (payWay == "E")
                    {
                        cardFlow.TranSaleAmt = -amt;
                    }
                    cardFlow.AddType = "Y";
                    break;
            }
            // The record is only built, not saved; callers pass it on to MbUp or MbTranFlow.
            return cardFlow;
        }

        /// <summary>
        /// Single-flow counterpart of MbTranFlow: here the card is a local MbCard, so it is also
        /// copied field by field into the DataSync MbCard.
        /// </summary>
        private ServiceResult<string> MbUp(MbCard card, MbInfoLog log, MbCardFlow mbCardFlow)
        {
            // Any field added to the local card, log or flow models has to be added to these
            // mappings, or it is not sent.
            var request = new TorveTor.IModuleServices.DataSync.Models.MbCardData
            {
                CardFlow = new TorveTor.IModuleServices.DataSync.Models.MbCardFlow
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
                mbCard = new TorveTor.IModuleServices.DataSync.Models.MbCard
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
                mbInfoLog = new TorveTor.IModuleServices.DataSync.Models.MbInfoLog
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
            // The service result is returned unchanged.
            return ServiceBase.StaticGetService<IBasicDataPackageService>().MbUp(request);
        }

        #endregion mb

        /// <summary>
        /// The returned JSON always has IsSucceed true; isSuccess only decides whether ordered
        /// quantities are filled in, and isFastFood chooses which flow they come from.
        /// </summary>
        public string GetFoodInfoBySpellName(string spellName, bool isSuccess = true, bool isFastFood = false)
        {
            var primary = ServiceBase.StaticGetService<IPosFenviZa>().GetPosInfo();
            // When the POS info has HkSvrFlag "Y", the disable and transaction-flow services are
            // resolved under the key "Secondary"; otherwise the key is null.
            var key = primary.HkSvrFlag == "Y" ? "Secondary" : null;
            var result = new ServiceResult<List<FoodInfo>> { IsSucceed = true };
            var lstFood = ServiceBase.StaticGetService<IFoodFenviZa>().GetFoodInfoBySpellName(spellName);
            // The food numbers are collected once, so disables, pictures and special prices are
            // each fetched in one batch call instead of once per food.
            var foodNos = lstFood.Select(p => p.FoodNo).ToArray();
            var foodDisables = ServiceBase.StaticGetServiceByKey<IFoodDisableService>(key).GetFoodDisablesByFoodNos(foodNos);
            var foodpics = ServiceBase.StaticGetService<IPosFoodPicDefService>().GetPosFoodPicDefByNos(foodNos);
            // Special prices are looked up for the current time and date, passed as short time and
            // short date strings in the current culture's format.
            var spPrices = ServiceBase.StaticGetService<ISpPriceService>().GetPriceByFoodNos(foodNos.ToList(), DateTime.Now.ToShortTimeString().ToString(), DateTime.Now.ToShortDateString().ToString());
            // Null when no desk is selected; in fast-food mode it is replaced below.
            var flowNo = _currentPosDeskInfo?.TranFlowno;
            List<PosTranFlowHD> tranflows = new List<PosTranFlowHD>();

            // Fast-food mode uses flows with the quick flag. The first call caches a flow number
            // in _quickFlowNo, taking the first existing quick flow or, when there is none, a new
            // number from GetTranFlowNo; later calls reuse the cached number.
            if (isFastFood)
            {
                tranflows = ServiceBase.StaticGetServiceByKey<IPosTranFlowHDService>(key).GetPosTranFlowHDByQuickFlag();
                if (_quickFlowNo == null)
                {
                    var newNo = tranflows.Count == 0 ? ServiceBase.StaticGetService<IBasicFenviZa>().GetTranFlowNo() : tranflows.FirstOrDefault().FlowNo;
                    _quickFlowNo = newNo;
                    flowNo = newNo;
                }
                else
                {
                    flowNo = _quickFlowNo;
                }
            }
            if (isSuccess)
            {
                lstFood.ForEach(p =>
                {
                    if (!isFastFood)
                    {
                        // Quantity already ordered on the current desk's flow, summed over
                        // matching lines; two lines of 1 and 2 give 3.
                        p.FoodCount = _posTranFlowHDs.Where(m => m.FlowNo == _currentPosDeskInfo.TranFlowno && m.PluNo == p.FoodNo).Sum(m => m.SaleQty).GetValueOrDefault();
                    }
                    else
                    {
                        // In fast-food mode the quantity comes from the quick flows under the
                        // cached flow number.
                        p.FoodCount = tranflows.Where(m => m.FlowNo == flowNo && m.PluNo == p.FoodNo).Sum(m => m.SaleQty).GetValueOrDefault();
                    }
                    // Takes the first disable record for the food, or null when it has none.
                    p.FoodDisable = foodDisables.Where(m => m.FoodNo == p.FoodNo).FirstOrDefault();
                    var foodpic = foodpics.Where(m => m.Foodno == p.FoodNo).FirstOrDefault();
                    var spPrice = spPrices.Where(m => m.ProductNo == p.FoodNo).FirstOrDefault();
                    if (spPrice != null)
                    {
                        p.SpType = spPrice.SpType;
                    }
                    if (foodpic != null)
                    {
                        // Only the file name after the last "/" is kept, with every "B-" changed
                        // to "S-". A picture path "img/B-12.jpg" with PicCrc "c1" gives
                        // "../{BasePath}/c1/S-12.jpg".
                        p.PicPath = string.Format("../{0}/{1}/{2}", FileProvider.BasePath, foodpic.PicCrc, foodpic.PicPath.Substring(foodpic.PicPath.LastIndexOf("/") + 1).Replace("B-", "S-"));
                    }
                });
            }
            else
            {
                // Same enrichment as above but without FoodCount, which keeps whatever value the
                // food service returned.
                lstFood.ForEach(p =>
                {
                    p.FoodDisable = foodDisables.Where(m => m.FoodNo == p.FoodNo).FirstOrDefault();
                    var foodpic = foodpics.Where(m => m.Foodno == p.FoodNo).FirstOrDefault();
                    var spPrice = spPrices.Where(m => m.ProductNo == p.FoodNo).FirstOrDefault();
                    if (spPrice != null)
                    {
                        p.SpType = spPrice.SpType;
                    }
                    if (foodpic != null)
                    {
                        p.PicPath = string.Format("../{0}/{1}/{2}", FileProvider.BasePath, foodpic.PicCrc, foodpic.PicPath.Substring(foodpic.PicPath.LastIndexOf("/") + 1).Replace("B-", "S-"));
                    }
                });
            }
            result.Entity = lstFood;
            // Serialized with Newtonsoft.Json default settings, so property names appear as
            // declared.
            return Newtonsoft.Json.JsonConvert.SerializeObject(result);
        }
    }
}
