/*
 * Builds Json.NET-serialized ServiceResult replies about point-of-sale shifts: a summary of the
 * current shift's opening and closing records, aggregated money and headcount totals for one
 * shift, and a page of past shifts with cashier names. The shift number comes from the live shift
 * service or from the _currentShiftNo field. SetShiftNo sets that field, and while it is non-null
 * GetShiftStatistics reports the chosen shift, IsCurrentShift compares it with the live shift, and
 * IsDisable returns true. Each string method starts from a result built here and serializes it on
 * return.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using TorveTor.Core.Common;
using TorveTor.Core.Common.FormatModel;
using TorveTor.IModuleServices.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder.Models;
using static TorveTor.Core.Common.ServiceBase;

namespace TorveTor.Events
{
    public partial class FormEvents
    {
        //获取当前班次依次汇总信息
        public string GetShift()
        {
            // Stays false, serialized with a null Entity, when there is no shift number or no "O"
            // record; a shift with only an "F" record also ends here.
            var serviceResult = new ServiceResult<object> { IsSucceed = false };
            //获取当前班次号
            var shiftNo = StaticGetService<IBasicFenviZa>().GetCurrentShiftFlowNo();
            if (!string.IsNullOrEmpty(shiftNo))
            {
                //1.根据交班流水号获取支付类型
                var posTranPays = StaticGetService<IPosTranpayService>().GetPosTranPayByShiftNo(shiftNo);
                // FirstOrDefault keeps only the first record of each code and yields null when the
                // code is absent.
                var posTranPayOpen = posTranPays.Where(p => p.SellWay == "O").FirstOrDefault();//交班
                var posTranPayClose = posTranPays.Where(p => p.SellWay == "F").FirstOrDefault();//开班
                // The reason is looked up from the "O" record's TimeBand, or from null when that
                // record is missing.
                var reason = StaticGetService<ICodeFenviZa>().GetReasonNameByTimeBand(posTranPayOpen?.TimeBand);
                // With both records present, date, weekday and time come from the "F" record and
                // SellWay is reported as "F", but PayAmt still comes from the "O" record.
                if (posTranPayOpen != null && posTranPayClose != null)
                {
                    // _week is indexed by the DayOfWeek number, which runs from Sunday as 0 to
                    // Saturday as 6.
                    var week = _week[(int)posTranPayClose.OpenDeskDate?.DayOfWeek];
                    var date = posTranPayClose.OpenDeskDate?.ToString("yyyy-MM-dd");
                    //2.数据组装
                    serviceResult.Entity = new
                    {
                        Reason = posTranPayOpen == null ? reason : reason,
                        DateTime = $"{date} {week}",
                        Time = posTranPayClose?.OpenDeskDate?.ToString("HH:mm:ss"),
                        SellWay = "F",
                        PayAmt = posTranPayOpen.PayAmt.ToString("#0.00"),
                        NumberPeople = posTranPays.Count(p => p.SellWay == "A")
                    };
                    serviceResult.IsSucceed = true;
                }
                else if (posTranPayOpen != null)
                {
                    // Only the "O" record exists here, so it supplies date, time and amount, and
                    // SellWay is reported as "O".
                    var week = _week[(int)posTranPayOpen.OpenDeskDate?.DayOfWeek];
                    var date = posTranPayOpen.OpenDeskDate?.ToString("yyyy-MM-dd");
                    //2.数据组装
                    serviceResult.Entity = new
                    {
                        Reason = posTranPayOpen == null ? reason : reason,
                        DateTime = $"{date} {week}",
                        Time = posTranPayOpen?.OpenDeskDate?.ToString("HH:mm:ss"),
                        SellWay = "O",
                        PayAmt = posTranPayOpen == null ? "0.00" : posTranPayOpen.PayAmt.ToString("#0.00"),
                        NumberPeople = posTranPays.Count(p => p.SellWay == "A")
                    };
                    serviceResult.IsSucceed = true;
                }
            }

            return JsonConvert.SerializeObject(serviceResult);
        }
        //获取班次汇总数据
        public string GetShiftStatistics()
        {
            var serviceResult = new ServiceResult<object> { IsSucceed = false };
            // A shift chosen through SetShiftNo takes precedence over the live shift.
            var shiftNo = _currentShiftNo == null ? StaticGetService<IBasicFenviZa>().GetCurrentShiftFlowNo() : _currentShiftNo;
            if (!string.IsNullOrEmpty(shiftNo))
            {
                // PosInfo is read only to fill the ShiftNo output below.
                PosInfo posInfo = StaticGetService<IPosFenviZa>().GetPosInfo();
                //1.根据交班流水号获取支付类型
                var posTranPays = StaticGetService<IPosTranpayService>().GetPosTranPayByShiftNo(shiftNo);
                var posTranPayOpen = posTranPays.Where(p => p.SellWay == "O").FirstOrDefault();//交班
                var posTranPayClose = posTranPays.Where(p => p.SellWay == "F").FirstOrDefault();//开班
                // Records coded "A" are counted as sales and "B" as cancelled bills; most totals
                // below are the "A" sum minus the "B" sum.
                var posTranPayTranAll = posTranPays.Where(p => p.SellWay == "A").ToList();//接待人数
                var posTranPayCancelled = posTranPays.Where(p => p.SellWay == "B").ToList();//账单作废
                var posTranPayCashOut = posTranPays.Where(p => p.SellWay == "M").ToList();//现金外缴
                var posTranPayOtherOut = posTranPays.Where(p => p.SellWay == "D").ToList();//其他外缴

                //组装参数：大类统计表 
                var totalAmt = posTranPayTranAll.Sum(p => p.DiscAmt.GetValueOrDefault()) - posTranPayCancelled.Sum(p => p.DiscAmt.GetValueOrDefault());//1.总金额(sum(disc_amt)-sum(zf_disc_amt))
                // Negative amounts are taken only from the "M" records; for pay amounts 50, -20
                // and -5 this gives -25 and a count of 2.
                var negativeAmt = posTranPayCashOut.Where(p => p.PayAmt < 0).Sum(p => p.PayAmt);//3.负金额(sum(pay_amt)where pay_amt<0)
                var negativeNumber = posTranPayCashOut.Where(p => p.PayAmt < 0).Count();//4.负笔数(count(*)where pay_amt<0)
                var overAmt = posTranPayTranAll.Sum(p => p.OverAmt.GetValueOrDefault()) - posTranPayCancelled.Sum(p => p.OverAmt.GetValueOrDefault());//5.溢收金额
                // The reported ReceivableAmt is this value minus receivedAmt: an "A" record with
                // SaleAmt 100 and OverAmt 10 and a "B" record with PayAmt 30 and OverAmt 0 yield
                // 90 - 30 = "60.00".
                var receivableAmt = posTranPayTranAll.Sum(p => p.SaleAmt - p.OverAmt.GetValueOrDefault());//应收金额
                var receivedAmt = posTranPayCancelled.Sum(p => p.PayAmt - p.OverAmt.GetValueOrDefault());//实收金额
                // For "A" records with 4 and 3 customers and one "B" record with 2, the reception
                // number is 5.
                var personCount = posTranPayTranAll.Sum(p => p.CustNumber) - posTranPayCancelled.Sum(p => p.CustNumber);//接待人数
                var workAmount = posTranPayTranAll.Sum(p => p.PayAmt) - posTranPayCancelled.Sum(p => p.PayAmt); //营业款
                // NegativeNumber is a count but is still formatted with two decimals, so 2 becomes
                // "2.00"; DownLoadTime is the local clock at the moment of the call.
                serviceResult.Entity = new
                {
                    ReceptionNumber = personCount,
                    SaleNumber = posTranPayTranAll.Count(),
                    TotalAmt = totalAmt.ToString("#0.00"),
                    NegativeAmt = negativeAmt.ToString("#0.00"),
                    NegativeNumber = negativeNumber.ToString("#0.00"),
                    WorkAmount = workAmount.ToString("#0.00"),
                    OverAmt = overAmt.ToString("#0.00"),
                    ReceivableAmt = (receivableAmt - receivedAmt)?.ToString("#0.00"),
                    DownLoadTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
                    WareHouseName = _wareHouse.WareHouseName,
                    ShiftNo = posInfo.PosNo
                };
                serviceResult.IsSucceed = true;
            }
            return JsonConvert.SerializeObject(serviceResult);
        }

        /// <summary>
        /// 设置当前班次
        /// </summary>
        public void SetShiftNo(string shiftNo = null)
        {
            // Calling with no argument clears the selection, so the other methods go back to the
            // live shift.
            _currentShiftNo = shiftNo;
        }
        public bool IsCurrentShift()
        {
            //获取当前班次号
            var shiftNo = StaticGetService<IBasicFenviZa>().GetCurrentShiftFlowNo();
            // True when no shift is selected, or when the selected number equals the live one.
            return _currentShiftNo == null || shiftNo == _currentShiftNo;
        }
        public string IsShift()
        {
            var serviceResult = new ServiceResult { IsSucceed = true };
            //获取当前班次号
            var shiftNo = StaticGetService<IBasicFenviZa>().GetCurrentShiftFlowNo();
            // The service check runs before the empty check, so it also receives an empty or null
            // number; either condition turns the reply into a failure with the message below.
            if (StaticGetService<IPosTranpayService>().IsShift(shiftNo) || string.IsNullOrEmpty(shiftNo))
            {
                serviceResult.IsSucceed = false;
                serviceResult.Message = "未开班，执行操作失败。 ";
            }
            return JsonConvert.SerializeObject(serviceResult);
        }

        public bool IsDisable()
        {
            // True whenever SetShiftNo has stored a shift number.
            return _currentShiftNo != null;
        }
        /// <summary>
        /// 获取班次历史数据
        /// </summary>
        public string GetShifts()
        {
            var serviceResult = new ServiceResult<Page<Shift>> { IsSucceed = false };
            // Only the first page of at most 999 shifts is fetched, so older rows beyond that are
            // not returned.
            var page = StaticGetService<IShiftService>().GetShiftPageByFlowNos(new QueryParams { Index = 1, Size = 999 });
            var cashierIds = page.Items.Select(p => p.CashierId).ToArray();
            // One lookup fetches the users for all cashier IDs instead of one query per shift.
            var users = StaticGetService<IUserService>().GetUserByUserName(cashierIds);
            page.Items.ForEach(p =>
            {
                // EndTime is left null when ETime is null.
                p.EndTime = p.ETime?.ToString("yyyy-MM-dd HH:mm");
                // The name is matched by UserName against CashierId; the first match wins and no
                // match leaves OperName null.
                p.OperName = users.Where(m => m.UserName == p.CashierId).Select(m => m.Name).FirstOrDefault();
            });
            // The page is returned with its items changed in place by the loop above.
            serviceResult.Entity = page;
            serviceResult.IsSucceed = true;
            return JsonConvert.SerializeObject(serviceResult);
        }
    }
}
