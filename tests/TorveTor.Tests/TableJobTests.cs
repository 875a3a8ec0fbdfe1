/*
 * Drives the point-of-sale page's table and ordering calls by their script text through a shared
 * till fixture, then checks the outcome in three places: the JSON replies, the stored desk and
 * line records read through the static Page helpers, and the slips the fixture's printer collects.
 * Each test opens a table with OpenTable, orders dishes with Order, and then calls page events.
 * Later steps depend on the current desk that earlier calls leave behind. Both classes sit in the
 * xUnit "Database" collection, so their tests never run in parallel with each other.
 */
using System.Linq;
using Newtonsoft.Json.Linq;
using TorveTor.Core.Common;
using TorveTor.IModuleServices.CookbookOrder;
using Xunit;
using static TorveTor.Tests.Page;

namespace TorveTor.Tests
{
    /// <summary>
    /// The floor plan and the tables, called as the page calls them, on the sample store's two rooms
    /// and six tables; slips reach the NET printer stand-in.
    /// </summary>
    [Collection("Database")]
    public class TableJobTests : IClassFixture<OutsideServers>
    {
        /// <summary>
        /// One fixture instance is shared by every test in the class, so desks and bills persist
        /// between tests.
        /// </summary>
        readonly OutsideServers till;

        public TableJobTests(OutsideServers till)
        {
            this.till = till;
        }

        [Fact]
        public void TableIsOpenedFromTheFloorPlanForItsGuests()
        {
            Assert.Equal(new[] { "大厅", "包间" }, till.Ok("formEvents.GetPosRoomInfos()")["Entity"].Select(r => (string)r["RoomName"]));
            Assert.Contains(till.Ok("formEvents.GetPosDeskInfos('R01')")["Entity"], d => (string)d["DeskNo"] == "A01" && (string)d["TranFlowno"] == "");
            // GetPosTotal returns a JSON string rather than a result object, so the totals are
            // parsed before and after to compare them.
            var before = JObject.Parse((string)till.Call("formEvents.GetPosTotal()"));

            var flow = till.OpenTable("A01", 4);
            till.Order("F102");
            till.Ok("formEvents.ModifyNum(6)");

            Assert.False(string.IsNullOrEmpty(flow));
            Assert.Equal(6, Desk("A01").CustNumber);
            // The bill that OpenTable returned becomes the current desk's flow number.
            Assert.Equal(flow, (string)JObject.Parse((string)till.Call("formEvents.GetCurrentPosDeskInfo()"))["TranFlowno"]);
            var after = JObject.Parse((string)till.Call("formEvents.GetPosTotal()"));
            // personNum rises by exactly one even though the guest count is changed to 6.
            Assert.Equal((int)before["personNum"] + 1, (int)after["personNum"]);
            Assert.Equal((decimal)before["price"] + 39.9m, (decimal)after["price"]); // 红烧肉 at its special price
        }

        [Fact]
        public void TablesAreChangedLinkedMergedAndSplitAndADishMoves()
        {
            // The guests of A02 move to A04: the bill goes with them, A02 is free.
            var bill = till.OpenTable("A02");
            var chicken = till.Order("F101");
            // The count taken here is passed to Printed, which matches the slip it selects.
            var printed = till.Printer.Tickets.Count;
            till.Ok("formEvents.ChangeDesk('A04')");
            // The bill moves to A04 unchanged, and A02 is left with an empty flow number.
            Assert.Equal(new[] { "", bill }, new[] { Desk("A02").TranFlowno, Desk("A04").TranFlowno });
            Assert.Contains("A04桌", till.Printed(printed, t => t.Contains("桌台更换单"), "no slip for the change"));
            Assert.Contains(Get<ITranLogService>().GetUpTranLogByFlowNos(bill), l => l.TranType == "CDESK");

            // The chicken moves to A03's bill.
            var other = till.OpenTable("A03");
            // OpenTable left A03 current, so A04 is selected again before the chicken is moved off
            // its bill.
            till.Ok("formEvents.SetCurrentPosDeskInfo('A04')");
            till.Ok($"formEvents.TurnFood({chicken.Id}, '{other}')");
            Assert.Equal(other, Line(chicken.Id).FlowNo);

            // B01 takes over A03's bill, and is linked with B02.
            var merged = till.OpenTable("B01");
            till.Order("F102");
            till.Ok("formEvents.CombinedOrder('A03')");
            // Combining brings in A03's line (F101, which was moved there) next to B01's own F102,
            // and A03 is freed.
            Assert.Equal(new[] { "F101", "F102" }, Lines(merged).Select(l => l.PluNo).OrderBy(n => n));
            Assert.Equal("", Desk("A03").TranFlowno);
            till.Ok("formEvents.CombinedDesk('B02')");
            // B01 is made current so that the linked-desk query reads its link, which should list
            // exactly B01 and B02.
            till.Ok("formEvents.SetCurrentPosDeskInfo('B01')");
            Assert.Equal(new[] { "B01", "B02" }, till.CallJson("formEvents.GetDeskInfoByLinkFlowNo()")["Entity"].Select(d => (string)d["DeskNo"]).OrderBy(n => n));

            // Two of B01's guests get a table of their own, B01-01.
            till.Ok("formEvents.DismantleDesk('2')");
            var split = Desk("B01-01");
            // The split desk's name is built from B01's name with a -01 suffix, and it takes the 2
            // guests passed to DismantleDesk.
            Assert.Equal(new object[] { "牡丹厅-01", 2 }, new object[] { split.DeskName, split.CustNumber });
            Assert.False(string.IsNullOrEmpty(split.TranFlowno));
        }
    }

