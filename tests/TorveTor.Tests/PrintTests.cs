/*
 * Prints a bill and kitchen tickets through PosPrint.PrintSetting and reads what reaches a
 * loopback TCP listener standing in for a NET printer. Each test fills a bill or kitchen model,
 * gives it a BillList template made of a Head row and area Rows, serializes it to JSON and passes
 * it with a printer list from Printer. PrintAndReceive runs the job on another task and accepts
 * one connection per expected ticket, decoding each to text. The asserts look for field values,
 * aliases printed right before their values, and the ESC/POS GS V cut sequence that ends every
 * ticket.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using PosPrint;
using PosPrint.model;
using Xunit;

namespace TorveTor.Tests
{
    /// <summary>
    /// Bills and kitchen tickets sent by PrintSetting as ESC/POS to a "NET" printer, which is a
    /// listener on 127.0.0.1:9100 (PrintSetting's fixed port). Text is decoded with
    /// Encoding.Default, the encoding PrintSetting writes with. PrintSetting reads the page
    /// settings of the default printer even for NET printers, so an installed printer is needed
    /// (stubs/printer/setup.sh adds a CUPS queue).
    /// </summary>
    public class PrintTests
    {
        /// <summary>
        /// Each template name goes into the Head's itemno, every Row's ParentNo and the model's
        /// bill name or the printer's KitBillName, tying them together.
        /// </summary>
        const string Bill = "PosBill80";
        const string Kit = "KitBill80";

        [Fact]
        public void BillReachesTheNetPrinter()
        {
            var bill = new TblPosBillModel();
            bill.Model.PosBill = Bill;
            bill.Model.PosBillDeskName = "A08";
            bill.Model.CenterList = new List<PosBillCenter>
            {
                new PosBillCenter { PosBillFoodName = "宫保鸡丁", PosBillFoodQty = 2, PosBillFoodPrice = 28, PosBillSubAmt = 56, PosBillSpOrgPrice = 28 },
                new PosBillCenter { PosBillFoodName = "扬州炒饭", PosBillFoodQty = 1, PosBillFoodPrice = 44, PosBillSubAmt = 44, PosBillSpOrgPrice = 44 },
            };
            // The dishes add up to 56 + 44 = 100; the payWay "0" line of 0.40 brings the amount
            // due to 99.60, as asserted below, and is not printed among the payments.
            bill.tranPayList = new List<PosBillPayInfo>
            {
                new PosBillPayInfo { flowno = "F001", sellWay = "A", payWay = "A", payName = "现金", payAmt = 100, SaleAmt = 100 },
                new PosBillPayInfo { flowno = "F001", sellWay = "A", payWay = "0", payName = "抹零", payAmt = 0.40m, SaleAmt = 100 },
            };
            // Area 01 prints the desk with its alias before the value ("lv"), giving "桌台:A08".
            // Area 02 puts a dish's name, quantity and amount (widths 20, 4, 8) on one line, with
            // the line feed only after the last. "F|0.00" prints two decimals, so 56 becomes
            // "56.00".
            bill.BillList = new List<TblPosBill>
            {
                Head(Bill),
                Row(Bill, "01", 1, "PosBillDeskName", 32, "lv", "桌台:", lf: "Y"),
                Row(Bill, "02", 1, "PosBillFoodName", 20),
                Row(Bill, "02", 2, "PosBillFoodQty", 4),
                Row(Bill, "02", 3, "PosBillSubAmt", 8, format: "F|0.00", lf: "Y"),
                Row(Bill, "03", 1, "PosBillShouldAmt", 32, "lv", "应收:", "F|0.00", "Y"),
                Row(Bill, "03", 2, "PosBillPayInfo", 32, "lv", format: "F|0.00", lf: "Y"),
            };

            // Single fails unless exactly one connection carried the bill.
            var ticket = PrintAndReceive(() => PrintSetting.Print(JsonConvert.SerializeObject(bill), Printer(Bill)), 1).Single();

            Assert.Contains("桌台:A08", ticket);
            Assert.Contains("宫保鸡丁", ticket);
            Assert.Contains("56.00", ticket);
            Assert.Contains("扬州炒饭", ticket);
            Assert.Contains("44.00", ticket);
            Assert.Contains("应收:99.60", ticket);
            Assert.Contains("现金100.00", ticket);
            Assert.DoesNotContain("抹零", ticket);
            // GS V B 0 is the ESC/POS paper cut, here the last bytes sent.
            Assert.EndsWith("\x1dVB\0", ticket);
        }

        [Fact]
        public void KitchenTicketReachesTheNetPrinter()
        {
            // "[]" passes an empty option list, so one ticket carries both dishes.
            var ticket = PrintAndReceive(() => PrintSetting.KitPrint(KitchenOrder(), Printer(Kit), "[]"), 1).Single();

            Assert.Contains("桌台:A08", ticket);
            Assert.Contains("宫保鸡丁", ticket);
            Assert.Contains("扬州炒饭", ticket);
            Assert.EndsWith("\x1dVB\0", ticket);
        }

        [Fact]
        public void OneByOneGivesATicketPerPortion()
        {
            var printer = Printer(Kit);
            // KitOption 2 with the KitPrintOneByOne option set to Y gives a ticket per portion:
            // quantity 2 plus 1 makes three tickets, marked 1/3, 2/3 and 3/3.
            printer[0].KitOption = 2;

            var tickets = PrintAndReceive(() => PrintSetting.KitPrint(KitchenOrder(), printer, "[{\"PName\":\"KitPrintOneByOne\",\"PValue\":\"Y\"}]"), 3);

            Assert.Contains("宫保鸡丁", tickets[0]);
            Assert.Contains("1/3", tickets[0]);
            Assert.Contains("宫保鸡丁", tickets[1]);
            Assert.Contains("2/3", tickets[1]);
            Assert.Contains("扬州炒饭", tickets[2]);
            Assert.Contains("3/3", tickets[2]);
            Assert.DoesNotContain("扬州炒饭", tickets[0]);

            // A second copy of the ticket still has every dish.
            printer[0].billCount = 2;
            // With billCount 2, six tickets arrive and the fourth is again 1/3, so the second copy
            // is a whole new round rather than each ticket repeated at once.
            tickets = PrintAndReceive(() => PrintSetting.KitPrint(KitchenOrder(), printer, "[{\"PName\":\"KitPrintOneByOne\",\"PValue\":\"Y\"}]"), 6);
            Assert.Contains("宫保鸡丁", tickets[3]);
            Assert.Contains("1/3", tickets[3]);
        }

        /// <summary>
        /// Builds the kitchen order JSON used by all three kitchen tests, two dishes at quantities
        /// 2 and 1.
        /// </summary>
        static string KitchenOrder()
        {
            var order = new KitPosBillModel();
            order.Model.KitDeskName = "A08";
            order.Model.KitCenterList = new List<KitBillCenter>
            {
                new KitBillCenter { KitFoodName = "宫保鸡丁", KitFoodQty = "2" },
                new KitBillCenter { KitFoodName = "扬州炒饭", KitFoodQty = "1" },
            };
            order.BillList = new List<TblPosBill>
            {
                Head(Kit),
                Row(Kit, "01", 1, "KitDeskName", 32, "lv", "桌台:", lf: "Y"),
                Row(Kit, "02", 1, "KitFoodName", 20),
                Row(Kit, "02", 2, "KitFoodQty", 6),
                Row(Kit, "02", 3, "KitQtyMark", 6, lf: "Y"),
            };
            return JsonConvert.SerializeObject(order);
        }

        /// <summary>
        /// A new list on each call, so a test that changes KitOption or billCount leaves the others
        /// untouched.
        /// </summary>
        static List<tblkitPrtInfo> Printer(string template)
        {
            return new List<tblkitPrtInfo> { new tblkitPrtInfo { kitInter = "NET", prtIpAddr = "127.0.0.1", billCount = 1, KitBillName = template } };
        }

        static TblPosBill Head(string template)
        {
            // The Head row has no ParentNo or AreaNo; it is found by itemno equal to the template
            // name.
            return new TblPosBill { itemno = template, itemIndex = 1, itemWidth = 32, LineHeight = 20, LFCount = 1 };
        }

        /// <summary>
        /// Defaults give a visible, left-aligned item with no alias, no format and no line feed
        /// after it, so items stay on one line until one passes lf "Y".
        /// </summary>
        static TblPosBill Row(string template, string area, int index, string itemno, int width, string valueStyle = "v", string alias = "", string format = "", string lf = "N")
        {
            return new TblPosBill
            {
                ParentNo = template, AreaNo = area, itemIndex = index, itemno = itemno, itemWidth = width, itemVisible = "Y",
                ValueStyle = valueStyle, itemAlias = alias, disFormat = format, LineLF = lf,
                alignment = "left", overRange = "R", spLineStyle = "N", codeDeepFlag = "N",
            };
        }

        /// <summary>
        /// Runs the print job and reads the given number of printer connections, each until the
        /// sender closes it. A failing job shows a dialog and never returns, hence the timeouts.
        /// </summary>
        internal static List<string> PrintAndReceive(Func<string> print, int tickets)
        {
            // Checked first so a missing printer fails here with a hint instead of waiting on the
            // job.
            Assert.True(PrinterSettings.InstalledPrinters.Count > 0, "no installed printer: run stubs/printer/setup.sh");
            // The listener is started before the job runs, so the job's first connection finds it
            // open.
            var printer = new TcpListener(IPAddress.Loopback, 9100);
            printer.Start();
            try
            {
                // The job runs on another task so this thread can accept connections while it
                // writes; it returns "ok" when it succeeds.
                var job = Task.Run(print);
                var received = new List<string>();
                for (var i = 0; i < tickets; i++)
                {
                    var accept = printer.AcceptTcpClientAsync();
                    // Wait bounds each accept at 15 s; a job stuck on its dialog then fails the
                    // assert instead of hanging the run.
                    Assert.True(accept.Wait(15000), "ticket " + (i + 1) + " did not reach the printer");
                    using (var conn = accept.Result)
                    using (var ms = new MemoryStream())
                    {
                        // CopyTo reads until the sender closes; the receive timeout bounds a
                        // sender that never does.
                        conn.ReceiveTimeout = 10000;
                        conn.GetStream().CopyTo(ms);
                        // Decoded with the same encoding the printer data was written in, so the
                        // Chinese text compares equal.
                        received.Add(Encoding.Default.GetString(ms.ToArray()));
                    }
                }
                Assert.True(job.Wait(15000), "the print job did not finish");
                Assert.Equal("ok", job.Result);
                // No connection left queued: one ticket more than expected fails here.
                Assert.False(printer.Pending());
                return received;
            }
            finally
            {
                // Stopped in finally so port 9100 is free for the next test even after a failed
                // assert.
                printer.Stop();
            }
        }
    }
}
