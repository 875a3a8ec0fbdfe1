/*
 * Builds a shift handover report and returns it as a JSON string. The shift number comes from
 * _currentShiftNo when set, otherwise from the basic service. All pay rows for that shift are
 * loaded, split by SellWay code and summed into a header object of figures formatted as "#0.00".
 * Each pay way found among "A" rows then becomes one entry through ConvertSingleShift, and those
 * entries are stored in _shifts. result.Entity must be assigned before any ConvertSingleShift
 * call, because each call receives it.
 */
using Newtonsoft.Json;
using TorveTor.Core.Common;
using TorveTor.IModuleServices.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TorveTor.Events
{
    public partial class FormEvents
    {
        /// <summary>
        /// 获取交班报表
        /// </summary>
        public string GetEmployeeShiftReport()
        {
            // IsSucceed is set to true only once the report is built; otherwise the serialized
            // result reports failure.
            ServiceResult<object> result = new ServiceResult<object>() { IsSucceed = false };
            // The service is asked only when _currentShiftNo is null. An empty cached value does
            // not fall back, so it fails the check below and the method returns a failure result.
            var shiftNo = _currentShiftNo ?? ServiceBase.StaticGetService<IBasicFenviZa>().GetCurrentShiftFlowNo();
            if (!string.IsNullOrEmpty(shiftNo))
            {
                
                // Every figure in the report is derived from this list of pay rows for the shift.
                var tranPays =
                    ServiceBase.StaticGetService<IPosTranpayService>().GetPosTranPayByShiftNo(shiftNo);
                // The Flowno of each pay row is passed unfiltered. The flows are used only for
                // SellTranFavorAmt, which sums the SaleAmt of "B" flows.
                var posTranFlows =
                        ServiceBase.StaticGetService<IPosTranflowService>()
                            .GetUpPosTranFlowByFlowNos(tranPays.Select(p => p.Flowno).ToArray());
                // The "O" row supplies the header fields (open time, accounting date, operator,
                // shift number, pay total); they are read null-conditionally, so a shift with no
                // "O" row leaves them empty.
                var model = tranPays.FirstOrDefault(p => p.SellWay == "O");

                // Each filter tests a different SellWay code, so a row lands in at most one list.
                // ToList fixes each list once, so the many Sum and Count calls below do not rescan
                // tranPays.
                var tranD = tranPays.Where(p => p.SellWay == "A").ToList();
                var tranDD = tranPays.Where(p => p.SellWay == "B").ToList();
                // These rows are subtracted from the PayAmt of the PayWay "A" group only.
                var changePays = tranPays.Where(p => p.SellWay == "D").ToList();
                var rechargePays = tranPays.Where(p => p.SellWay == "M").ToList();
               
                var itemAs = tranPays.Where(p => p.SellWay == "I").ToList();

                var itemUs = tranPays.Where(p => p.SellWay == "U").ToList();


                // Produces one entry per distinct PayWay among "A" rows. Example: two "A" rows
                // with PayWay "A" and PayAmt 50 and 30, plus one "D" row with PayAmt 5, give
                // PayAmt "75.00" and PayNumber 2.
                var OtherPayWays =
                    tranPays
                        .Where(p => p.SellWay == "A")
                        .GroupBy(p => p.PayWay)
                        .Select(p =>
                        {
                            // For any group other than PayWay "A", this list stays empty and
                            // nothing is subtracted.
                            List<PosTranPay> tranPayDs = new List<PosTranPay>();
                            if (p.Key == "A")
                            {
                                tranPayDs = changePays;
                            }
                            // "#0.00" keeps at least one integer digit and two decimals, so 0
                            // prints "0.00" and 1234.5 prints "1234.50".
                            return new
                            {
                                SalAmt = p.Sum(m => m.SaleAmt ?? 0).ToString("#0.00"),
                                GiveAmt = p.Sum(m => m.GiveAmt ?? 0).ToString("#0.00"),
                                DisAmt = p.Sum(m => m.DiscAmt ?? 0).ToString("#0.00"),
                                AmtDisAmt = p.Sum(m => m.SaleAmt ?? 0).ToString("#0.00"),
                                PayAmt = (p.Sum(m => m.PayAmt) - tranPayDs.Sum(m => m.PayAmt)).ToString("#0.00"),
                                PayWay = p.Key,
                                PayNumber = p.Count(),
                            };
                        }).ToList();

                // Collects the per-pay-way entries. shiftCount is the zero-based position handed
                // to ConvertSingleShift.
                var shifts = new List<object>();
                int shiftCount = 0;
                //时段
                var reasonName = ServiceBase.StaticGetService<ICodeFenviZa>().GetReasonNameByTimeBand(model?.TimeBand);
                // A user lookup that returns nothing leaves user null, so user.Name is read
                // null-conditionally.
                var user = ServiceBase.StaticGetService<IUserService>().GetUserByUserName(new[] { model?.OperId }).FirstOrDefault();

                // Most figures net the "B" rows against the "A" rows. For example, "A" CustNumber
                // values 3 and 2 minus a "B" value of 1 give 4. Rows whose IsInRoom is neither "Y"
                // nor "N" count in neither split. Recharge rows are split by sign, so zero amounts
                // fall in neither sum.
                result.Entity = new
                {
                    #region 结账信息

                    OpenTime = model?.OpenDeskDate?.ToString("yyyy-MM-dd HH:mm"),
                    PrintTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm"),
                    StartAccDate = model?.AccDate.ToString(),
                    StartCashTime = reasonName,
                    StartOperName = user?.Name,
                    StartShiftNo = model?.ShiftFlowNo,
                    SellTranAspirationAmt = tranD.Sum(p => p.CustNumber) - tranDD.Sum(p => p.CustNumber),
                    SellTranNum = tranD.Count(),
                    SellTranSaleAspirationAmt = (tranD.Sum(p => p.SaleAmt) - tranDD.Sum(p => p.PayAmt))?.ToString("#0.00"),
                    SellTranGiveAspirationAmt = (tranD.Sum(p => p.GiveAmt) - tranDD.Sum(p => p.GiveAmt))?.ToString("#0.00"),
                    SellTranDiscAspirationAmt = (tranD.Sum(p => p.DiscAmt ?? 0) - tranDD.Sum(p => p.DiscAmt ?? 0)).ToString("#0.00"),
                    SellTranSaleAmt = (tranD.Sum(p => p.SaleAmt - (p.OverAmt ?? 0)) - tranDD.Sum(p => p.PayAmt - (p.OverAmt ?? 0)))?.ToString("#0.00"),
                    SellTranSaleAmtA = (tranD.Sum(p => p.SaleAmt - (p.OverAmt ?? 0)) - tranDD.Sum(p => p.PayAmt - (p.OverAmt ?? 0)))?.ToString("#0.00"),
                    SellTranFavorAmt = posTranFlows.Where(p => p.SellWay == "B").Sum(p => p.SaleAmt).ToString("#0.00"),
                    SellTranRecAmt = itemAs.Sum(p => p.PayAmt).ToString("#0.00"),
                    SellTranRecAmtA = itemUs.Sum(p => p.PayAmt).ToString("#0.00"),
                    SellTranPayAmtAA = (rechargePays.Where(p => p.PayAmt < 0).Sum(p => p.PayAmt)).ToString("#0.00"),
                    SellTranPayAmtAAA = (rechargePays.Where(p => p.PayAmt > 0).Sum(p => p.PayAmt)).ToString("#0.00"),
                    SellTranPayNumberAA = rechargePays.Where(p => p.PayAmt < 0).Count(),
                    SellTranPayAmt = model?.PayAmt.ToString("#0.00"),
                    SellTranRecAmtX = tranDD.Sum(p => p.PayAmt).ToString("#0.00"),
                    SellTranIngroomAmt = (tranD.Where(p => p.IsInRoom == "Y").Sum(p => p.PayAmt) - tranDD.Where(p => p.IsInRoom == "Y").Sum(p => p.PayAmt)).ToString("#0.00"),
                    SellTranOutgroomAmt = (tranD.Where(p => p.IsInRoom == "N").Sum(p => p.PayAmt) - tranDD.Where(p => p.IsInRoom == "N").Sum(p => p.PayAmt)).ToString("#0.00"),
                    SellTranOverAmt = (tranD.Sum(p => p.OverAmt ?? 0) - tranDD.Sum(p => p.OverAmt ?? 0)).ToString("#0.00"),
                    SellTranIngroomNumberAA = tranD.Where(p => p.IsInRoom == "Y").Count() - tranDD.Where(p => p.IsInRoom == "Y").Count(),
                    SellTranOutgroomNumberAAA = tranD.Where(p => p.IsInRoom == "N").Count() - tranDD.Where(p => p.IsInRoom == "N").Count(),
                    #endregion
                };
                // Entries are added in the order the groups came out of GroupBy, which is the
                // order each PayWay first appears.
                foreach (var paysource in OtherPayWays)
                {
                    if (shiftCount == 0)
                    {
                        shifts.Add(ConvertSingleShift(result.Entity, paysource, shiftCount));
                    }
                    else
                    {
                        shifts.Add(ConvertSingleShift(result.Entity, paysource, shiftCount));
                    }
                    // The index rises after each add, so the entries receive 0, 1, 2 and so on.
                    shiftCount++;
                }
                //加载默认交班方式
                if (OtherPayWays.Count() == 0)
                {
                    // With no "A" rows, a single default entry with a null pay source is added at
                    // index 0. A successful call therefore never leaves _shifts empty.
                    shifts.Add(ConvertSingleShift(result.Entity, null, shiftCount));
                }
                // _shifts is replaced only on this path. When no shift number is found, its
                // previous value is kept.
                _shifts = shifts;
                result.IsSucceed = true;
            }
            // Json.NET writes the anonymous Entity's properties as JSON fields under their own
            // names. On failure, Entity is never assigned.
            return JsonConvert.SerializeObject(result);
        }
    }
}
