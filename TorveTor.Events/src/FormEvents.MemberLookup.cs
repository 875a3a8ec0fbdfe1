/*
 * Handles member lookup and stored-value card changes for the POS form, reaching every service
 * through ServiceBase.StaticGetService. The lookup methods add type names and card balances to
 * PosMbInfo records and return a ServiceResult serialized to JSON. Calls share _currentMbInfo:
 * MemberVerifi sets it, and GetCurrentMbInfo reuses it or, when it is null, finds the member from
 * the current desk's pay header. ReturnMbCardAmt posts a signed card amount together with any
 * tiered grant, and MbUpDetail only computes that grant.
 */
using Newtonsoft.Json;
using TorveTor.Core.Common;
using TorveTor.Core.Common.FormatModel;
using TorveTor.IModuleServices.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder.Models;
using TorveTor.IModuleServices.DataSync;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Media;
using System.Windows.Forms;

namespace TorveTor.Events
{
    public partial class FormEvents
    {
        /// <summary>
        /// Builds the path from the startup folder followed by baseSoundPath formatted with
        /// fileName. Load reads the file synchronously, so a missing or unreadable file fails here
        /// and the exception reaches the caller.
        /// </summary>
        public void PlaySound(string fileName)
        {
            using (System.Media.SoundPlayer player = new System.Media.SoundPlayer())
            {
                try
                {
                    player.SoundLocation = Application.StartupPath + string.Format(baseSoundPath, fileName);
                    player.Load();
                    player.Play();
                }
                catch (Exception ex) { throw ex; }
            }
        }

        /// <summary>
        /// Fetches types and cards for the whole page in two batched calls, then matches them to
        /// each row in memory instead of calling a service once per member.
        /// </summary>
        public string GetMbInfoPaging(int pageIndex, string searchText)
        {
            var result = new ServiceResult<Page<PosMbInfo>>() { IsSucceed = true };
            result.Entity = ServiceBase.StaticGetService<IMbFenviZa>().GetMbInfoPaging(new QueryParams { Index = pageIndex, QueryString = searchText });
            string[] mbCardIds = result.Entity.Items.Select(p => p.MbCardNo).ToArray();
            var mbTypeIds = result.Entity.Items.Select(p => p.Mbtype).ToList();
            List<MbType> mbTypes = ServiceBase.StaticGetService<IMbTypeService>().GetTypesByIds(mbTypeIds);
            List<MbCard> cards = ServiceBase.StaticGetService<IMbCardService>().GetMbCardByCardIds(mbCardIds);
            result.Entity.Items.ForEach(p =>
            {
                // If an id repeats in the fetched lists, the first match wins. A member with no
                // type keeps a null TypeName, and a member with no card keeps its existing amount
                // and score.
                var card = cards.Where(m => m.CardID == p.MbCardNo).FirstOrDefault();
                var type = mbTypes.Where(m => m.TypeID == p.Mbtype).FirstOrDefault();
                p.TypeName = type?.TypeName;
                if (card != null)
                {
                    p.CardCurrAmt = card.CardCurrAmt.GetValueOrDefault();
                    p.CardCurrScore = card.CardCurrScore.GetValueOrDefault();
                }
            });

            return JsonConvert.SerializeObject(result);
        }

        public string GetCurrentMbInfo()
        {
            var result = new ServiceResult<PosMbInfo>() { IsSucceed = true };

            // A cached member is reused as it is. Only when nothing is cached is the member taken
            // from the first pay header for the current desk's flow number that has a VipNo. If no
            // header has one, a null card number is passed on.
            if (_currentMbInfo == null)
            {
                PosInfo posInfo = ServiceBase.StaticGetService<IPosFenviZa>().GetPosInfo();
                // Only a POS with HkSvrFlag "Y" looks up the pay header through the "Secondary"
                // services; otherwise the key is null.
                var serviceKey = posInfo.HkSvrFlag == "Y" ? "Secondary" : null;
                var _currentPosTranPayHD = GetPosTranPayHDByFlowNo(_currentPosDeskInfo.TranFlowno, serviceKey)
                    .Where(p => !string.IsNullOrEmpty(p.VipNo))
                    .FirstOrDefault();
                _currentMbInfo = ServiceBase.StaticGetService<IMbFenviZa>().GetMbInfoByCardNo(_currentPosTranPayHD?.VipNo);
            }
            if (_currentMbInfo != null)
            {
                // Re-reads the member by Id on every call, so balances come from the store rather
                // than the cached copy. Unlike the other lookups, CardCurrScore is not filled in
                // here, and a missing type gives an empty TypeName.
                result.Entity = ServiceBase.StaticGetService<IMbFenviZa>().GetMbInfoById(_currentMbInfo.Id);
                MbType mbType = ServiceBase.StaticGetService<IMbTypeService>().GetMbTypeByTypeId(result.Entity.Mbtype);
                List<MbCard> cards = ServiceBase.StaticGetService<IMbCardService>().GetMbCardByCardIds(new string[] { result.Entity.MbCardNo });
                result.Entity.TypeName = mbType == null ? "" : mbType.TypeName;
                result.Entity.CardCurrAmt = cards.Select(p => p.CardCurrAmt).FirstOrDefault().GetValueOrDefault();
            }
            return JsonConvert.SerializeObject(result);
        }