    /// <summary>
    /// Ordering on a table, sending it to the kitchen and returning, giving and cancelling dishes,
    /// called as the page calls them; kitchen tickets reach the NET printer stand-in.
    /// </summary>
    [Collection("Database")]
    public class OrderJobTests : IClassFixture<OutsideServers>
    {
        readonly OutsideServers till;

        public OrderJobTests(OutsideServers till)
        {
            this.till = till;
        }

        [Fact]
        public void DishesSizesAndASetAreOrderedChangedAndRemovedAndTheBillTotals()
        {
            var bill = till.OpenTable("A01");
            var chicken = till.Order("F101");
            // The size list of F101 gives the TId that the fifth argument of AddTranFlowHD uses to
            // order the large size.
            var large = till.CallJson("formEvents.GetFoodItemSizeListByFoodNo('F101')")["Entity"].Single(s => (string)s["itemsize"] == "大份");
            till.Ok($"formEvents.AddTranFlowHD('F101', false, null, null, '{large["TId"]}')");
            till.Ok("formEvents.AddTranFlowHD('T001')");

            // Sets the first chicken's quantity to 3.
            till.Ok($"formEvents.UpdatePosTranFlowHD('{chicken.Id}', '3')");
            var bigOne = Lines(bill).Single(l => l.Itemsize == "大份");
            // One large portion is priced at 38.
            Assert.Equal(38m, bigOne.SaleAmt);
            till.Ok($"formEvents.DeletePosTranFlowHDById('{bigOne.Id}')");

            var lines = till.Ok("formEvents.GetPosTranFlowHDByFlowNo()")["Entity"];
            // After the large portion is deleted, the amounts are 84 for three F101 and 88 for set
            // T001. The other lines are at 0, so 84 + 88 = 172.
            Assert.Equal(new[] { "F101:1:0", "F101:3:84", "F201:1:0", "F301:2:0", "T001:1:88" },
                lines.Select(l => $"{l["PluNo"]}:{(decimal)l["SaleQty"]:0}:{(decimal)l["SaleAmt"]:0}").OrderBy(l => l));
            Assert.Equal("172.00", (string)till.Total()["ActualSaleAmt"]);
            // The desk record carries the same 172 as the bill total.
            Assert.Equal(172m, Desk("A01").TotalAmt);
        }

        [Fact]
        public void PlacedOrderReachesTheKitchenPrinterAndAReminderFollows()
        {
            var bill = till.OpenTable("A02");
            var pork = till.Order("F102");
            till.Order("F302");
            var printed = till.Printer.Tickets.Count;

            // PlaceOrder returns a ServiceResult, which is cast here instead of going through Ok.
            Assert.True(((ServiceResult)till.Call("formEvents.PlaceOrder()")).IsSucceed);

            var ticket = till.Printed(printed, t => t.Contains("红烧肉"), "no kitchen ticket");
            Assert.Contains("A02桌", ticket);
            // The F302 line stays off the kitchen ticket.
            Assert.DoesNotContain("可乐", ticket);
            // Each line is in status 1 once the order has been placed.
            Assert.All(Lines(bill), l => Assert.Equal(1, l.Status));
            till.OpenShift();
            till.Ok("formEvents.IsPlaceOrder()");

            printed = till.Printer.Tickets.Count;
            till.Ok($"formEvents.Reminder('{pork.Id}')");
            Assert.Contains("红烧肉", till.Printed(printed, t => t.Contains("催菜单"), "no reminder ticket"));
        }

        [Fact]
        public void PlacedDishesAreReturnedGivenAwayAndTheOrderCancelled()
        {
            var bill = till.OpenTable("A03");
            var fish = till.Order("F103");
            // Fish quantity set to 2, so one return leaves one sold.
            till.Ok($"formEvents.UpdatePosTranFlowHD('{fish.Id}', '2')");
            var cola = till.Order("F302");
            till.Call("formEvents.PlaceOrder()");
            var printed = till.Printer.Tickets.Count;

            till.Ok($"formEvents.ReturnFood({fish.Id}, 1, '客人不要了')");
            fish = Line(fish.Id);
            // SaleQty 1, ReturnQty 1, and SaleAmt 58 for the remaining fish.
            Assert.Equal(new[] { 1m, 1m, 58m }, new[] { fish.SaleQty.Value, fish.ReturnQty.Value, fish.SaleAmt });
            Assert.Contains("【退菜】清蒸鲈鱼", till.Printed(printed, t => t.Contains("【退菜】"), "no return ticket"));

            till.Ok($"formEvents.GiveawayFood({cola.Id})");
            // A giveaway changes SellWay to "C" and sets the amount to 0.
            Assert.Equal(new object[] { "C", 0m }, new object[] { Line(cola.Id).SellWay, Line(cola.Id).SaleAmt });

            // CanelOrder returns a bool. Cancelling removes every line and frees A03.
            Assert.True((bool)till.Call("formEvents.CanelOrder('上错菜')"));
            Assert.Empty(Lines(bill));
            Assert.Equal("", Desk("A03").TranFlowno);
            var log = Get<ITranLogService>().GetUpTranLogByFlowNos(bill);
            // The log keeps both events: type R with the return reason for F103, and type C with
            // the cancel reason for F302.
            Assert.Contains(log, l => l.TranType == "R" && l.Foodno == "F103" && l.TranReason == "客人不要了");
            Assert.Contains(log, l => l.TranType == "C" && l.Foodno == "F302" && l.TranReason == "上错菜");
        }
    }
}
