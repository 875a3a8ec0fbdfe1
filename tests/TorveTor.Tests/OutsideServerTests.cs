using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using CefSharp;
using Newtonsoft.Json.Linq;
using StandIns;
using TorveTor.Core.Common;
using TorveTor.DataAccess.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder.Models;
using TorveTor.IModuleServices.DataSync;
using TorveTor.WebUI;
using Xunit;
using PosBindDef = TorveTor.IModuleServices.DataSync.Models.PosBindDef;

namespace TorveTor.Tests
{
    /// <summary>
    /// The sample store (the head-office stand-in's data, a fresh copy) bound and downloaded into a fresh database,
    /// every outside server's stand-in on the port App.config points at, and the main window with its page object,
    /// logged in as the sample cashier. The pay gateway's port 8093 is free again after the class (PayClientTests).
    /// </summary>
    public sealed class OutsideServers : IDisposable
    {
        public const string Cashier = "1001", Password = "1001", Coupon = "CP80019001";
        readonly ProgramDatabase database = new ProgramDatabase();
        readonly string store = CopyOfSampleStore();
        public readonly HeadOffice HeadOffice;
        public readonly PayGateway Pay = new PayGateway(PortOf("PayMasterRouteUrl"));
        public readonly SmsGateway Sms = new SmsGateway(PortOf("SmsGatewayUrl"), new Dictionary<string, string> { { "pos8001", "sms8001" } });
        public readonly TakeawayPlatforms Takeaway = new TakeawayPlatforms(PortOf("EleTakeawayHost"));
        public readonly CloudOrderFeed PhoneOrders = new CloudOrderFeed(PortOf("OrderFeedHost"));
        public readonly NetPrinter Printer = new NetPrinter(9100);
        public readonly CloudRelay Relay = new CloudRelay(int.Parse(ConfigurationManager.AppSettings["RelayPort"]));
        public readonly Form1 Window;
        /// <summary>The store's "dog" text, as binding stored it.</summary>
        public readonly string Dog;

        static int PortOf(string key) => new Uri(ConfigurationManager.AppSettings[key]).Port;

        /// <summary>A fresh copy of the head-office stand-in's sample store (data/headoffice) in a folder of its own.</summary>
        public static string CopyOfSampleStore()
        {
            var store = Path.Combine(Path.GetTempPath(), "headoffice-" + Guid.NewGuid().ToString("N"));
            var sample = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "headoffice");
            foreach (var file in Directory.GetFiles(sample, "*", SearchOption.AllDirectories))
            {
                var copy = Path.Combine(store, file.Substring(sample.Length + 1));
                Directory.CreateDirectory(Path.GetDirectoryName(copy));
                File.Copy(file, copy);
            }
            return store;
        }

        public OutsideServers()
        {
            HeadOffice = new HeadOffice(PortOf("ServiceUrl"), store);
            using (var ctx = new SQLiteDataContext())
            {
                ctx.PosInfoTable.RemoveRange(ctx.PosInfoTable);
                ctx.SaveChanges();
            }
            var bound = ServiceBase.StaticGetService<IPosDefService>().BindPosDef(new PosBindDef
            {
                Account = ProgramDatabase.Account, UserID = "admin", UserPass = "123456", PosNo = ProgramDatabase.PosNo, WarehouseID = ProgramDatabase.Ware,
                BindPcName = "till-1", IpAddress = "127.0.0.1", HkSvrFlag = "N",
            });
            Assert.True(bound.IsSucceed, bound.Message);
            Assert.True(ServiceBase.StaticGetService<IDownloadDataService>().Download());
            Dog = ServiceBase.StaticGetService<ISysFenviZa>().GetSysInfosByNames("dog").Single().PValue;
            // The page's state (current table, fast-food bill, cached lines and payments) lives in static fields
            // for the life of the program; with a new database the page starts with none.
            foreach (var name in new[] { "_currentPosDeskInfo", "_quickFlowNo", "_multipleTranflowNos", "_posTranFlowHDs", "_posTranPayHD", "_posDeskInfos", "_wareHouse" })
                typeof(TorveTor.Events.FormEvents).GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
            Window = new Form1();
            LogIn(Cashier, Password);
        }