        /// <summary>
        /// Verifies a member by code and makes that member the current one. A member who has no
        /// card gets a failed result, and _currentMbInfo is left unchanged.
        /// </summary>
        public string MemberVerifi(string verifiCode)
        {
            var result = new ServiceResult<PosMbInfo>() { IsSucceed = true };
            PosMbInfo mbInfo = ServiceBase.StaticGetService<IMbFenviZa>().MemberVerifi(verifiCode);
            if (mbInfo != null)
            {
                MbType mbType = ServiceBase.StaticGetService<IMbTypeService>().GetMbTypeByTypeId(mbInfo.Mbtype);
                MbCard mbCard = ServiceBase.StaticGetService<IMbCardService>().GetMbCardByCardIds(new string[] { mbInfo.MbCardNo }).FirstOrDefault();
                if (mbCard == null)
                {
                    return JsonConvert.SerializeObject(new ServiceResult<PosMbInfo> { IsSucceed = false, Message = "未开卡" });
                }
                mbInfo.CardCurrAmt = mbCard.CardCurrAmt.GetValueOrDefault();
                mbInfo.CardCurrScore = mbCard.CardCurrScore.GetValueOrDefault();
                mbInfo.TypeName = mbType == null ? "" : mbType.TypeName;
            }
            // When verification finds nobody, the result still succeeds with a null Entity and
            // _currentMbInfo is cleared, so the next GetCurrentMbInfo falls back to the pay header
            // lookup.
            result.Entity = mbInfo;
            _currentMbInfo = mbInfo;
            return JsonConvert.SerializeObject(result);
        }

