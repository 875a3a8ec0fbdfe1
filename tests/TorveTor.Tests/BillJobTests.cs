/*
 * Drive the till's formEvents calls through the shared OutsideServers fixture, then check the
 * answers in the returned JSON, in the SQLite tables and in the NET printer's tickets. Each test
 * opens its own table or counter bill and orders dishes by food number. It then works one job:
 * discounts, payment lines, closing a table bill, the fast-food queue with reversal and reopening,
 * or the period reports. The three classes share the Database collection, so xUnit does not run
 * them in parallel with each other. The one test that changes a setting puts it back in a finally
 * block.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using TorveTor.Core.Common;
using TorveTor.DataAccess.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder;
using Xunit;
using static TorveTor.Tests.Page;

namespace TorveTor.Tests
{
    /// <summary>
    /// A table's bill: discounts, payment lines and settling with the pre-bill, called as the
    /// page calls them; bills reach the NET printer stand-in. With the rules they rest on: the totals with
    /// discounts and rounding, and a bill that can't close while unpaid.
    /// </summary>
    [Collection("Database")]
    public class BillJobTests : IClassFixture<OutsideServers>
    {
        /// <summary>
        /// One fixture serves every test of the class, so open tables and settings carry from test
        /// to test. Each test uses its own table number so that bills stay apart.
        /// </summary>
        readonly OutsideServers till;

        public BillJobTests(OutsideServers till)
        {
            this.till = till;
        }

        [Fact]
        public void DishAndWholeBillDiscountsRepriceTheBillAndAreTakenBack()
        {
            // Chicken (F101) costs 28 and fish (F103) costs 58, so the bill is 86 before any
            // discount. The whole-bill discount calls below take that 86 as their first argument.
            var bill = till.OpenTable("A01");
            var chicken = till.Order("F101");
            var fish = till.Order("F103");

            // A dish discount of 80 gives 28 × 0.8 = 22.4. Cancelling it restores the list price
            // of 28.
            till.Ok($"formEvents.DiscountFood({chicken.Id}, '80', '熟客')");
            Assert.Equal(22.4m, Line(chicken.Id).SaleAmt);
            till.Ok($"formEvents.CancelDiscount({chicken.Id})");
            Assert.Equal(28m, Line(chicken.Id).SaleAmt);

            // A whole-bill rate of 90 reprices every line: 28 × 0.9 = 25.2 and 58 × 0.9 = 52.2,
            // which makes 77.40 in all.
            till.Ok("formEvents.OrderDiscount('86', '90', false)");
            Assert.Equal(new[] { 25.2m, 52.2m }, new[] { Line(chicken.Id).SaleAmt, Line(fish.Id).SaleAmt });
            PaymentsSettle();
            Assert.True((bool)till.Call("formEvents.GetOrderDiscount(false)"));
            // GetDiscountMethod reports the rate of 90 as 9.
            Assert.Equal(9m, (decimal)till.Ok("formEvents.GetDiscountMethod(false)")["Entity"]["Discount"]);
            Assert.Equal("77.40", (string)till.Total()["ActualSaleAmt"]);
            // Cancelling the whole-bill discount puts the two lines back at 28 and 58.
            till.Ok("formEvents.CancelOrderDiscount(false)");
            Assert.Equal(new[] { 28m, 58m }, new[] { Line(chicken.Id).SaleAmt, Line(fish.Id).SaleAmt });

            // A discount down to an amount of 6 leaves 86 − 6 = 80.00 payable and records 6.00 as
            // SpDiscAmt. CanelDiscToAmt takes it off again, so the total goes back to 86.00.
            till.Ok("formEvents.OrderDiscountToAmt('86', '6', false)");
            PaymentsSettle();
            Assert.Equal(new[] { "80.00", "6.00" }, new[] { (string)till.Total()["ActualSaleAmt"], (string)till.Total()["SpDiscAmt"] });
            till.Ok("formEvents.CanelDiscToAmt(false)");
            PaymentsSettle();
            Assert.Equal("86.00", (string)till.Total()["ActualSaleAmt"]);
        }

        [Fact]
        public void TotalTakesTheDiscountThenRoundsToTheJiaoAndShowsTheRoundingOff()
        {
            // RoundOptionExt 1 turns rounding on. The finally block sets it back to 0 so that the
            // other tests on the shared fixture keep unrounded totals.
            till.Settings(new Dictionary<string, string> { ["RoundOptionExt"] = "1" });
            try
            {
                till.OpenTable("B01");
                till.Order("F101");
                till.Order("F103");
                // At rate 87 the 86 bill comes to 86 × 0.87 = 74.82, and ReductionAmount is 86 −
                // 74.82 = 11.18. The payable amount is cut to the jiao as 74.80, and the 0.02
                // taken off is reported as maLing.
                till.Ok("formEvents.OrderDiscount('86', '87', false)");
                PaymentsSettle();

                var total = till.Total();

                Assert.Equal(new[] { "86.00", "74.80", "11.18" }, new[] { (string)total["SaleAmt"], (string)total["ActualSaleAmt"], (string)total["ReductionAmount"] });
                Assert.Equal(0.02m, (decimal)total["maLing"]);
            }
            finally
            {
                till.Settings(new Dictionary<string, string> { ["RoundOptionExt"] = "0" });
            }
        }

        [Fact]
        public void PaymentLinesAreAddedChangedListedAndOneIsRefunded()
        {
            // GetPayments1 lists exactly A, W and Z. D is absent from the mobile list, and W and Z
            // come back as the WeChat and Alipay numbers.
            Assert.Equal(new[] { "A", "W", "Z" }, till.Ok("formEvents.GetPayments1()")["Entity"].Select(p => (string)p["PayNo"]).OrderBy(n => n));
            Assert.DoesNotContain("D", till.Ok("formEvents.GetMobilePayments()")["Entity"].Select(p => (string)p["PayNo"]));
            Assert.Equal(new[] { "W", "Z" }, new[] { till.Call("formEvents.GetWechatPayNo()"), till.Call("formEvents.GetAliPayNo()") });
            var bill = till.OpenTable("A02");
            till.Order("F103");

            // The first argument becomes PayWay, as the listing below shows. The card line B
            // starts at 30 and is changed to 40, while the cash line A of 28 is the one removed
            // later.
            var card = till.Ok("formEvents.AddPosTranPayHD('B', 'A', '30', '', 1, false)")["Entity"];
            var cash = till.Ok("formEvents.AddPosTranPayHD('A', 'A', '28', '', 2, false)")["Entity"];
            Assert.True((bool)till.Call($"formEvents.ModifyPosTranPayHDById({card["Id"]}, '40')"));
            PaymentsSettle();
            Assert.Equal(new[] { "A 28", "B 40" }, till.Ok("formEvents.GetPosTranPayHDByFlowNo1(false)")["Entity"].Select(p => $"{p["PayWay"]} {(decimal)p["PayAmt"]:0}").OrderBy(p => p));

            // Deleting the cash line by its Id leaves only the card line. The check then reads it
            // through IPosTranPayHDService rather than through the page.
            Assert.True((bool)till.Ok($"formEvents.DelPosTranPayHDById({cash["Id"]})")["Entity"]);

            Assert.Equal(new[] { "B 40" }, Get<IPosTranPayHDService>().GetPosTranPayHDByFlowNo(bill).Select(p => $"{p.PayWay} {p.PayAmt:0}"));
        }

        [Fact]
        public void TableBillIsPreBilledPaidClosedAndPrinted()
        {
            // A shift is opened first, as in every test here that closes a bill. The table is
            // opened for 3 guests.
            till.OpenShift();
            var bill = till.OpenTable("A03", 3);
            till.Order("F101");
            till.Order("F201");
            // PlaceOrder sends the two dishes, 28 + 12 = 40, before the pre-bill is printed.
            till.Call("formEvents.PlaceOrder()");
            // The ticket count taken just before each print call is handed to Printed, together
            // with the text that picks out the wanted ticket.
            var printed = till.Printer.Tickets.Count;
            till.Ok("formEvents.PrintBill()");
            Assert.Contains("宫保鸡丁", till.Printed(printed, t => t.Contains("预结单"), "no pre-bill"));
            // Cash of 50 is paid against 40 owed. On closing, this is stored as payment row A 50
            // plus a change row D 10.
            till.Ok("formEvents.AddPosTranPayHD('A', 'A', '50', '', 1, false)");
            PaymentsSettle();
            printed = till.Printer.Tickets.Count;

            till.Ok("formEvents.PayBill()");

            // After PayBill the table holds no bill number and its open lines are gone. The dishes
            // are found under the closed bill number taken from the payment row.
            Assert.Equal("", Desk("A03").TranFlowno);
            Assert.Empty(Lines(bill));
            using (var ctx = new SQLiteDataContext())
            {
                var pays = ctx.PosTranpayTable.Where(p => p.VoucherNo == bill).ToList();
                Assert.Equal(new[] { "A 50", "D 10" }, pays.Select(p => $"{p.SellWay} {p.PayAmt:0}").OrderBy(p => p));
                var closed = pays[0].Flowno;
                Assert.Equal(new[] { "F101", "F201" }, ctx.PosTranflowTable.Where(f => f.Flowno == closed).Select(f => f.Pluno).OrderBy(n => n).ToArray());
            }
            // The final bill is told apart from the earlier pre-bill by leaving out tickets that
            // carry the pre-bill title.
            Assert.Contains("拍黄瓜", till.Printed(printed, t => t.Contains("宫保鸡丁") && !t.Contains("预结单"), "no bill"));
        }

        [Fact]
        public void TableBillWithoutPaymentDoesNotClose()
        {
            till.OpenShift();
            var bill = till.OpenTable("A04");
            till.Order("F102");
            till.Call("formEvents.PlaceOrder()");
            PaymentsSettle();

            // PayBill is read through CallJson here, so that its IsSucceed flag and message can be
            // checked.
            var refused = till.CallJson("formEvents.PayBill()");

            Assert.False((bool)refused["IsSucceed"]);
            Assert.Contains("请选择付款方式", refused.ToString());
            // The table still holds the same bill, its one line stays open, and no payment row was
            // written for it.
            Assert.Equal(bill, Desk("A04").TranFlowno);
            Assert.Single(Lines(bill));
            using (var ctx = new SQLiteDataContext())
                Assert.False(ctx.PosTranpayTable.Any(p => p.VoucherNo == bill));
        }
    }

    /// <summary>
    /// The fast-food counter: checkout and the pickup-number queue and the closed bills, called as
    /// the page calls them; bills reach the NET printer stand-in.
    /// </summary>
    [Collection("Database")]
    public class CounterJobTests : IClassFixture<OutsideServers>
    {
        readonly OutsideServers till;

        public CounterJobTests(OutsideServers till)
        {
            this.till = till;
        }

        /// <summary>The order number the queue shows: the last four digits of the bill number.</summary>
        static string Number(string flowNo) => flowNo.Substring(flowNo.Length - 4);

        /// <summary>Sends the fast-food bill to the kitchen once the page's order for it exists.</summary>
        void Queue()
        {
            // WaitFor polls until GetCurrentPosTranOrder stops returning the text "null". Only
            // then is PlaceOrder(true) sent, and it must report success.
            WaitFor(() => (string)till.Call("formEvents.GetCurrentPosTranOrder()") != "null", "no order for the bill");
            Assert.True(((ServiceResult)till.Call("formEvents.PlaceOrder(true)")).IsSucceed);
        }

        /// <summary>
        /// Tests compare this count before and after, never against a fixed number, so orders left
        /// in the shared database by other tests do not matter.
        /// </summary>
        int Queued() => (int)till.Ok("formEvents.GetPosTranOrderCount()")["Entity"];

        [Fact]
        public void OrdersWaitInTheQueueAndOneIsCalledByItsNumberPaidAndPrinted()
        {
            till.OpenShift();
            // Order with true makes a fast-food bill. This first one, F201, is later removed from
            // the queue without being paid.
            var dropped = till.Order("F201", true).FlowNo;
            Queue();
            var kept = till.Order("F101", true).FlowNo;
            // Pickup number 18 is set for the second bill before it is queued. It comes back on
            // that bill's payment row as PaiHao.
            till.Call("formEvents.SetPaiHao('18', true)");
            Queue();
            var queued = Queued();
            // The take-order menu lists the kept bill by the last four digits of its number, at
            // 28.00.
            Assert.Contains(till.Ok("formEvents.GetTakeOrderMenu()")["Entity"], o => (string)o["budgetNo"] == Number(kept) && (string)o["amt"] == "28.00");

            till.Ok($"formEvents.RemoveTranOrder('{dropped}')");
            till.Ok($"formEvents.CallTranOrder('{Number(kept)}')");
            var printed = till.Printer.Tickets.Count;
            till.Ok("formEvents.TakeOrderPay('28', 'A')");

            // Removing one bill and paying the other take two orders off the queue.
            Assert.Equal(queued - 2, Queued());
            Assert.Empty(Lines(kept));
            using (var ctx = new SQLiteDataContext())
            {
                var pay = ctx.PosTranpayTable.Single(p => p.VoucherNo == kept);
                Assert.Equal(new object[] { 28m, "A", "18" }, new object[] { pay.PayAmt, pay.PayWay, pay.PaiHao });
            }
            // The printed bill is found by its cash payment text, 现金28.
            var bill = till.Printed(printed, t => t.Contains("现金28"), "no bill");
            Assert.Contains("宫保鸡丁", bill);
            Assert.DoesNotContain("(退)", bill); // nothing was returned
        }

        [Fact]
        public void ClosedBillIsFoundReprintedReversedOnceAndReopened()
        {
            till.OpenShift();
            // F103 at 58 is paid in full in cash. The closed bill number is read from the payment
            // row, because it is not the open number held in quick.
            var quick = till.Order("F103", true).FlowNo;
            till.Ok("formEvents.TakeOrderPay('58', 'A')");
            string closed;
            using (var ctx = new SQLiteDataContext())
                closed = ctx.PosTranpayTable.Single(p => p.VoucherNo == quick).Flowno;
            till.Call("formEvents.GetPosDeskInfos('R01')");

            // Page 1, of size 50, of the closed bills is searched for this bill with cash as its
            // payment name.
            var found = till.Ok("formEvents.GetPosTranPayPaging('{\"Index\":1,\"Size\":50}')")["Entity"]["Items"];
            Assert.Contains(found, p => (string)p["Flowno"] == closed && (string)p["PayWayName"] == "现金");
            var detail = JObject.Parse((string)till.Call($"formEvents.GetOrderDetail('{closed}')"));
            Assert.Equal(new[] { "清蒸鲈鱼" }, detail["TranFlow"].Select(f => (string)f["PluName"]));
            Assert.Equal(58m, (decimal)JObject.Parse((string)till.Call($"formEvents.GetOrderPayDetail('{closed}')"))["SalePrice"]);
            var printed = till.Printer.Tickets.Count;
            till.Call($"formEvents.PrintReceipt('{closed}')");
            till.Printed(printed, t => t.Contains("清蒸鲈鱼"), "no reprint");

            // Reversal writes a B row of 58 that points back at the closed bill through RtnFlowNo.
            // The Replace strips ".00", so an amount text such as "58.00" compares as "B 58".
            till.Ok($"formEvents.OrderAntiCheckout('{closed}')");
            using (var ctx = new SQLiteDataContext())
                Assert.Equal(new[] { "B 58" }, ctx.PosTranpayTable.Where(p => p.RtnFlowNo == closed).Select(p => p.SellWay + " " + p.PayAmt).ToArray().Select(s => s.Replace(".00", "")));
            // A second reversal of the same bill is refused with a message saying it was already
            // reversed. ConvertSellWay gives the display name for sell way B.
            Assert.Contains("已经做过反结账", (string)till.CallJson($"formEvents.OrderAntiCheckout('{closed}')")["Message"]);
            Assert.Equal("反结账", till.Call("formEvents.ConvertSellWay('B')"));

            // The reversed bill is reopened at the counter and settled again.
            till.Ok($"formEvents.GenerateTranFlow('{closed}')");
            // GenerateTranFlow reopens the reversed bill at the counter as one open F103 line
            // under a new flow number. A second cash payment of 58 then closes it.
            var reopened = till.Ok("formEvents.GetPosTranFlowHDByFlowNo(true)")["Entity"].Single();
            Assert.Equal("F103", (string)reopened["PluNo"]);
            Assert.NotEqual(quick, (string)reopened["FlowNo"]);
            till.Ok("formEvents.TakeOrderPay('58', 'A')");
            Assert.Empty(Lines((string)reopened["FlowNo"]));
        }
    }

    /// <summary>
    /// The reports of a day with one sale, called as the page calls them (the period is the accounting
    /// days it spans); printed reports reach the NET printer stand-in.
    /// </summary>
    [Collection("Database")]
    public class ReportJobTests : IClassFixture<OutsideServers>
    {
        readonly OutsideServers till;

        public ReportJobTests(OutsideServers till)
        {
            this.till = till;
        }

        [Fact]
        public void ReportsSumThePeriodsSalesAndPrint()
        {
            till.OpenShift();
            // The period uses times with second precision. It runs from just before the sale to
            // one second after it, so the sale's own second falls inside.
            var from = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            till.Order("F101", true);
            till.Order("F201", true);
            till.Ok("formEvents.TakeOrderPay('40', 'A')");
            var to = DateTime.Now.AddSeconds(1).ToString("yyyy-MM-dd HH:mm:ss");
            var period = $"'{from}', '{to}'";

            // The period's total is 28 + 12 = 40 in every report, and the per-dish rows are 宫保鸡丁
            // at 28 and 拍黄瓜 at 12.
            var sales = till.Ok($"formEvents.GetSaleStatisticsReport({period})")["Entity"];
            Assert.Equal(40m, (decimal)sales["summaryData"]["Amt"]);
            Assert.Equal(new[] { "宫保鸡丁 28", "拍黄瓜 12" }, sales["noPayDatas"].Select(d => $"{d["PluName"]} {(decimal)d["Amt"]:0}").OrderBy(d => d));
            Assert.Equal("40.00", (string)till.Ok($"formEvents.GetPosTranPayByBeginTime({period})")["Entity"]["SaleAmts"]);
            Assert.Equal("40.00", (string)till.Ok($"formEvents.GetBillReportStatistics({period}, 0)")["Entity"]["_D_PAY"]);
            Assert.Equal("40.00", (string)till.Ok($"formEvents.GetCashierReportByTime({period}, 0)")["Entity"]["payAmt"]);
            var printed = till.Printer.Tickets.Count;
            till.Call($"formEvents.PrintSaleReport({period})");
            var report = till.Printed(printed, t => t.Contains("品项销售报表"), "no sales report");
            Assert.Contains("拍黄瓜", report);
            Assert.Contains("40.00", report);
            Assert.Matches(@"交 易 数 +1[^\d.]", report); // one bill

            printed = till.Printer.Tickets.Count;
            till.Call($"formEvents.PrintBillReport({period}, 0)");
            var bills = till.Printed(printed, t => t.Contains("收银报表"), "no cashier report");
            // 40.00 is searched for only after the 营业毛额 heading, so a figure printed earlier on
            // the ticket cannot satisfy the check.
            Assert.Contains("40.00", bills.Substring(bills.IndexOf("营业毛额")));

            // An open table with 3 guests and an unpaid 28 feeds the open-tables report. That
            // report prints the guest count with its label spaced out.
            till.OpenTable("A01", 3);
            till.Order("F101");
            Assert.Equal(28m, (decimal)till.Ok("formEvents.GetNoPayReportStatistics()")["Entity"]["totalAmt"]);
            printed = till.Printer.Tickets.Count;
            till.Call("formEvents.PrintNoPayReport()");
            var open = till.Printed(printed, t => t.Contains("未结账交易报表"), "no open-tables report");
            Assert.Contains("宫保鸡丁", open);
            Assert.Matches(@"来 客 数\s+3", open);
        }
    }
}