        /// <summary>Logs in through the page's login form, as the page then reads the user and the payment methods.</summary>
        public void LogIn(string user, string password)
        {
            var login = (ServiceResult)Call("formEvents.ValidateUserInfo('{\"UserName\":\"" + user + "\",\"Password\":\"" + password + "\"}')");
            Assert.True(login.IsSucceed, login.Message);
            Call("formEvents.GetLoginUser()");
            Call("formEvents.GetPayments()");
        }

        /// <summary>
        /// A call of the page's script; fails the test when the script fails. It returns once the work the call left
        /// running in the background (FormEvents prints, sends and shows in tasks of its own) has ended too, so that
        /// none of it outlives its test: it would print from the next test's database, or to stand-ins that are gone.
        /// </summary>
        public object Call(string script)
        {
            var response = Task.Factory.StartNew(() => Window.Browser.EvaluateScriptAsync(script), CancellationToken.None, TaskCreationOptions.None, work).Unwrap().Result;
            Page.WaitFor(() => work.Running == 0, script + ": its background work did not end", 60);
            Assert.True(response.Success, script + ": " + response.Message);
            return response.Result;
        }

        readonly PageWork work = new PageWork();

        /// <summary>Runs the page's calls on the thread pool and counts them with the tasks they start (which FormEvents starts on the current scheduler).</summary>
        sealed class PageWork : TaskScheduler
        {
            int running;

            public int Running => Volatile.Read(ref running);

            protected override void QueueTask(Task task)
            {
                Interlocked.Increment(ref running);
                ThreadPool.QueueUserWorkItem(_ => { try { TryExecuteTask(task); } finally { Interlocked.Decrement(ref running); } });
            }

            protected override bool TryExecuteTaskInline(Task task, bool taskWasPreviouslyQueued) => false;

            protected override IEnumerable<Task> GetScheduledTasks() => null;
        }

        /// <summary>A call whose result is the JSON text of a ServiceResult.</summary>
        public JObject CallJson(string script) => JObject.Parse((string)Call(script));

        public void Dispose()
        {
            // The takeaway polling started by GetTakeway runs forever: stop it (abort, and wake it from its sleep).
            var polling = (Thread)typeof(TorveTor.Events.FormEvents).GetField("_timer", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(Window.Events);
            if (polling != null)
            {
                polling.Abort();
                while (!polling.Join(100)) polling.Interrupt();
            }
            // The page's current member is kept in a static field: an unknown code clears it for the next class.
            Call("formEvents.MemberVerifi('')");
            Window.Dispose();
            Pay.Dispose();
            Sms.Dispose();
            Takeaway.Dispose();
            PhoneOrders.Dispose();
            Printer.Dispose();
            Relay.Dispose();
            HeadOffice.Dispose();
            database.Dispose();
            Directory.Delete(store, true);
        }
    }

    /// <summary>
    /// The jobs of FormEvents that reach outside servers, each called as the page calls it
    /// (formEvents.Method(...) through the main window's browser) against the stand-ins of stubs/StandIns.
    /// </summary>
    [Collection("Database")]
    public class OutsideServerTests : IClassFixture<OutsideServers>
    {
        readonly OutsideServers till;
        static T Get<T>() => ServiceBase.StaticGetService<T>();

        public OutsideServerTests(OutsideServers till)
        {
            this.till = till;
        }

        static void WaitFor(Func<bool> done, string what, int seconds = 40)
        {
            var until = DateTime.Now.AddSeconds(seconds);
            while (!done())
            {
                Assert.True(DateTime.Now < until, what);
                Thread.Sleep(200);
            }
        }