        /// <summary>
        /// Applies a signed amount to the card: a positive value adds money and a negative value
        /// takes it out. Returns false on an overdraft or when MbUp fails; otherwise returns the
        /// outcome of RechargeMbCard. amt must parse as a decimal, or decimal.Parse throws before
        /// anything is written.
        /// </summary>
        public bool ReturnMbCardAmt(string amt, int mbinfoId, string cardId, string payWay)
        {
            bool result = true;
            decimal cardAmt = decimal.Parse(amt);
            // Fetches both flow numbers once, so the draft flow passed to MbUp and the flow record
            // stored later carry the same numbers.
            string tranFlowNo = ServiceBase.StaticGetService<IBasicFenviZa>().GetCardTranFlowRule();
            string tranFlowNoHD = ServiceBase.StaticGetService<IBasicFenviZa>().GetCardTranFlowHDRule();
            var mbInfo = ServiceBase.StaticGetService<IMbFenviZa>().GetMbInfoById(mbinfoId);
            var yunMbInfo = ServiceBase.StaticGetService<IBasicDataPackageService>().GetMbInfoData(mbInfo.TId);
            var mbtype = ServiceBase.StaticGetService<IMbTypeService>().GetMbTypeByTypeId(mbInfo.Mbtype);
            var mbCard = ServiceBase.StaticGetService<IMbCardService>().GetMbCardByCardIds(new string[] { mbInfo.MbCardNo }).FirstOrDefault();
            var posInfo = ServiceBase.StaticGetService<IPosFenviZa>().GetPosInfo();
            var soluNo = mbtype.AddSolu;
            decimal grantAmt = 0;
            if (!string.IsNullOrEmpty(soluNo))
            {
                // Uses only the first tier whose StartAmt to EndAmt range contains cardAmt, with
                // both ends inclusive; if no tier matches, there is no grant. Example: a "P" tier
                // with SoluAmt 10 and cardAmt 200 gives 10 / 100 * 200 = 20.
                var soluDetail = ServiceBase.StaticGetService<ISoluDetailService>().GetSoluDetailBySoluNo(soluNo, "SLMbA")
                    .Where(t => t.StartAmt <= cardAmt && t.EndAmt >= cardAmt).FirstOrDefault();
                // A percentage tier grants SoluAmt percent of the amount; any other tier grants
                // SoluAmt as a fixed sum. A matched tier with no SoluAmt throws, because .Value is
                // read directly.
                grantAmt = soluDetail == null ? 0 : soluDetail.GiftType == "P" ? soluDetail.SoluAmt.Value / 100 * cardAmt : soluDetail.SoluAmt.Value;
            }

            var mbNo = mbInfo.MbNo;
            var remark = string.Format("{0}{1}", amt, "前台退款");
            var account = _wareHouse.Account.GetValueOrDefault();
            var warehouseId = _wareHouse.WareHouseID;
            // This log entry and the draft flow below go to MbUp together with the card returned
            // by GetMbInfoData. The log stored after a successful recharge repeats the same
            // fields.
            MbInfoLog mbLogInfo = new MbInfoLog()
            {
                Account = account,
                MbExt = mbCard?.MbExt,
                MbNo = mbNo,
                MbRemark = remark,
                MbState = "退款",
                OperID = LoginUser.UserName,
                Operdate = DateTime.Now,
                WarehouseID = warehouseId
            };
            if (mbCard != null)
            {
                // Example: with CardCurrAmt 50, an amount of -30 passes because 50 >= 30, while
                // -80 returns false before anything is written. When no card is found, no balance
                // check is made.
                if (cardAmt >= 0)
                {
                    mbCard.CardAddAmt = mbCard.CardAddAmt + cardAmt;
                    mbCard.CardUpFlag = "N";
                }
                else if (mbCard.CardCurrAmt >= -cardAmt && cardAmt < 0)
                {
                    mbCard.CardAddAmt = mbCard.CardAddAmt + cardAmt;
                    mbCard.CardUpFlag += "N";
                }
                else return false;
            }

            MbCardFlow mbCardFlow = new MbCardFlow();
            mbCardFlow.Accdate = GetAccDate().ToString("yyyy-MM-dd");
            mbCardFlow.Account = account;
            mbCardFlow.AddAmt = cardAmt + grantAmt;
            mbCardFlow.WarehouseID = warehouseId;
            mbCardFlow.AddScore = decimal.Zero;
            mbCardFlow.AddTcAmt = decimal.Zero;
            mbCardFlow.AddType = "A";
            mbCardFlow.RealAmt = cardAmt;
            // Balances come from the card returned by GetMbInfoData, not from mbCard. With
            // CardCurrAmt 100, cardAmt 200 and a grant of 20, RemainAmt and LastCardAmt become 320
            // and CardAmtLeft_b stays 100.
            mbCardFlow.RemainAmt = yunMbInfo.MbCard.CardCurrAmt + cardAmt + grantAmt;
            mbCardFlow.LastCardAmt = yunMbInfo.MbCard.CardCurrAmt + cardAmt + grantAmt;
            mbCardFlow.CardAmtLeft_b = yunMbInfo.MbCard.CardCurrAmt;
            mbCardFlow.OutTradeNo = "";
            mbCardFlow.PosNO = posInfo.PosNo;
            mbCardFlow.DiscountAmt = decimal.Zero;
            mbCardFlow.CardId = cardId;
            mbCardFlow.MbNo = mbNo;
            mbCardFlow.OperId = LoginUser.UserName;
            mbCardFlow.MbExt = mbCard?.MbExt;
            mbCardFlow.UploadStatus = "N";
            mbCardFlow.PaidFlag = "N";
            mbCardFlow.PayWay = payWay;
            mbCardFlow.OperDate = DateTime.Now;
            mbCardFlow.Remark = "前台撤销";
            mbCardFlow.TranFlowNo = tranFlowNo;
            mbCardFlow.TranFlowNoHD = tranFlowNoHD;

            //会员余额更新
            if (MbUp(yunMbInfo.MbCard, mbLogInfo, mbCardFlow).IsSucceed)
            {
                // Saves the current, added and base amounts of the GetMbInfoData card, then
                // applies cardAmt through RechargeMbCard. Only the second call's outcome is
                // returned, and .Value throws if any of those three amounts is null.
                result = ServiceBase.StaticGetService<IMbCardService>().UpdateMbCard(cardId, yunMbInfo.MbCard.CardCurrAmt.Value, yunMbInfo.MbCard.CardAddAmt.Value, yunMbInfo.MbCard.CardAmt_b.Value);
                result = ServiceBase.StaticGetService<IMbCardService>().RechargeMbCard(cardId, cardAmt);
                if (result)
                {
                    // These writes happen only after a successful recharge: first a message with
                    // the new balance, then a stored flow record and a log entry.
                    SendMbInfoMsg(mbInfo.MbName, cardAmt, mbCardFlow.LastCardAmt, mbCard?.CardCurrScore, mbInfo.MbMobile);
                    // This stored flow repeats the draft's balances and flow numbers, but its
                    // AddAmt is cardAmt alone, without the grant, and it sets no Remark or
                    // OutTradeNo.
                    ServiceBase.StaticGetService<IMbCardFlowService>()
                        .AddMbCardFlow(new MbCardFlow()
                        {
                            Accdate = GetAccDate().ToString("yyyy-MM-dd"),
                            Account = _wareHouse.Account.GetValueOrDefault(),
                            AddAmt = cardAmt,
                            WarehouseID = _wareHouse.WareHouseID,
                            AddScore = 0,
                            AddTcAmt = 0,
                            AddType = "A",
                            CardAmtLeft_b = mbCardFlow.CardAmtLeft_b,
                            LastCardAmt = mbCardFlow.LastCardAmt,
                            RemainAmt = mbCardFlow.LastCardAmt,
                            PosNO = posInfo.PosNo,
                            DiscountAmt = 0,
                            CardId = cardId,
                            MbNo = mbNo,
                            OperId = LoginUser.UserName,
                            MbExt = mbCard?.MbExt,
                            UploadStatus = "N",
                            PaidFlag = "N",
                            PayWay = payWay,
                            OperDate = DateTime.Now,
                            RealAmt = cardAmt,
                            TranFlowNo = tranFlowNo,
                            TranFlowNoHD = tranFlowNoHD
                        });



                    ServiceBase.StaticGetService<IMbInfoLogService>()
                        .AddMbInfoLog(new MbInfoLog()
                        {
                            Account = _wareHouse.Account.GetValueOrDefault(),
                            MbExt = mbCard?.MbExt,
                            MbNo = mbNo,
                            MbRemark = string.Format("{0}{1}", amt, "前台退款"),
                            MbState = "退款",
                            OperID = LoginUser.UserName,
                            Operdate = DateTime.Now,
                            WarehouseID = _wareHouse.WareHouseID
                        });
                }
                return result;
            }
            else return false;
        }

