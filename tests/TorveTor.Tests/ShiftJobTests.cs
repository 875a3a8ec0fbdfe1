/*
 * Runs one cashier shift end to end through the page's script calls on the shared till: it
 * confirms no shift is open, opens one with a float of 200, records one fast-food sale, hands the
 * shift over with its report, and then lists and reprints that shift. Each printed ticket is
 * looked for only among those printed after the count taken just before the call. The test depends
 * on the fixture's fresh database having no shift yet.
 */
using System.Linq;
using TorveTor.Core.Common;
using Xunit;
using static TorveTor.Tests.Page;

namespace TorveTor.Tests
{
    /// <summary>
    /// The cashier's shift: opened, a sale in it, handed over with its report printed on the NET printer
    /// stand-in, then listed and reprinted, called as the page calls them on a store with no shift yet.
    /// </summary>
    [Collection("Database")]
    public class ShiftJobTests : IClassFixture<OutsideServers>
    {
        readonly OutsideServers till;

        public ShiftJobTests(OutsideServers till)
        {
            this.till = till;
        }

        [Fact]
        public void ShiftIsOpenedHandedOverWithItsReportAndListed()
        {
            // IsShift fails here only because the fresh database holds no shift; if a shift were
            // already open, this assertion would fail.
            Assert.False((bool)till.CallJson("formEvents.IsShift()")["IsSucceed"]);
            till.Ok("formEvents.TaskOver('200', '02')");
            till.Ok("formEvents.IsShift()");
            // A second open while the shift is still open is refused with this message, and
            // GetShift below still shows the first float of 200.
            Assert.Equal("系统当前班别尚未交班，您无需执行开班", (string)till.CallJson("formEvents.TaskOver('100', '02')")["Message"]);
            var open = till.Ok("formEvents.GetShift()")["Entity"];
            Assert.Equal(new[] { "O", "200.00", "午市" }, new[] { (string)open["SellWay"], (string)open["PayAmt"], (string)open["Reason"] });
            // The one sale of the shift is a fast-food bill for F101, paid 28 with pay way 'A', so
            // WorkAmount reads "28.00".
            till.Order("F101", true);
            till.Ok("formEvents.TakeOrderPay('28', 'A')");
            Assert.Equal("28.00", (string)till.Ok("formEvents.GetShiftStatistics()")["Entity"]["WorkAmount"]);

            var report = till.CallJson("formEvents.GetEmployeeShiftReport()")["Entity"];
            Assert.Equal(new object[] { 1, "王芳", "200.00" }, new object[] { (int)report["SellTranNum"], (string)report["StartOperName"], (string)report["SellTranPayAmt"] });
            // This ticket count before the hand-over lets Printed skip earlier tickets and find
            // only the report this call prints.
            var printed = till.Printer.Tickets.Count;
            till.Ok("formEvents.PostShift('Y')");

            Assert.Contains("王芳", till.Printed(printed, t => t.Contains("员工交班报表"), "no shift report"));
            Assert.False((bool)till.CallJson("formEvents.IsShift()")["IsSucceed"]);
            var shifts = till.Ok("formEvents.GetShifts()")["Entity"];
            // After the hand-over exactly one shift exists, on one page of results.
            Assert.Equal(new[] { 1, 1 }, new[] { (int)shifts["Total"], (int)shifts["PageCount"] });
            var shift = shifts["Items"].Single();
            Assert.Equal(new object[] { "1001", "王芳", 28m }, new object[] { (string)shift["CashierId"], (string)shift["OperName"], (decimal)shift["SaleAmt"] });
            printed = till.Printer.Tickets.Count;
            // The listed shift's Flowno picks the report that PrintShift reprints.
            till.Call($"formEvents.PrintShift('{shift["Flowno"]}')");
            till.Printed(printed, t => t.Contains("员工交班报表"), "no reprint of the shift report");
        }
    }
}