        [Fact]
        public void TakeawayOrderIsTakenInConfirmedPrintedAndRefunded()
        {
            till.Takeaway.AddOrder(new TakeawayPlatforms.Order
            {
                Platform = "ele", Store = till.Dog, OrderNo = "E1001", CustName = "李雷", CustTel = "13800000001", CustAddr = "滨江路8号", Income = 50,
                Lines =
                {
                    new TakeawayPlatforms.Line { FoodNo = "F101", FoodName = "宫保鸡丁", FoodType = "A", ItemSize = "小份", SaleQty = 2, SalePrice = 28 },
                    new TakeawayPlatforms.Line { FoodNo = "F301", FoodName = "米饭", FoodType = "A", ItemSize = "标准", SaleQty = 2, SalePrice = 2 },
                },
                Pays = { new TakeawayPlatforms.Pay { PayNo = "ELE", PayAmt = 60, OutFlowNo = "E1001" } },
            });
            var orders = Get<IOrdMasterService>();

            // The page starts the polling once; the order comes in and is accepted on the platform.
            till.Call("formEvents.GetTakeway()");
            WaitFor(() => orders.GetOrdMasterByFlowNo("E1001") != null && till.Takeaway.StateOf("ele", "E1001") == "accepted", "the order was not taken in");
            var master = orders.GetOrdMasterByFlowNo("E1001");
            Assert.Equal(new object[] { "ele", "李雷", 60m }, new object[] { master.WmFrom, master.CustName, master.BillAmt });
            Assert.Equal(new[] { "宫保鸡丁", "米饭" }, Get<IOrdDetailService>().GetOrdDetailByFlowNo("E1001").Select(d => d.FoodName).OrderBy(n => n == "米饭"));
            var pending = till.CallJson("formEvents.GetPendingOrdMasterPaging('{\"Index\":1,\"Size\":10}')");
            Assert.Contains(pending["Entity"]["Items"], o => (string)o["FlowNo"] == "E1001");

            // The cashier confirms it: the platform is told, the sale is written and the kitchen gets its ticket.
            var printed = till.Printer.Tickets.Count;
            Assert.True((bool)till.CallJson("formEvents.ConfirmOrderMaster('E1001', 'ele')")["IsSucceed"]);
            Assert.Equal("confirmed", till.Takeaway.StateOf("ele", "E1001"));
            master = orders.GetOrdMasterByFlowNo("E1001");
            Assert.Equal(1, master.StateFlag);
            Assert.StartsWith("wm", master.TranFlowNo);
            WaitFor(() => till.Printer.Tickets.Skip(printed).Any(t => Text(t).Contains("宫保鸡丁")), "no kitchen ticket");
            using (var ctx = new SQLiteDataContext())
                Assert.Equal(60m, ctx.PosTranpayTable.Where(p => p.Flowno == master.TranFlowNo).Sum(p => p.PayAmt));

            // The guest asks for the money back; the polling voids the order and acknowledges it.
            Assert.True(till.Takeaway.GuestAsksRefund("ele", "E1001"));
            WaitFor(() => till.Takeaway.StateOf("ele", "E1001") == "cancelled", "the refund was not answered");
            Assert.True(orders.GetOrdMasterByFlowNo("E1001").StateFlag < 0);
            Assert.Equal(new[] { "accept", "confirm", "acceptcancel" }, till.Takeaway.Answers.Where(a => a.OrderNo == "E1001" && a.Accepted).Select(a => a.Command));
        }

        [Fact]
        public void PhoneOrderIsConfirmedOntoItsTable()
        {
            // A guest orders two dishes at table A02 from the phone; the cloud pushes the notice and the till
            // reads the table's unconfirmed orders from the feed (TorveTor.Modules.ThirdAssistant WxOrderNotify).
            var tids = till.PhoneOrders.AddOrder(till.Dog, "A02",
                new CloudOrderFeed.Line { FoodNo = "F102", FoodName = "红烧肉", SaleQty = 1, SalePrice = 48, CustomerName = "张先生" },
                new CloudOrderFeed.Line { FoodNo = "F302", FoodName = "可乐", SaleQty = 2, SalePrice = 6, CustomerName = "张先生" });
            Get<TorveTor.IModuleServices.ThirdAssistant.IWxOrderSendService>().WxOrderNotify(new SocketClient.Message.ClientCommand { Command = "WxOrderNotify", DeskNo = "A02", OrdRemarkManual = "", SessionId = Guid.NewGuid() });
            var flow = Get<IPosDeskFenviZa>().GetPosDeskInfoByNo("A02").TranFlowno;
            var lines = Get<IPosTranFlowHDService>().GetPosTranFlowHDByFlowNo(flow).Where(l => l.Status == 2).OrderBy(l => l.TId).ToList();
            Assert.Equal(tids, lines.Select(l => l.TId));
            Assert.Equal(new[] { 48m, 12m }, lines.Select(l => l.SaleAmt));

            // The cashier opens the table, drops the cola and confirms the rest.
            Assert.True((bool)till.CallJson("formEvents.SetCurrentPosDeskInfo('A02')")["IsSucceed"]);
            var dropped = till.CallJson($"formEvents.DelNotConfirmOrder('{lines[1].Id}')");
            Assert.True((bool)dropped["Entity"], (string)dropped["Message"]);
            Assert.Equal("deleted", till.PhoneOrders.StateOf(tids[1]));
            var confirmed = (ServiceResult)till.Call("formEvents.ConfirmOrder()");
            Assert.True(confirmed.IsSucceed, confirmed.Message);

            Assert.Equal("confirmed", till.PhoneOrders.StateOf(tids[0]));
            Assert.Empty(till.PhoneOrders.Unconfirmed(till.Dog, "A02"));
            Assert.Equal(new[] { "红烧肉" }, Get<IPosTranFlowHDService>().GetPosTranFlowHDByFlowNo(flow).Where(l => l.TId > 0).Select(l => l.PluName));
            // Once settled, the feed refuses the same lines again.
            Assert.False(((ServiceResult)till.Call("formEvents.ConfirmOrder()")).IsSucceed);
        }

