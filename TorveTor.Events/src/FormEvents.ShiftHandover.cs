/*
 * Closes the current cashier shift and returns the outcome as a JSON-serialized ServiceResult. It
 * loads the payments of the current shift flow number, requires a start record and no end record,
 * and otherwise builds an end record plus one Shift summary per item in the shared _shifts
 * collection. The end record is saved first, then each summary. When printing is requested, the
 * report runs on a background task that reuses the per-terminal settings cached in _tsPosInfos.
 * The _wareHouse, LoginUser and _shifts fields must be filled before the call.
 */
using TorveTor.Core.Common;
using TorveTor.IModuleServices.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder.Models;
using TorveTor.Print;
using System.Threading.Tasks;
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

namespace TorveTor.Events
{
    /// <summary>
    /// form
    /// </summary>
    public partial class FormEvents
    {
        /// <summary>
        /// 交班
        /// </summary>
        public string PostShift(string isPrint)
        {
            // Fixed rate of 1, written as CoinRate on the end record.
            int curRate = 1;
            var posFenviZa = ServiceBase.StaticGetService<IBasicFenviZa>();
            ServiceResult serviceResult = new ServiceResult
            {
                IsSucceed = false
            };
            //获取支付方式交班信息
            List<PosTranPay> tranPays = new List<PosTranPay>();
            // The flow number read here is the end record's Flowno and also every summary's
            // MaxFlowNo.
            var maxflow = posFenviZa.GetFlowNo();
            // A null or empty shift number skips all checks and returns the not-started message
            // from the final else branch.
            var shiftno = posFenviZa.GetCurrentShiftFlowNo();

            if (!string.IsNullOrEmpty(shiftno))
            {
                // The payment list decides the outcome. An "O" record marks the shift as started
                // and an "F" record marks it as handed over. It also supplies MinFlowNo for the
                // summaries.
                List<PosTranPay> payList = ServiceBase.StaticGetService<IPosTranpayService>().GetPosTranPayByShiftNo(shiftno);
                // If several records share a SellWay, FirstOrDefault takes the first one in list
                // order.
                PosTranPay posTranPayStartWork = payList.Where(p => p.SellWay == "O").FirstOrDefault();
                PosTranPay posTranPayEndWork = payList.Where(p => p.SellWay == "F").FirstOrDefault();
                ServiceBase.StaticGetService<ICodeFenviZa>().GetReasonNameByTimeBand(posTranPayStartWork?.TimeBand);
                // A missing start record is checked before an existing end record. A shift with
                // neither gets the not-started message.
                if (posTranPayStartWork == null)
                {
                    serviceResult.Message = "系统未进行开班，请您开班后，再执行开班";
                }
                else if (posTranPayEndWork != null)
                {
                    // A repeat call finds this branch after a successful handover, because the
                    // record added below has SellWay "F" and joins the shift's payment list.
                    serviceResult.Message = "系统当前班别已经交班，您无需执行交班";
                }
                else
                {
                    // The end record copies PayAmt, TimeBand and ShiftFlowNo from the start
                    // record. Account falls back to 0 when _wareHouse.Account is null. AccDate is
                    // today's date as text, so a call at 23:59 and one at 00:01 store different
                    // dates. Its WarehouseID comes from LoginUser, while the summaries take theirs
                    // from _wareHouse.
                    tranPays.Add(new PosTranPay
                    {
                        Account = _wareHouse.Account ?? 0,
                        CoinNo = "RMB",
                        PayAmt = posTranPayStartWork.PayAmt,
                        WarehouseID = LoginUser.WareHouseID,
                        Flowno = maxflow,
                        PayWay = "A",
                        SellWay = "F",
                        CoinRate = curRate,
                        TimeBand = posTranPayStartWork?.TimeBand,
                        OperId = LoginUser.UserName,
                        IsInRoom = "N",
                        UploadFlag = "N",
                        Itemseq = 1,
                        OperDate = DateTime.Now,
                        ShiftFlowNo = posTranPayStartWork.ShiftFlowNo,
                        AccDate = DateTime.Now.ToString("yyyy-MM-dd"),
                        OpenDeskDate = DateTime.Now
                    });
                    // The closing payment is saved inside this block, after every summary has been
                    // built. An exception while building summaries leaves nothing saved, and the
                    // exception reaches the caller instead of a JSON result.
                    try
                    {
                        // modifyShifts feeds only the printed report, and addShifts feeds only the
                        // saves.
                        List<Shift> modifyShifts = new List<Shift>();
                        List<Shift> addShifts = new List<Shift>();
                        #region 读取交班记录集
                        // Each item is read dynamically, so the amount members must be strings
                        // that decimal.Parse accepts and BeginTime and EndTime must be strings
                        // that DateTime.Parse accepts. A null or badly formatted value throws and
                        // ends the loop before anything is saved.
                        foreach (dynamic shift in (IEnumerable)_shifts)
                        {
                            //交班记录
                            // MinFlowNo is the smallest non-empty Flowno in the shift's payments
                            // under the default string comparison. For example, "0005" sorts
                            // before "0012". If every Flowno is empty, Min returns null and "" is
                            // stored instead.
                            Shift addShift = new Shift
                            {
                                AccDate = shift.AccDate,
                                Account = _wareHouse.Account ?? 0,
                                BTime = DateTime.Parse(shift.BeginTime),
                                ETime = DateTime.Parse(shift.EndTime),
                                WarehouseID = _wareHouse.WareHouseID,
                                CustChildNumber = 0,
                                CustManNumber = 0,
                                CustNumber = shift.CustNum,
                                CustWoManNumber = 0,
                                CashierId = LoginUser.UserName,
                                DiscAmt = decimal.Parse(shift.DiscAmt),
                                Flowno = shift.ShiftNo,
                                GiveAmt = decimal.Parse(shift.GiveAmt),
                                GrosalAmt = decimal.Parse(shift.GrosalAmt),
                                MaxFlowNo = maxflow,
                                MinFlowNo = (payList.Where(p => !string.IsNullOrEmpty(p.Flowno)).Min(p => p.Flowno)) == null ? "" : payList.Where(p => !string.IsNullOrEmpty(p.Flowno)).Min(p => p.Flowno),
                                OperDate = DateTime.Now,
                                OverAmt = decimal.Parse(shift.OverAmt),
                                PaidInAmt = decimal.Parse(shift.PaidInAmt),
                                PaidOutAmt = decimal.Parse(shift.PaidOutAmt),
                                PayAmt = decimal.Parse(shift.PayAmt),
                                PayWay = shift.PayWay,
                                RtnAmt = decimal.Parse(shift.RtnAmt),
                                UploadFlag = "N",
                                Remark = "",
                                ShiftUpdateFlag = "N",
                                ShiftAmt = decimal.Parse(shift.BorrowChange),
                                TranInCount = shift.TranInCNT,
                                TranOutCount = shift.TranOutCNT,
                                TimeBand = posTranPayStartWork.TimeBand,
                                SaleAmt = decimal.Parse(shift.SaleAmt),
                                payCnt = shift.PayCnt,
                                MeCnt = shift.TranCnt,
                                CardAddAmt = decimal.Parse(shift.MemberRecharge),
                                CardRealAmt = 0,
                                CardRealRtnAmt = 0,
                                CardRtnAmt = 0,
                                RealRmbAmt = 0,
                                AgentAmt = 0
                            };
                            // Each summary is kept until every item has been read, one per item in
                            // _shifts. A copy with the same values goes into the print list.
                            addShifts.Add(addShift);

                            //放入可打印的集合
                            modifyShifts.Add(new Shift
                            {
                                AccDate = shift.AccDate,
                                Account = _wareHouse.Account ?? 0,
                                BTime = DateTime.Parse(shift.BeginTime),
                                ETime = DateTime.Parse(shift.EndTime),
                                WarehouseID = _wareHouse.WareHouseID,
                                CustChildNumber = 0,
                                CustManNumber = 0,
                                CustNumber = shift.CustNum,
                                CustWoManNumber = 0,
                                CashierId = LoginUser.UserName,
                                DiscAmt = decimal.Parse(shift.DiscAmt),
                                Flowno = shift.ShiftNo,
                                GiveAmt = decimal.Parse(shift.GiveAmt),
                                GrosalAmt = decimal.Parse(shift.GrosalAmt),
                                MaxFlowNo = maxflow,
                                MinFlowNo = (payList.Where(p => !string.IsNullOrEmpty(p.Flowno)).Min(p => p.Flowno)) == null ? "" : payList.Where(p => !string.IsNullOrEmpty(p.Flowno)).Min(p => p.Flowno),
                                OperDate = DateTime.Now,
                                OverAmt = decimal.Parse(shift.OverAmt),
                                PaidInAmt = decimal.Parse(shift.PaidInAmt),
                                PaidOutAmt = decimal.Parse(shift.PaidOutAmt),
                                PayAmt = decimal.Parse(shift.PayAmt),
                                PayWay = shift.PayWay,
                                RtnAmt = decimal.Parse(shift.RtnAmt),
                                UploadFlag = "N",
                                Remark = "",
                                ShiftUpdateFlag = "N",
                                ShiftAmt = decimal.Parse(shift.BorrowChange),
                                TranInCount = shift.TranInCNT,
                                TranOutCount = shift.TranOutCNT,
                                TimeBand = posTranPayStartWork.TimeBand,
                                SaleAmt = decimal.Parse(shift.SaleAmt),
                                payCnt = shift.PayCnt,
                                MeCnt = shift.TranCnt,
                                CardAddAmt = decimal.Parse(shift.MemberRecharge),
                                CardRealAmt = 0,
                                CardRealRtnAmt = 0,
                                CardRtnAmt = 0,
                                RealRmbAmt = 0,
                                AgentAmt = 0
                            });
                        }
                        #endregion
                        //交班
                        ServiceBase.StaticGetService<IPosTranpayService>().AddPosTranPay(tranPays);
                        // The summaries are passed to the service one at a time after the end
                        // record. No code here undoes the end record or earlier summaries if a
                        // later AddShift throws.
                        foreach (Shift savedShift in addShifts)
                        {
                            ServiceBase.StaticGetService<IShiftService>().AddShift(savedShift);
                        }
                        
                        // The check is exact and case-sensitive, so "y", null or any other value
                        // skips printing and still reports success.
                        if (isPrint == "Y")
                        {
                            // The terminal's PosNo is the key for the settings cache below.
                            var posinfo = ServiceBase.StaticGetService<IPosFenviZa>().GetPosInfo();
                            PrintCommon pc = new PrintCommon();
                            User user = LoginUser;
                            List<TsPosInfo> tsPosInfoItems = new List<TsPosInfo>();
                            // The first handover on a terminal loads its settings from the service
                            // and stores them under PosNo. Later calls reuse the stored list while
                            // _tsPosInfos keeps that entry. If the dictionary is null, it is
                            // created first.
                            if (_tsPosInfos == null || !_tsPosInfos.ContainsKey(posinfo.PosNo))
                            {
                                _tsPosInfos = _tsPosInfos == null ? new Dictionary<string, List<TsPosInfo>>() : _tsPosInfos;
                                tsPosInfoItems = ServiceBase.StaticGetService<ITsPosFenviZa>().GetTsPosInfoByScat(posinfo.PosNo);
                                _tsPosInfos.Add(posinfo.PosNo, tsPosInfoItems);
                            }
                            else
                            {
                                tsPosInfoItems = _tsPosInfos[posinfo.PosNo];
                            }
                            // Printing starts on a separate task, so the JSON result can return
                            // before the report prints. An exception inside the task does not
                            // reach the caller. The lambda captures posinfo, pc, user, the report
                            // list and the settings list.
                            Task.Factory.StartNew(() =>
                            {
                                // The PrinterType lookup runs inside the task at print time. No
                                // report is printed when its value equals the fixed string
                                // compared here.
                                if (ServiceBase.StaticGetService<ITsPosFenviZa>().GetTsPosInfoByParaName("PrinterType").ParaValue != "无")
                                    pc.sucessPrint("员工交班报表", modifyShifts, posinfo.PosNo,user,tsPosInfoItems);
                            });
                        }
                        // _accDate is cleared only when the saves and the print scheduling finish
                        // without throwing.
                        _accDate = null;
                    }
                    catch (Exception EE)
                    {
                        throw EE;
                    }
                    // Success is set only after the try block completes, so Message stays null on
                    // this path.
                    serviceResult.IsSucceed = true;
                }
            }
            else
            {
                serviceResult.Message = "系统未进行开班，请您开班后，再执行开班";
            }
            // Every path that does not throw returns the serialized result, with IsSucceed false
            // and a message on each rejected path.
            return JsonConvert.SerializeObject(serviceResult);
        }
    }
}
