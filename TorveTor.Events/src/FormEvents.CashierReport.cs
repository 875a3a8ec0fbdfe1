/*
 * Builds a cashier summary for a time range and returns it as a JSON string. The method loads
 * transaction flow rows and payment rows from services, then splits the payment rows into lists by
 * their SellWay code. Totals are taken from those lists, and per-payment-method sums are taken
 * over the payment definitions found for the PayWay values present. Everything is formatted as
 * text with two decimals, wrapped in a ServiceResult and serialized.
 */
namespace TorveTor.Events
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using TorveTor.Core.Common;
    using TorveTor.IModuleServices.CookbookOrder;
    using TorveTor.IModuleServices.CookbookOrder.Models;
    using Newtonsoft.Json;

    public partial class FormEvents
    {
        /// <summary>
        /// When type is 0, the payment rows are taken from the given time range; any other value
        /// takes the shift for the current moment. The flow rows always use the given range.
        /// </summary>
        public string GetCashierReportByTime(string beginTimes, string endTimes, int type)
        {
            // DateTime.Parse reads the text using the current culture and throws FormatException
            // if the text cannot be parsed, so the caller must pass parseable dates.
            DateTime beginTime = DateTime.Parse(beginTimes);
            DateTime endTime = DateTime.Parse(endTimes);
            ServiceResult<object> result = new ServiceResult<object> { IsSucceed = false };
            List<PosTranPay> posTranpays = new List<PosTranPay>();
            #region
            List<PosTranflow> flows = ServiceBase.StaticGetService<IPosTranflowService>().GetPosTranflowByBeginTime(beginTime, endTime);
            if (type == 0)
            {
                posTranpays = ServiceBase.StaticGetService<IPosTranpayService>().GetPosTranPayByBeginTime(beginTime, endTime);
            }
            else
            {
                posTranpays = ServiceBase.StaticGetService<IPosTranpayService>().GetPosTranPayByShift(DateTime.Now);
            }            
            #endregion
            // Duplicate PayWay values are passed as they are; the payments list drives the
            // per-method breakdown further down.
            string[] payNos = posTranpays.Select(t => t.PayWay).ToArray();
            List<Payment> payments = ServiceBase.StaticGetService<IPaymentService>().GetPaymentsByPayNos(payNos);
            // Only the first row with code "O" is used, so any further "O" rows are not counted.
            PosTranPay otherPay = posTranpays.Where(p => p.SellWay == "O").FirstOrDefault();
            PosTranPay feeTrans = posTranpays.Where(p => p.SellWay == "F").FirstOrDefault();
            List<PosTranPay> appends = posTranpays.Where(p => p.SellWay == "A").ToList();
            List<PosTranPay> breakages = posTranpays.Where(p => p.SellWay == "B").ToList();
            List<PosTranPay> rechargePays = posTranpays.Where(p => p.SellWay == "M").ToList();
            List<PosTranPay> cardReturnPays = posTranpays.Where(p => p.SellWay == "N").ToList();
            List<PosTranPay> premiumNumbers = posTranpays.Where(p => p.SellWay == "I").ToList();
            List<PosTranPay> paidOutPays = posTranpays.Where(p => p.SellWay == "U").ToList();
            List<PosTranflow> breakageFlow = flows.Where(p => p.SellWay == "B").ToList();
            List<PosTranPay> consume = posTranpays.Where(p => p.SellWay == "D").ToList();

            // Rows with code "A" add to the totals and rows with code "B" subtract from them. With
            // A amounts of 100 and 50 and a B amount of 30, saleAmt is 120.
            decimal? saleAmt = appends.Sum(p => p.GrosalAmt) - breakages.Sum(p => p.GrosalAmt);
            int? custAmt = appends.Sum(p => p.CustNumber);
            decimal? giveAmt = appends.Sum(p => p.GiveAmt) - breakages.Sum(p => p.GiveAmt);
            decimal discAmt = appends.Sum(p => p.DiscAmt ?? 0) - breakages.Sum(p => p.DiscAmt ?? 0);
            int e = appends.GroupBy(p => p.Flowno).Count();//订单数    
            // Each row counts what was paid less the overpaid part, with a null OverAmt counted as
            // 0. Paid 60 with 10 over counts as 50.
            decimal f = appends.Sum(p => p.PayAmt - (p.OverAmt ?? 0))
                - breakages.Sum(p => p.PayAmt - (p.OverAmt ?? 0))
                - consume.Sum(p => p.PayAmt - (p.OverAmt ?? 0));//总支付额           
            // Here OverAmt is added, with a null OverAmt counted as 0.
            decimal? g = rechargePays.Sum(p => p.PayAmt + (p.OverAmt ?? 0));
            decimal? h = cardReturnPays.Sum(p => p.PayAmt + (p.OverAmt ?? 0));
            // Only recharge rows with a negative PayAmt are summed and counted here, so i is zero
            // or negative.
            decimal i = rechargePays.Where(p => p.PayAmt < 0).Sum(p => p.PayAmt);
            int j = rechargePays.Where(p => p.PayAmt < 0).Count();
            decimal k = appends.Where(p => p.PayWay == "I").Sum(p => p.PayAmt - (p.OverAmt ?? 0))
                - breakages.Where(p => p.PayWay == "I").Sum(p => p.PayAmt - (p.OverAmt ?? 0))
                - consume.Where(p => p.PayWay == "I").Sum(p => p.PayAmt - (p.OverAmt ?? 0));//消费金额
            int l = appends.Where(p => p.PayWay == "I")
                .Count()
                - breakages.Where(p => p.PayWay == "I").Count()
                - consume.Where(p => p.PayWay == "I").Count();//消费次数

            decimal premiumAmt = premiumNumbers.Sum(p => p.PayAmt);
            decimal premiumTotal = premiumNumbers.Sum(p => p.PayAmt);
            // The guard avoids dividing by zero when there are no orders. For example, f of 300
            // over 4 distinct Flowno values gives 75.
            decimal averagePerOrder = e == 0 ? 0 : f / (decimal)e;
            // The sign of the breakage PayAmt values is flipped before they are summed.
            decimal num = breakages.Sum(p => -p.PayAmt);
            int num_c = breakages.Count();
            // When custAmt is 0 the average is set to 0 instead of dividing by zero.
            decimal? averageAmount = custAmt == 0 ? 0 : f / custAmt;
            decimal? appendAmt = otherPay?.PayAmt;
            decimal m = appends.Sum(p => p.OverAmt ?? 0) - breakages.Sum(p => p.OverAmt ?? 0);
            decimal? g2 = f + g;
            // Lifted decimal? arithmetic makes this null if g or h is null, and jine is then
            // serialized as null.
            decimal? netReceivedAmt = g2 - h;
            // Each flow row with code "B" adds its quantity times its amount.
            decimal? rtnFoodAmt = breakageFlow.Sum(p => p.SaleQty * p.SaleAmt);

            #region
            List<object> lists = new List<object>();
            foreach (Payment item in payments)
            {
                decimal key = appends.Where(t => t.PayWay == item.PayNo).Sum(p => (p.PayAmt - (p.OverAmt ?? 0)))
                    + premiumNumbers.Where(t => t.PayWay == item.PayNo).Sum(p => (p.PayAmt - (p.OverAmt ?? 0)))
                    - breakages.Where(t => t.PayWay == item.PayNo).Sum(p => (p.PayAmt - (p.OverAmt ?? 0)))
                    - consume.Where(t => t.PayWay == item.PayNo).Sum(p => (p.PayAmt - (p.OverAmt ?? 0)))
                    - paidOutPays.Where(t => t.PayWay == item.PayNo).Sum(p => (p.PayAmt - (p.OverAmt ?? 0)));

                lists.Add(new { k = item.PayName, v = key });
            }
            #endregion


            // The format "#0.00" rounds to two decimals and keeps at least one integer digit, so
            // 0.5 becomes "0.50". The date is today's date, not the queried range.
            result.Entity = new
            {
                orderCount = e,
                custNumber = custAmt,
                cross = averagePerOrder.ToString("#0.00"),
                danAmt = averageAmount == null ? null : averageAmount.Value.ToString("#0.00"),
                saleAmt = saleAmt == null ? null : saleAmt.Value.ToString("#0.00"),
                giveAmt = giveAmt == null ? null : giveAmt.Value.ToString("#0.00"),
                discAmt = discAmt.ToString("#0.00"),
                payAmt = f.ToString("#0.00"),
                jine = netReceivedAmt == null ? null : netReceivedAmt.Value.ToString("#0.00"),
                premiumNumbers = premiumAmt.ToString("#0.00"),
                premiumTotal = premiumTotal.ToString("#0.00"),
                payRefund = i.ToString("#0.00"),
                payRefundCount = j,
                breakageAmt = num.ToString("#0.00"),
                breakageCount = num_c,
                overAmt = m.ToString("#0.00"),
                date = DateTime.Now.ToString("yyyy-MM-dd"),
                name = LoginUser.Name,
                fuhCount = breakageFlow.Count(),
                cheapDecimal = rtnFoodAmt,
                appendAmt = appendAmt.GetValueOrDefault(),
                payConsume = k.ToString("#0.00"),
                payConsumeCount = l,
                xiaAmt = (f + appendAmt).GetValueOrDefault().ToString("#0.00"),
                list = lists
            };
            // Nothing here catches exceptions, so a failing service call or a bad date leaves the
            // method by exception instead of returning a result with IsSucceed false.
            result.IsSucceed = true;
            return JsonConvert.SerializeObject(result);
        }
    }
}