        [Fact]
        public void MemberIsFoundByCardAndARechargeIsRecordedAtHeadOfficeWithItsSms()
        {
            var found = till.CallJson("formEvents.MemberVerifi('C0002')");
            Assert.True((bool)found["IsSucceed"]);
            var member = found["Entity"];
            Assert.Equal(new object[] { "韩梅梅", "金卡会员", 1000m }, new object[] { (string)member["MbName"], (string)member["TypeName"], (decimal)member["CardCurrAmt"] });
            var flowsBefore = till.HeadOffice.Rows("pos_mbCardFlow").Count;

            var recharged = till.CallJson($"formEvents.RechargeMbCard('100', {(int)member["Id"]}, 'C0002', 'A', 0)");

            Assert.True((bool)recharged["IsSucceed"], (string)recharged["Message"]);
            var flows = till.HeadOffice.Rows("pos_mbCardFlow").Skip(flowsBefore).ToList();
            Assert.Contains(flows, f => (string)f["cardId"] == "C0002" && (string)f["AddType"] == "A" && (decimal)f["addAmt"] == 100m);
            Assert.Equal(1100m, Get<IMbCardService>().GetMbCardByCardIds(new[] { "C0002" }).Single().CardCurrAmt);
            WaitFor(() => till.Sms.Messages.Any(m => m.Mobile == "13900000002"), "no SMS reached the gateway", 15);
            var sms = till.Sms.Messages.Single(m => m.Mobile == "13900000002");
            Assert.Equal("pos8001", sms.User);
            Assert.Equal("尊敬的韩梅梅，您的会员卡充值100.00元，余额1100.00元。一号店", sms.Content);

            // A scan-code recharge of an IC-card member is refused before the guest's code is charged.
            till.OpenShift();
            var charged = till.Pay.Payments.Count;
            using (var ctx = new SQLiteDataContext()) { ctx.PaymentTable.Single(p => p.PayNo == "W").NetPay = "WxBarcode"; ctx.SaveChanges(); }
            var scanned = till.CallJson($"formEvents.ScancodeMbCard('100', {(int)member["Id"]}, 'C0002', 'W', '134567890123456789')");
            using (var ctx = new SQLiteDataContext()) { ctx.PaymentTable.Single(p => p.PayNo == "W").NetPay = "WxPay"; ctx.SaveChanges(); }
            Assert.Equal("充值失败，前台不支持IC卡充值！", (string)scanned["Message"]);
            Assert.Equal(charged, till.Pay.Payments.Count);
        }