        /// <summary>
        /// Computes the grant for an amount from the member type's add scheme and returns it as a
        /// string; nothing is written. Unlike ReturnMbCardAmt, a missing SoluAmt counts as 0, and
        /// only GiftType "A" (fixed) and "P" (percent) give a grant, so any other type returns 0.
        /// Example: "A" with SoluAmt 15 returns 15 for any amount in the tier's range.
        /// </summary>
        public string MbUpDetail(string amt, int mbinfoId)
        {
            decimal cardAmt = decimal.Parse(amt);
            decimal grantAmt = 0;
            var mbInfo = ServiceBase.StaticGetService<IMbFenviZa>().GetMbInfoById(mbinfoId);
            var mbtype = ServiceBase.StaticGetService<IMbTypeService>().GetMbTypeByTypeId(mbInfo.Mbtype);
            var soluNo = mbtype.AddSolu;
            if (!string.IsNullOrEmpty(soluNo))
            {
                var soluDetail = ServiceBase.StaticGetService<ISoluDetailService>().GetSoluDetailBySoluNo(soluNo, "SLMbA")
                    .Where(t => t.StartAmt <= cardAmt && t.EndAmt >= cardAmt).FirstOrDefault();
                if (soluDetail != null)
                    if (soluDetail.GiftType == "A")
                        grantAmt = soluDetail.SoluAmt.GetValueOrDefault();
                    else if (soluDetail.GiftType == "P")
                        grantAmt = soluDetail.SoluAmt.GetValueOrDefault() / 100 * cardAmt;
            }
            return grantAmt.ToString();
        }
    }
}
