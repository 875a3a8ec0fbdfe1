/*
 * Drives the till's device jobs by running the page's formEvents scripts through the shared
 * OutsideServers fixture and checking what came out. Each test first prepares a device: it puts a
 * weight on the scale, writes tag lines or a card image to files beside the binaries, or points a
 * setting at a serial device. It then reads the outcome back through the services, the database,
 * those files, or the bytes a serial device received. Dispose closes the three serial devices and
 * deletes the card, tray and drawer files. Tests that change terminal settings restore them in
 * finally, because the fixture's database is shared by every test in the class.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using StandIns;
using TorveTor.Core.Common;
using TorveTor.DataAccess.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder.Models;
using Xunit;

namespace TorveTor.Tests
{
    /// <summary>
    /// The jobs that use devices (scale, IC card, RFID tray, drawer, pole display and customer
    /// screen, COM printer), each called as the page calls it, on the sample store, against the device
    /// stand-ins: the native libraries of stubs/devices (card, tray and drawer kept in files next to them) and the
    /// serial devices of stubs/StandIns on pseudo-terminals, which the till's settings name as its ports.
    /// </summary>
    [Collection("Database")]
    public class DeviceTests : IClassFixture<OutsideServers>, IDisposable
    {
        /// <summary>
        /// The same number is written onto the card image and looked up among the local member
        /// cards.
        /// </summary>
        const string CardNo = "C0001";
        static readonly string Bin = AppDomain.CurrentDomain.BaseDirectory;
        /// <summary>
        /// Dispose deletes these three files after every test, so no test sees a card, tray read or
        /// drawer record left by another.
        /// </summary>
        static readonly string CardFile = Path.Combine(Bin, "iccard.txt");
        static readonly string TrayFile = Path.Combine(Bin, "rfidtray.txt");
        static readonly string DrawerFile = Path.Combine(Bin, "drawer.txt");

        readonly OutsideServers till;
        /// <summary>
        /// Each test instance opens its own devices on these paths, and Dispose closes them.
        /// </summary>
        readonly Scale scale = new Scale("/tmp/ttyScale");
        readonly CustomerDisplay display = new CustomerDisplay("/tmp/ttyDisplay");
        readonly SerialDevice comPrinter = new SerialDevice("/tmp/COM1");
        static T Get<T>() => ServiceBase.StaticGetService<T>();

        public DeviceTests(OutsideServers till)
        {
            this.till = till;
        }

        public void Dispose()
        {
            scale.Dispose();
            display.Dispose();
            comPrinter.Dispose();
            // File.Delete does not throw when the file is absent, so tests that never wrote a file
            // are fine.
            foreach (var file in new[] { CardFile, TrayFile, DrawerFile }) File.Delete(file);
        }

        [Fact]
        public void WeightReadFromTheScaleBecomesTheLineQuantity()
        {
            // The scale reports this weight on its next read; GetWeight must return it unchanged
            // as its Entity.
            scale.Put(0.865m);
            var weight = till.CallJson("formEvents.GetWeight()");
            Assert.True((bool)weight["IsSucceed"], (string)weight["Message"]);
            Assert.Equal(0.865m, (decimal)weight["Entity"]);

            var line = AddDish("F103");
            // A new weight goes on before TakeWeight, so the line has to get 1.25, the current
            // reading, not the earlier 0.865.
            scale.Put(1.25m);
            var taken = till.CallJson($"formEvents.TakeWeight('{line.Id}', true)");

            Assert.True((bool)taken["IsSucceed"], (string)taken["Message"]);
            Assert.Equal(1.25m, Get<IPosTranFlowHDService>().GetPosTranFlowHDById(line.Id).SaleQty);
        }

        [Fact]
        public void DishesOnTheRfidTrayBecomeBillLines()
        {
            // Each tag: 16 characters of tag id, 6 of dish number, 2 of quantity.
            File.WriteAllLines(TrayFile, new[] { "E200001722110144" + "00F101" + "02", "E200001722110145" + "00F301" + "01" });

            // Traced: tag line one carries dish field 00F101 and quantity 02, and becomes line
            // F101 with quantity 2; line two becomes F301 with quantity 1.
            var read = till.CallJson("formEvents.ReadCard(true)");

            Assert.True((bool)read["IsSucceed"], (string)read["Message"]);
            var lines = QuickLines();
            // Sorted because the order in which the lines come back is not fixed.
            Assert.Equal(new[] { "F101", "F301" }, lines.Select(l => l.PluNo).OrderBy(n => n));
            Assert.Equal(2m, lines.Single(l => l.PluNo == "F101").SaleQty);
            Assert.Equal(1m, lines.Single(l => l.PluNo == "F301").SaleQty);
        }

        [Fact]
        public void CardPaymentDebitsTheCardAndClosesTheBill()
        {
            // The card is issued with the local record's balance, so the card and the database
            // start out equal.
            var balance = LocalBalance();
            IcCard.Issue(CardFile, CardNo, Key, balance);
            var line = AddDish("F101");

            // The cashier has the member's card read, then takes the payment from it.
            var member = till.CallJson("formEvents.VerifyICCard()");
            Assert.True((bool)member["IsSucceed"], (string)member["Message"]);
            Assert.Equal(CardNo, (string)member["Entity"]["MbCardNo"]);
            // Pays 28 from the card just read; the card's balance must then fall by exactly 28.
            till.Call("formEvents.ICCardPay('28')");

            Assert.Equal(balance - 28, IcCard.Balance(CardFile));
            // The bill is closed: its line and the card payment are in the closed tables, no line is left open.
            using (var ctx = new SQLiteDataContext())
            {
                // Other tests in the class share this database and may have left older D payments
                // for the same card, so the newest row by Id is this payment.
                var pay = ctx.PosTranpayTable.Where(p => p.CardNo == CardNo && p.PayWay == "D").OrderByDescending(p => p.Id).First();
                Assert.Equal(28m, pay.PayAmt);
                Assert.Contains("F101", ctx.PosTranflowTable.Where(f => f.Flowno == pay.Flowno).Select(f => f.Pluno).ToArray());
            }
            // No open line remains under the bill's flow number once it is closed.
            Assert.Empty(Get<IPosTranFlowHDService>().GetPosTranFlowHDByFlowNo(line.FlowNo));
            Assert.Contains(till.Window.Browser.Scripts, s => s.StartsWith("fastfood.loadICCardPay("));
        }

        [Fact]
        public void RechargeCreditsTheCard()
        {
            var balance = LocalBalance();
            IcCard.Issue(CardFile, CardNo, Key, balance);
            var member = Get<IMbFenviZa>().GetMbInfoByCardNo(CardNo);

            // Recharges 50 to the member found above; the card file must then show the old balance
            // plus 50.
            var result = till.CallJson($"formEvents.RechargeMbCard('50', {member.Id}, '{CardNo}', 'D', 0)");

            Assert.True((bool)result["IsSucceed"], (string)result["Message"]);
            Assert.Equal(balance + 50, IcCard.Balance(CardFile));
        }

        [Fact]
        public void CashDrawerOnTheDriverPrinterOpens()
        {
            // Saved so finally can put the printer type back for the tests that follow on the same
            // database.
            var printer = Setting("PrinterType");
            Settings(new Dictionary<string, string> { ["PrinterType"] = "Windows驱动打印机", ["WindowsPrinterName"] = "PosTest" });
            try
            {
                var opened = till.CallJson("formEvents.OpenMoneyBox()");

                Assert.True((bool)opened["IsSucceed"], (string)opened["Message"]);
                // The drawer file must hold exactly this one line, the printer name followed by
                // the bytes sent.
                Assert.Equal(new[] { "PosTest 1B 70 00 80 80" }, File.ReadAllLines(DrawerFile));
            }
            finally
            {
                Settings(new Dictionary<string, string> { ["PrinterType"] = printer });
            }
        }

        [Fact]
        public void PoleDisplayShowsTheTotal()
        {
            till.Call("formEvents.SetGuestShowedTotal('86.50')");

            // Polls until the received bytes end in a carriage return (0x0D), so Lamp and Text are
            // read from a complete message.
            Assert.True(display.WaitFor(b => b.Length > 0 && b[b.Length - 1] == 0x0D), "the display got nothing");
            Assert.Equal("total", display.Lamp);
            Assert.Equal("86.50", display.Text);
        }

        [Fact]
        public void BillPrintsOnTheComPrinter()
        {
            // Maps each changed setting to its current value, so one Settings call in finally
            // restores them all.
            var previous = new[] { "PrinterPort" }.ToDictionary(n => n, Setting);
            Settings(new Dictionary<string, string> { ["PrinterPort"] = comPrinter.Link });
            try
            {
                // The cashier's shift is open (a second opening is refused, which is fine here).
                till.Call("formEvents.TaskOver('0', '02')");
                AddDish("F102");

                // Pays the bill of 48 with pay way A; the receipt must then show 现金48.
                var paid = till.CallJson("formEvents.TakeOrderPay('48', 'A')");

                Assert.True((bool)paid["IsSucceed"], (string)paid["Message"]);
                // Polls until the bytes hold the dish name and have 0x1D fourth from the end;
                // Encoding.Default is used to decode the printed text.
                Assert.True(comPrinter.WaitFor(b => Encoding.Default.GetString(b).Contains("红烧肉") && b.Length >= 4 && b[b.Length - 4] == 0x1D), "no bill on the COM printer");
                Assert.Contains("现金48", Encoding.Default.GetString(comPrinter.Received));
                // The customer screen shows the next, still empty bill.
                Assert.Null((string)till.CallJson("formEvents.GetSecondaryScreen(true)")["PluName"]);
            }
            finally
            {
                Settings(previous);
            }
        }

        [Fact]
        public void CustomerScreenOpensOnTheSecondMonitorAndShowsTheBill()
        {
            // A GUID-named folder, so a picture from another run cannot match.
            var pictures = Path.Combine(Path.GetTempPath(), "pictures-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(pictures);
            // The picture is named after the dish 宫保鸡丁, and the image list below matches it to
            // F101.
            File.WriteAllBytes(Path.Combine(pictures, "宫保鸡丁.jpg"), new byte[] { 0xFF, 0xD8, 0xFF, 0xD9 });
            try
            {
                // Showing the window creates the customer screen form, which must exist and be
                // visible on its own.
                till.Window.Show();
                var screen = till.Window._form;
                Assert.NotNull(screen);
                Assert.True(screen.Visible);

                var line = AddDish("F101");
                // Adding a dish pushes a callNotifi script to the customer screen's page.
                Assert.Contains(screen.Browser.Scripts, s => s.StartsWith("callNotifi("));
                var shown = Customer(screen, "formEvents.GetSecondaryScreen(true)");
                Assert.Equal("宫保鸡丁", (string)shown["PluName"]);
                // The screen's total must equal the sum of SaleAmt over the open fast-food lines.
                Assert.Equal(QuickLines().Sum(l => l.SaleAmt), (decimal)shown["Total"]);

                Assert.True((bool)till.CallJson($"formEvents.SetSetting('itemPictureFilePath', '{pictures}')")["IsSucceed"]);
                // GetImageUrls returns JSON text for an array, not an object, so json is false and
                // the string is parsed here.
                var images = JArray.Parse((string)Customer(screen, "formEvents.GetImageUrls()", false));
                Assert.Equal("F101", (string)images.Single()["foodInfo"]["FoodNo"]);
            }
            finally
            {
                // Hidden and the folder deleted in finally, so a failed assertion leaves neither
                // behind.
                till.Window.Hide();
                Directory.Delete(pictures, true);
            }
        }

        /// <summary>A call of the customer screen's page.</summary>
        static JToken Customer(TorveTor.WebUI.HtmlUIForm screen, string script, bool json = true)
        {
            // Blocks on the task until the screen's browser has run the script.
            var response = CefSharp.WebBrowserExtensions.EvaluateScriptAsync(screen.Browser, script).Result;
            Assert.True(response.Success, script + ": " + response.Message);
            // With json false the string comes back unparsed as a JValue token.
            return json ? JObject.Parse((string)response.Result) : (JToken)(string)response.Result;
        }

        /// <summary>The terminal's settings, saved as the settings page saves them.</summary>
        void Settings(Dictionary<string, string> values)
        {
            // Two encodings: the dictionary is turned into JSON text, then JsonConvert.ToString
            // makes that text a quoted, escaped script literal, so the page method receives the
            // JSON as one string argument.
            Assert.True((bool)till.CallJson("formEvents.SetTsPosInfo(" + JsonConvert.ToString(JsonConvert.SerializeObject(values)) + ")")["IsSucceed"]);
        }

        /// <summary>
        /// Null when the terminal has no setting of that name.
        /// </summary>
        static string Setting(string name) => Get<ITsPosFenviZa>().GetTsPosInfoByParaName(name)?.ParaValue;

        /// <summary>Adds a dish to the fast-food bill as the page does; the new line.</summary>
        PosTranFlowHD AddDish(string foodNo)
        {
            var added = till.CallJson($"formEvents.AddTranFlowHD('{foodNo}', true)");
            Assert.True((bool)added["IsSucceed"], (string)added["Message"]);
            // Earlier tests may have left lines of the same dish on the fast-food bill; the
            // highest Id is the line just added.
            return QuickLines().Where(l => l.PluNo == foodNo).OrderBy(l => l.Id).Last();
        }

        static List<PosTranFlowHD> QuickLines() => Get<IPosTranFlowHDService>().GetPosTranFlowHDByQuickFlag();

        static string Key => Get<ITSSysFenviZa>().GetTSSysInfoByName("icCardPrivateKey").PValue;

        /// <summary>
        /// Single requires exactly one local card with this number; a null balance counts as 0.
        /// </summary>
        static decimal LocalBalance() => Get<IMbCardService>().GetMbCardByCardIds(CardNo).Single().CardCurrAmt.GetValueOrDefault();

        /// <summary>A member card as the store issues it (see stubs/devices/iccard.py), in the card reader stand-in's file.</summary>
        static class IcCard
        {
            public static void Issue(string path, string cardNo, string key, decimal balance)
            {
                // 64 blocks of 16 zero bytes; Balance relies on each block's index being its line
                // number in the file.
                var blocks = Enumerable.Range(0, 64).Select(_ => new byte[16]).ToArray();
                // Four bytes and their XOR as a fifth, padded to 16 bytes.
                blocks[0] = new byte[] { 0x5A, 0x3C, 0x12, 0x9E, 0x5A ^ 0x3C ^ 0x12 ^ 0x9E }.Concat(new byte[11]).ToArray();
                // Text pads to 16 bytes and cuts anything longer, so only the first 13 characters
                // of the key fit after the prefix.
                blocks[1] = Text("YC|" + key);
                blocks[2] = Text("YCCY");
                blocks[4] = Text(cardNo);
                // Stored in hundredths and truncated: 12.34 becomes 1234, 12.345 also 1234.
                blocks[8] = Value((uint)(balance * 100), 8);
                blocks[9] = Value(0, 9);
                // Every fourth block (3, 7, …, 63) gets the same 16 bytes; none of them is a block
                // written above.
                for (int sector = 0; sector < 16; sector++)
                    blocks[sector * 4 + 3] = new byte[] { 0, 0, 0, 0, 0, 0, 0xFF, 0x07, 0x80, 0x69, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF };
                // Each block becomes 32 hex characters on its own line, with BitConverter's dashes
                // removed.
                File.WriteAllLines(path, blocks.Select(b => BitConverter.ToString(b).Replace("-", "")));
            }

            public static decimal Balance(string path)
            {
                var block = File.ReadAllLines(path)[8];
                // Reads the first 8 hex characters of block 8 as 4 bytes in the order GetBytes
                // wrote them, then divides by 100: 1234 gives 12.34.
                return BitConverter.ToUInt32(Enumerable.Range(0, 4).Select(i => Convert.ToByte(block.Substring(i * 2, 2), 16)).ToArray(), 0) / 100m;
            }

            static byte[] Text(string text) => Encoding.ASCII.GetBytes(text).Concat(new byte[16]).Take(16).ToArray();

            /// <summary>
            /// 16 bytes: the value, its bitwise complement and the value again, then the address,
            /// its complement, the address and its complement once more.
            /// </summary>
            static byte[] Value(uint value, byte addr) =>
                BitConverter.GetBytes(value).Concat(BitConverter.GetBytes(~value)).Concat(BitConverter.GetBytes(value))
                    .Concat(new[] { addr, (byte)~addr, addr, (byte)~addr }).ToArray();
        }
    }
}