        [Fact]
        public void CouponIsUsedOnABill()
        {
            Assert.True((bool)till.CallJson("formEvents.UseOccupyDesk('A03', 2)")["IsSucceed"]);
            Assert.True((bool)till.CallJson("formEvents.SetCurrentPosDeskInfo('A03')")["IsSucceed"]);
            Assert.True((bool)till.CallJson("formEvents.AddTranFlowHD('F102')")["IsSucceed"]);
            Assert.Equal("李雷", (string)till.CallJson("formEvents.MemberVerifi('C0001')")["Entity"]["MbName"]);

            var coupons = till.CallJson("formEvents.GetCouponList()");
            Assert.True((bool)coupons["IsSucceed"], (string)coupons["Message"]);
            var coupon = coupons["Entity"].Single(c => (string)c["cpBarcode"] == OutsideServers.Coupon);
            var chosen = new JArray(coupon).ToString(Newtonsoft.Json.Formatting.None);
            Assert.True((bool)till.CallJson($"formEvents.VerifyCoupon('{chosen}', false)")["IsSucceed"]);

            Assert.True((bool)till.CallJson($"formEvents.UseCoupon('{chosen}', false)")["IsSucceed"]);

            var flow = Get<IPosDeskFenviZa>().GetPosDeskInfoByNo("A03").TranFlowno;
            var pay = Get<IPosTranPayHDService>().GetPosTranPayHDByFlowNo(flow).Single();
            Assert.Equal(new object[] { OutsideServers.Coupon, "E", 20m, "20元代金券" }, new object[] { pay.CoinNo, pay.PayWay, pay.PayAmt, pay.CoinName });
            var atHeadOffice = till.HeadOffice.Rows("pos_mbCoupon").Single(c => (string)c["cpBarcode"] == OutsideServers.Coupon);
            Assert.Equal(1, (int)atHeadOffice["UsedState"]);
            Assert.Equal(flow, (string)atHeadOffice["UsedFlowNo"]);
            // A used coupon is refused the second time and adds no payment.
            Assert.False((bool)till.CallJson($"formEvents.UseCoupon('{chosen}', false)")["IsSucceed"]);
            Assert.Single(Get<IPosTranPayHDService>().GetPosTranPayHDByFlowNo(flow));
        }

        [Fact]
        public void ScanCodePaymentStaysUnpaidUntilTheGuestHasPaidThenClosesTheBill()
        {
            const string code = "134567890123456789";
            Assert.True((bool)till.CallJson("formEvents.AddTranFlowHD('F101', true)")["IsSucceed"]);
            var quickFlow = (string)typeof(TorveTor.Events.FormEvents).GetField("_quickFlowNo", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);

            var started = till.CallJson($"formEvents.ScanCodePay('{code}', '28.00', true)");

            Assert.True((bool)started["IsSucceed"], (string)started["Message"]);
            Assert.Equal("支付中", (string)started["Message"]);
            var tradeNo = (string)started["Entity"]["OutTradeNo"];
            var payment = till.Pay.Payments.Single(p => p.ClientTradeNo == tradeNo);
            Assert.Equal(new object[] { "WxNativePay", code, 28m, false }, new object[] { payment.Handler, payment.DynamicId, payment.Total, payment.Paid });
            Assert.Equal(ProgramDatabase.Account + "-" + ProgramDatabase.Ware, payment.DogNo);

            // The guest hasn't paid: the check says so and nothing is written.
            var check = till.CallJson($"formEvents.PayCheck('{code}', '{tradeNo}', '28.00', true, true)");
            Assert.Equal("订单未支付", (string)check["Message"]);
            using (var ctx = new SQLiteDataContext())
                Assert.False(ctx.PosTranpayTable.Any(p => p.OutTradeNo == payment.OutTradeNo));
            Assert.NotEmpty(Get<IPosTranFlowHDService>().GetPosTranFlowHDByFlowNo(quickFlow));

            // Only the test's own call makes it paid; the next check closes the bill.
            Assert.True(till.Pay.MarkPaid(tradeNo));
            check = till.CallJson($"formEvents.PayCheck('{code}', '{tradeNo}', '28.00', true, true)");
            Assert.Null((string)check["Message"]);
            using (var ctx = new SQLiteDataContext())
            {
                var paid = ctx.PosTranpayTable.Single(p => p.OutTradeNo == payment.OutTradeNo);
                Assert.Equal(new object[] { 28m, "W", quickFlow }, new object[] { paid.PayAmt, paid.PayWay, paid.VoucherNo });
                Assert.Equal(new[] { "F101" }, ctx.PosTranflowTable.Where(f => f.Flowno == paid.Flowno).Select(f => f.Pluno).ToArray());
            }
            Assert.Empty(Get<IPosTranFlowHDService>().GetPosTranFlowHDByFlowNo(quickFlow));
        }

        static string Text(byte[] ticket) => Encoding.Default.GetString(ticket); // as PrintSetting encodes
    }
}
