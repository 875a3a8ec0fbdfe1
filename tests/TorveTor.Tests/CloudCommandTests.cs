/*
 * Check the program's handling of cloud-relay commands and waiter tasks against a seeded SQLite
 * database and the program's service container. The test class seeds one store account once: a
 * cashier and a trainee with all or no POS rights, three foods with one sold-out limit, two
 * payment types, a per-guest cover charge, a network bill printer with a small bill layout, and
 * twenty tables. RelayLink plays the relay's side of a link whose registration was answered "ok".
 * It frames command XML, pushes it into TransportClient's receive path and decodes the
 * ServerResult written back. Waiter tasks are built as PosTask rows with JSON data and handed
 * straight to IWaiterTaskService.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using JalranexServer.Common;
using MELMEMEX.Common.Client.PosServer.Entity;
using Newtonsoft.Json;
using SocketClient.Internal;
using SocketClient.Message;
using SocketClient.Transport;
using SocketClient.Transport.Implementation;
using SocketClient.Utilities;
using StandIns;
using TorveTor.Core.Common;
using TorveTor.DataAccess.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder.Models;
using TorveTor.IModuleServices.ThirdAssistant;
using TorveTor.IModuleServices.ThirdAssistant.Models;
using TorveTor.Modules.ThirdAssistant.Domain;
using Xunit;
using OrderPay = SocketClient.Message.OrderPay;

namespace TorveTor.Tests
{
    /// <summary>
    /// The cloud relay's commands and the waiter tasks, on a fresh database with the program's container: the relay stand-in refuses the
    /// registration (the licence check), and behind that check - played here by a relay that answers "ok",
    /// as the real one would for a licensed store - command XML goes through TransportClient's receive path
    /// to the routes of TorveTor.Modules.ThirdAssistant, whose ServerResult comes back on the link; waiter tasks are applied from PosTasks.
    /// </summary>
    [Collection("Database")]
    public class CloudCommandTests : IClassFixture<ProgramDatabase>
    {
        /// <summary>
        /// Account and Ware together make the dog number 8001-W01 that the relay sees at
        /// registration.
        /// </summary>
        const int Account = ProgramDatabase.Account;
        const string Ware = ProgramDatabase.Ware;
        /// <summary>
        /// Both users have the password 123. The trainee's group has no POS rights, which is why
        /// the open-table command refuses that user.
        /// </summary>
        const string Cashier = "cashier1", Password = "123", Trainee = "trainee1";
        /// <summary>
        /// Get resolves services from ProgramDatabase's container. Filled passes each new row
        /// through ProgramDatabase.Filled before it is added.
        /// </summary>
        static T Get<T>() => ProgramDatabase.Get<T>();
        static T Filled<T>(T row) => ProgramDatabase.Filled(row);

        public CloudCommandTests()
        {
            // xUnit builds a new instance for every test, so the seed runs only while the cashier
            // is missing from the database. Later instances find the cashier and return at once.
            if (Get<IUserService>().GetUserByUserName(new[] { Cashier }).Any()) return;
            // Each password is stored as the uppercase MD5 of account + user name + password. For
            // the cashier, the hashed text is 8001cashier1123.
            Func<string, string, string> hash = (user, pwd) => Md5Provider.GetMD5(Account + user + pwd).ToUpper();
            // A PosGrpAuth of 80 'Y's gives group G1 every right, and 80 'N's gives G2 none.
            Get<ITsGroupsService>().AddTsGroups(new List<TsGroups>
            {
                Filled(new TsGroups { TId = 1, Account = Account, GroupID = "G1", GroupName = "收银", PosGrpAuth = new string('Y', 80) }),
                Filled(new TsGroups { TId = 2, Account = Account, GroupID = "G2", GroupName = "实习", PosGrpAuth = new string('N', 80) }),
            });
            Get<IUserService>().AddUser(new List<User>
            {
                new User { TId = 1, Account = Account, CreateTime = DateTime.Now, UserName = Cashier, Name = "王芳", Password = hash(Cashier, Password), PosGroupID = "G1", WareHouseID = Ware },
                new User { TId = 2, Account = Account, CreateTime = DateTime.Now, UserName = Trainee, Name = "李雷", Password = hash(Trainee, Password), PosGroupID = "G2", WareHouseID = Ware },
            });
            // The prices are F801 28, F802 2 and F803 3. Only F801 has a sold-out limit, 50 left,
            // which orders reduce and cancelling gives back.
            Get<IFoodFenviZa>().AddFoodInfo(new List<FoodInfo> { Food("F801", "宫保鸡丁", 28, 801), Food("F802", "米饭", 2, 802), Food("F803", "茶位", 3, 803) });
            Get<IFoodDisableService>().AddFoodDisable(Filled(new FoodDisable { FoodNo = "F801", FoodName = "宫保鸡丁", InitQty = 50, LeftQty = 50, AlterQty = 50, SaleQty = 0, OperDate = DateTime.Today.ToString("yyyy-MM-dd"), OperId = Cashier }));
            // Payment A is cash and W is a net payment. The asserts below show PayDesk's SCA
            // stored as PayWay A and the waiter's WX stored as W.
            Get<IPaymentService>().AddPayment(new List<Payment>
            {
                Filled(new Payment { TId = 1, TAccount = Account, PayNo = "A", PayName = "现金", PayStatus = "Y", NetPay = "" }),
                Filled(new Payment { TId = 2, TAccount = Account, PayNo = "W", PayName = "微信", PayStatus = "Y", NetPay = "WxPay" }),
            });
            // Ordering by phone adds the cover charge (茶位) for each guest when a table is opened.
            var sc = new Dictionary<string, string> { { "AutoDoCustPlu", "Y" }, { "CustPluNo", "F803" }, { "mi_AutoPrtBillReport", "N" }, { "wx_MfSaleMode", "N" }, { "wx_KcAutoGenPaiHao", "N" } };
            // Each setting gets a TId from 100 up, by its position in the dictionary.
            Get<IScFenviZa>().AddScInfos(sc.Select((p, i) => new ScInfo { TId = 100 + i, TAccount = Account, WarehouseId = Ware, PName = p.Key, PValue = p.Value, Remark = "" }).ToList());
            // The terminal's bill printer (NET, 127.0.0.1) and the "no rounding" option.
            var pos = new Dictionary<string, string>
            {
                { "RoundOptionExt", "0" }, { "PrinterType", "网络打印机" }, { "PrinterPort", "NETPORT" }, { "PrintBillSortType", "N" }, { "BillPrintCount", "1" },
                { "WindowsPrinterName", "" }, { "ComPrtRate", "9600" }, { "NetPrinterIP", "127.0.0.1" }, { "PrinterAutoCut", "Y" }, { "PrinterPaperSize", "0" },
                { "PosBillName", Bill }, { "PrinterPaperHeight", "0" }, { "PrinterPaperCustHeight", "0" }, { "HeaderEnterCount", "1" }, { "FooterEnterCount", "1" },
                { "BillTitle", "一号店" }, { "BillFooter1", "谢谢光临" },
            };
            // RoundOptionExt is filed under dmPos and every other key under YwPrint, with TIds 1
            // to 17 by position. The custom paper size takes TId 50, which is clear of those.
            var posInfos = pos.Select((p, i) => PosSetting(i + 1, p.Key == "RoundOptionExt" ? "dmPos" : "YwPrint", p.Key, p.Value)).ToList();
            posInfos.Add(PosSetting(50, "dmDev", "PrinterPaperCustSize", "0"));
            Get<ITsPosFenviZa>().AddTsPosInfo(posInfos);
            // The layout has one root row named Bill, with the area rows parented to it. Area 01
            // prints the table name after the alias 桌台:. Area 02 prints a dish line of name,
            // quantity and sub-amount, and area 03 prints the amount due; amounts use the format
            // F|0.00.
            Get<IPosBillService>().AddPosBillInfo(new List<PosBill>
            {
                BillRow("", 1, Bill, 32),
                BillRow("01", 1, "PosBillDeskName", 32, "lv", "桌台:", "Y"),
                BillRow("02", 1, "PosBillFoodName", 20),
                BillRow("02", 2, "PosBillFoodQty", 4),
                BillRow("02", 3, "PosBillSubAmt", 8, format: "F|0.00", lf: "Y"),
                BillRow("03", 1, "PosBillShouldAmt", 32, "lv", "应收:", "Y", "F|0.00"),
            });
            Get<IPosDeskCatService>().AddPosDeskCat(new List<PosDeskCat> { Filled(new PosDeskCat { TId = 1, Account = Account, WarehouseId = Ware, DeskCatNo = "C9", DeskCatName = "大厅", MaxPerson = 8 }) });
            // Tables T01 to T20 are placed in room R9, each named after its number plus 桌 and each
            // free (empty TranFlowno). The tests use separate tables so their bills never meet.
            Get<IPosDeskFenviZa>().AddPosDeskInfo(Enumerable.Range(1, 20).Select(i => Filled(new PosDeskInfo
            {
                TId = i, Account = Account, WarehouseId = Ware, DeskNo = "T" + i.ToString("00"), DeskName = "T" + i.ToString("00") + "桌", RoomNo = "R9", DeskCatNo = "C9", DisableFlag = "N", TranFlowno = "",
            })).ToList());
        }

        /// <summary>
        /// The bill layout's name serves both as the PosBillName setting and as the root row that
        /// the layout rows hang under.
        /// </summary>
        const string Bill = "PosBill80";

        [Fact]
        public void RelayStandInRefusesTheRegistrationAndTheClientStops()
        {
            // As FormEvents does at login and in RunHost: the relay at RelayHost:RelayPort, the store's registration.
            var host = IPAddress.Parse(ConfigurationManager.AppSettings["RelayHost"]);
            var port = int.Parse(ConfigurationManager.AppSettings["RelayPort"]);
            // Loopback is asserted so that the registration goes to the local CloudRelay listener
            // on the configured port.
            Assert.Equal(IPAddress.Loopback, host);
            using (var relay = new CloudRelay(port))
            {
                var factory = Get<ITransportClientFactory>();
                try
                {
                    var client = (TransportClient)factory.CreateClientAsync(new IPEndPoint(host, port));
                    // Init sends the registration and is given 10 seconds. It completes even
                    // though the relay refuses, and the client is left not valid.
                    Assert.True(client.Init(new UserValidModel { CltDogNo = $"{Account}-{Ware}", CltStoreName = "一号店", CltVersion = "V20200423" }).Wait(10000));
                    client.Receive();

                    Assert.False(client.IsValid);
                    Assert.True(relay.WaitForRegistrations(1, 5000));
                    var registration = relay.Registrations.Single();
                    // The registration carries the UserValidModel's values: dog number 8001-W01,
                    // the store name, and the version as the fifth field.
                    Assert.Equal("8001-W01", registration.DogNo);
                    Assert.Equal("一号店", registration.StoreName);
                    Assert.Equal("V20200423", registration.Fields[4]);
                    Assert.False(registration.Reply.StartsWith("ok", StringComparison.OrdinalIgnoreCase));
                    // The refused link is closed: the relay holds no client it could push a command to.
                    for (var i = 0; i < 50 && relay.OpenLinks > 0; i++) Thread.Sleep(100);
                    // The loop above waits up to 50 × 100 ms = 5 seconds for the relay to drop the
                    // refused link.
                    Assert.Equal(0, relay.OpenLinks);
                    Assert.False(client.IsValid);
                }
                finally
                {
                    // The factory is disposed in the finally block, so this happens even when an
                    // assert fails.
                    factory.Dispose();
                }
            }
        }

        [Fact]
        public void BothServicesAreRegisteredAndTheRelayRoutesFound()
        {
            Assert.IsType<WxOrderSendService>(Get<IWxOrderSendService>());
            // IWxOrderSendService resolves to the same instance on both calls, while
            // IWaiterTaskService only has its type checked.
            Assert.Same(Get<IWxOrderSendService>(), Get<IWxOrderSendService>());
            Assert.IsType<WaiterTaskService>(Get<IWaiterTaskService>());

            var routes = Get<IServiceEntryManager>().GetAllEntries().Select(e => e.RoutePath).ToList();
            // Each of the 19 interface methods must carry a ServiceRouteAttribute, or the cast
            // yields null and reading Template throws. Every template must appear among the
            // registered entries and be located from a ClientCommand that has it as Command.
            var expected = typeof(IWxOrderSendService).GetMethods()
                .Select(m => ((SocketClient.Internal.Implementation.ServiceRouteAttribute)Attribute.GetCustomAttribute(m, typeof(SocketClient.Internal.Implementation.ServiceRouteAttribute))).Template).ToList();
            Assert.Equal(19, expected.Count);
            Assert.Empty(expected.Except(routes));
            foreach (var route in expected)
                Assert.NotNull(Get<IServiceEntryLocate>().Locate(new ClientCommand { Command = route }));
        }

        [Fact]
        public void OrderFromTheRelayIsPlacedOnTheTable()
        {
            using (var link = new RelayLink())
            {
                var session = Guid.NewGuid();
                // LeftQty is read at run time rather than assumed to be 50, so the checks hold
                // whatever earlier orders took.
                var left = Get<IFoodDisableService>().GetFoodDisablesByFoodNos("F801").Single().LeftQty.Value;
                // CheckOnly Y only checks the sold-out limits.
                var check = link.Send<ServerResult>(Order("T01", "Y", session, Line(1, "F801", "宫保鸡丁", left + 1)));
                // Asking for one more than is left fails with code -1 and a message that names the
                // quantity left. Asking for 2 passes, and neither check opens the table.
                Assert.Equal("-1", check.ReturnCode);
                Assert.Equal($"宫保鸡丁库存只剩{left}件", check.ReturnMsg);
                Assert.Equal("检查完成", link.Send<ServerResult>(Order("T01", "Y", session, Line(1, "F801", "宫保鸡丁", 2))).ReturnMsg);
                Assert.Null(Get<IPosDeskFenviZa>().GetPosDeskInfoByNo("T01").TranFlowno.NullIfEmpty());

                // The real order comes to 64 in all: F801 is 2 × 28 = 56 and F802 is 1 × 2 = 2.
                // The cover charge F803 is added for CustCount 2, at 2 × 3 = 6.
                var result = link.Send<ServerResult>(Order("T01", "N", session, Line(1, "F801", "宫保鸡丁", 2), Line(2, "F802", "米饭", 1)));

                Assert.Equal("0", result.ReturnCode);
                Assert.Equal("点单成功!", result.ReturnMsg);
                // The reply carries back the SessionId of the command.
                Assert.Equal(session, result.SessionId);
                var desk = Get<IPosDeskFenviZa>().GetPosDeskInfoByNo("T01");
                Assert.False(string.IsNullOrEmpty(desk.TranFlowno));
                // The table takes the guest count and the manual remark from the command. The
                // lines are written under OperId wxUser with status 1.
                Assert.Equal(2, desk.CustNumber);
                Assert.Equal("少辣", desk.DeskRemark);
                var lines = Get<IPosTranFlowHDService>().GetPosTranFlowHDByFlowNo(desk.TranFlowno).OrderBy(l => l.PluNo).ToList();
                Assert.Equal(new[] { "F801", "F802", "F803" }, lines.Select(l => l.PluNo));
                Assert.Equal(new decimal?[] { 2, 1, 2 }, lines.Select(l => l.SaleQty));
                Assert.Equal(new[] { 56m, 2m, 6m }, lines.Select(l => l.SaleAmt));
                Assert.All(lines, l => Assert.Equal((short)1, l.Status));
                Assert.Equal("wxUser", lines[0].OperId);
                Assert.Equal(64m, desk.TotalAmt);
                // Placing the order, unlike checking it, takes the 2 ordered dishes off the
                // sold-out count.
                Assert.Equal(left - 2, Get<IFoodDisableService>().GetFoodDisablesByFoodNos("F801").Single().LeftQty);
            }
        }

        [Fact]
        public void BillOfTheTableIsReadBack()
        {
            using (var link = new RelayLink())
            {
                Assert.Equal("0", link.Send<ServerResult>(Order("T02", "N", Guid.NewGuid(), Line(1, "F801", "宫保鸡丁", 2), Line(2, "F802", "米饭", 1))).ReturnCode);
                var flow = Get<IPosDeskFenviZa>().GetPosDeskInfoByNo("T02").TranFlowno;

                var session = Guid.NewGuid();
                // GetDeskSaleList returns the table's three lines. SaleQty is parsed and
                // reformatted, so the check does not depend on how many decimals the text carries.
                var sales = link.Send<ServiceSaleRowResult>(new ClientCommand { Command = "GetDeskSaleList", DeskNo = "T02", SessionId = session });
                Assert.Equal("0", sales.ReturnCode);
                Assert.Equal(session, sales.SessionId);
                var rows = sales.ReturnList.RowData.RowData.OrderBy(r => r.PluNo).ToList();
                Assert.Equal(new[] { "F801", "F802", "F803" }, rows.Select(r => r.PluNo));
                Assert.Equal(new[] { "宫保鸡丁", "米饭", "茶位" }, rows.Select(r => r.PluName));
                Assert.Equal(new[] { "2.00", "1.00", "2.00" }, rows.Select(r => decimal.Parse(r.SaleQty).ToString("0.00")));

                // GetDeskPaymentInfo reports the 64.00 bill with no discount and nothing paid, and
                // its PosFlowNo is the bare flow number.
                var pay = link.Send<ServerResult>(new ClientCommand { Command = "GetDeskPaymentInfo", DeskNo = "T02", SessionId = session });
                Assert.Equal("返回成功!", pay.ReturnMsg);
                var info = Assert.IsType<ClientDeskPayInfo>(pay.ReturnValue);
                Assert.Equal(flow, info.PosFlowNo);
                Assert.Equal("64.00", info.SubAmt);
                Assert.Equal("64.00", info.ShouldAmt);
                Assert.Equal("64.00", info.Value);
                Assert.Equal("0.00", info.DiscAmt);
                Assert.Equal("0.00", info.HavePaidAmt);

                // A table nobody sits at is reported empty.
                var empty = link.Send<ServerResult>(new ClientCommand { Command = "GetDeskPaymentInfo", DeskNo = "T20", SessionId = session });
                // No other test here uses T20, so it is still free.
                Assert.Equal("-1", empty.ReturnCode);
                Assert.Equal("当前桌台状态为[空台]！", empty.ReturnMsg);
            }
        }

        [Fact]
        public void TableIsOpenedEditedAndChanged()
        {
            using (var link = new RelayLink())
            {
                // The trainee's group has no rights, so KaiTai is refused and T03 stays free.
                var refused = link.Send<ServerResult>(new ClientCommand { Command = "KaiTai", DeskNo = "T03", CustCount = "3", CashierID = Trainee, SessionId = Guid.NewGuid() });
                Assert.Equal("-1", refused.ReturnCode);
                Assert.Equal("您没有权限进行开台，请联系管理员", refused.ReturnMsg);
                Assert.Equal("", Get<IPosDeskFenviZa>().GetPosDeskInfoByNo("T03").TranFlowno);

                // The cashier opens the table for 3 guests. The only line is the cover charge, 3 ×
                // 3 = 9, and the reply names the new flow number.
                var opened = link.Send<ServerResult>(new ClientCommand { Command = "KaiTai", DeskNo = "T03", CustCount = "3", CashierID = Cashier, WaiterMan = "小张", SessionId = Guid.NewGuid() });
                var desk = Get<IPosDeskFenviZa>().GetPosDeskInfoByNo("T03");
                Assert.Equal("0", opened.ReturnCode);
                Assert.Equal($"开台成功! 桌台(T03)客数(3)服务员(小张)水单编号({desk.TranFlowno})", opened.ReturnMsg);
                Assert.Equal(3, desk.CustNumber);
                var cover = Get<IPosTranFlowHDService>().GetPosTranFlowHDByFlowNo(desk.TranFlowno).Single();
                Assert.Equal("F803", cover.PluNo);
                Assert.Equal(3m, cover.SaleQty);
                Assert.Equal(9m, desk.TotalAmt);

                // 改台: five guests now, the cover charge follows.
                var edited = link.Send<ServerResult>(new ClientCommand { Command = "EditDesk", DeskNo = "T03", CustCount = "5", CashierID = Cashier, WaiterMan = "小张", SessionId = Guid.NewGuid() });
                // Editing to 5 guests rewrites the same single cover line to 5 × 3 = 15 instead of
                // adding a second one. OKFoodCount follows the new quantity.
                Assert.Equal("0", edited.ReturnCode);
                Assert.StartsWith("修改桌台成功,桌台(T03)客数(5)", edited.ReturnMsg);
                desk = Get<IPosDeskFenviZa>().GetPosDeskInfoByNo("T03");
                Assert.Equal(5, desk.CustNumber);
                cover = Get<IPosTranFlowHDService>().GetPosTranFlowHDByFlowNo(desk.TranFlowno).Single();
                Assert.Equal(5m, cover.SaleQty);
                Assert.Equal((short)1, cover.Status);
                Assert.Equal(15m, desk.TotalAmt);
                Assert.Equal(5m, desk.OKFoodCount);

                var flow = desk.TranFlowno;
                // ChangeDesk moves the bill number from T03 to T04 and leaves T03 free.
                var changed = link.Send<ServerResult>(new ClientCommand { Command = "ChangeDesk", SourceDeskNo = "T03", DestDeskNo = "T04", CashierID = Cashier, SessionId = Guid.NewGuid() });
                Assert.Equal("0", changed.ReturnCode);
                Assert.Equal("换台成功！桌台(T03)的客人已经换到桌台(T04)", changed.ReturnMsg);
                Assert.Equal("", Get<IPosDeskFenviZa>().GetPosDeskInfoByNo("T03").TranFlowno);
                Assert.Equal(flow, Get<IPosDeskFenviZa>().GetPosDeskInfoByNo("T04").TranFlowno);

                // MergeDesk from T04 onto the now free T03 records T04 as T03's LinkFlowNo.
                var merged = link.Send<ServerResult>(new ClientCommand { Command = "MergeDesk", SourceDeskNo = "T04", DestDeskNo = "T03", SessionId = Guid.NewGuid() });
                Assert.Equal("0", merged.ReturnCode);
                Assert.Equal("T04", Get<IPosDeskFenviZa>().GetPosDeskInfoByNo("T03").LinkFlowNo);
            }
        }

        [Fact]
        public void WholeOrderDiscountRepricesTheBill()
        {
            using (var link = new RelayLink())
            {
                link.Send<ServerResult>(Order("T05", "N", Guid.NewGuid(), Line(1, "F801", "宫保鸡丁", 2), Line(2, "F802", "米饭", 1)));
                var flow = Get<IPosDeskFenviZa>().GetPosDeskInfoByNo("T05").TranFlowno;

                // Rate 90 on the 64 bill gives DiscAmt 6.40 and leaves 57.60 payable. Each line is
                // repriced: 56 × 0.9 = 50.4, 2 × 0.9 = 1.8 and 6 × 0.9 = 5.4.
                var result = link.Send<ServerResult>(new ClientCommand { Command = "DeskDiscount", DeskNo = "T05", OrderDisc = new OrderDisc { DiscType = "P", DiscValue = "90" }, SessionId = Guid.NewGuid() });

                Assert.Equal("0", result.ReturnCode);
                var info = Assert.IsType<ClientDeskPayInfo>(result.ReturnValue);
                // In this answer PosFlowNo carries the account prefix 8001- in front of the flow
                // number.
                Assert.Equal($"{Account}-{flow}", info.PosFlowNo);
                Assert.Equal("64.00", info.SubAmt);
                Assert.Equal("6.40", info.DiscAmt);
                Assert.Equal("57.60", info.Value);
                Assert.Equal("57.60", info.ShouldAmt);
                var lines = Get<IPosTranFlowHDService>().GetPosTranFlowHDByFlowNo(flow).OrderBy(l => l.PluNo).ToList();
                Assert.Equal(new[] { 50.4m, 1.8m, 5.4m }, lines.Select(l => l.SaleAmt));
                Assert.All(lines, l => Assert.Equal("90", l.DiscStr));
                // The discount itself is stored as the bill's one payment row, marked 整单折扣 with
                // the rate 90.
                var discount = Get<IPosTranPayHDService>().GetPosTranPayHDByFlowNo(flow).Single();
                Assert.Equal("整单折扣", discount.DiscStrCn);
                Assert.Equal("90", discount.DiscStr);
            }
        }

        [Fact]
        public void PaymentFromTheRelayClosesTheTable()
        {
            using (var link = new RelayLink())
            {
                link.Send<ServerResult>(Order("T06", "N", Guid.NewGuid(), Line(1, "F801", "宫保鸡丁", 2), Line(2, "F802", "米饭", 1)));
                var flow = Get<IPosDeskFenviZa>().GetPosDeskInfoByNo("T06").TranFlowno;

                var refused = link.Send<ServerResult>(new ClientCommand
                {
                    Command = "PayDesk", DeskNo = "T06", CheckOnly = "N", UserID = Cashier, UserPass = "wrong", SessionId = Guid.NewGuid(),
                    OrderPay = new Pay { OrderPay = new List<OrderPay> { new OrderPay { PayNo = "SCA", PayAmt = "70", ChangeAmt = "0" } } },
                });
                // A wrong password refuses the payment and leaves the bill on T06.
                Assert.Equal("-1", refused.ReturnCode);
                Assert.Equal(flow, Get<IPosDeskFenviZa>().GetPosDeskInfoByNo("T06").TranFlowno);

                var result = link.Send<ServerResult>(new ClientCommand
                {
                    Command = "PayDesk", DeskNo = "T06", CheckOnly = "N", UserID = Cashier, UserPass = Password, SessionId = Guid.NewGuid(),
                    PrintDriverName = "NeedResultDataList", // the relay asks for the bill's text instead of a printed bill
                    OrderPay = new Pay { OrderPay = new List<OrderPay> { new OrderPay { PayNo = "SCA", PayAmt = "70", ChangeAmt = "0" } } },
                });

                // SCA is stored with PayWay A, and paying 70 for 64 leaves 6 in change.
                Assert.Equal("0", result.ReturnCode);
                // The returned text follows the seeded layout: the 桌台: alias before the table name
                // T06桌, and F801's sub-amount of 56 formatted as 56.00.
                Assert.Contains("桌台:T06桌", result.ReturnMsg);
                Assert.Contains("宫保鸡丁", result.ReturnMsg);
                Assert.Contains("56.00", result.ReturnMsg);
                var info = Assert.IsType<ClientDeskPayInfo>(result.ReturnValue);
                Assert.Equal($"{Account}-{flow}", info.PosFlowNo);
                // The table is free and its open bill gone.
                Assert.Equal("", Get<IPosDeskFenviZa>().GetPosDeskInfoByNo("T06").TranFlowno);
                // The open-line service finds nothing, so the lines survive only as closed rows in
                // PosTranflowTable.
                Assert.Empty(Get<IPosTranFlowHDService>().GetPosTranFlowHDByFlowNo(flow));
                using (var ctx = new SQLiteDataContext())
                {
                    // The bill's lines are kept as closed lines of the table under a new bill number, with
                    // the change line of the payment (paid 70 for 64).
                    var closed = ctx.PosTranflowTable.Where(l => l.Deskno == "T06").ToList();
                    Assert.Equal(new[] { "F801", "F802", "F803" }, closed.Select(l => l.Pluno).OrderBy(n => n));
                    Assert.Equal(64m, closed.Sum(l => l.SaleAmt));
                    var billNo = closed.First().Flowno;
                    // The single payment row under the closed bill is the change line: SellWay D,
                    // PayWay A, 70 − 64 = 6, tied to T06.
                    var change = ctx.PosTranpayTable.Where(p => p.Flowno == billNo).ToList().Single();
                    Assert.Equal("D", change.SellWay);
                    Assert.Equal("A", change.PayWay);
                    Assert.Equal(6m, change.PayAmt);
                    Assert.Equal("T06", change.DeskNo);
                }
            }
        }

        [Fact]
        public void ServerStatusIsAnswered()
        {
            using (var link = new RelayLink())
            {
                var session = Guid.NewGuid();
                // CheckServerStatus echoes the session and reports the dog number and version that
                // the link registered with.
                var status = link.Send<ServerStatusResult>(new ClientCommand { Command = "CheckServerStatus", DogNo = "8001-W01", SessionId = session });
                Assert.Equal("0", status.ReturnCode);
                Assert.Equal("服务器状态正常！", status.ReturnMsg);
                Assert.Equal(session, status.SessionId);
                Assert.Equal("8001-W01", status.ParaList.ServerDogNo);
                Assert.Equal("V20200423", status.ParaList.ServerVer);
            }
        }

        [Fact]
        public void WaiterTasksOpenChangeLinkAndSeatTables()
        {
            var tasks = Get<IWaiterTaskService>();
            var desks = Get<IPosDeskFenviZa>();

            // Each task's data is wrapped as JSON in a PosTask by Waiter, and each service call
            // returns whether it was applied.
            Assert.True(tasks.OpenDesk(Waiter(PosTaskBizCode.KaiTai, new PosTaskDataKaiTai(PosTaskDataSource.FwyzlApp) { TableNo = "T07", CusCount = 4 })));
            var flow = desks.GetPosDeskInfoByNo("T07").TranFlowno;
            Assert.False(string.IsNullOrEmpty(flow));
            Assert.Equal(4, desks.GetPosDeskInfoByNo("T07").CustNumber);

            // GaiTai changes T07 from 4 to 6 guests on the same bill.
            Assert.True(tasks.ModifyNum(Waiter(PosTaskBizCode.GaiTai, new PosTaskDataGaiTai(PosTaskDataSource.FwyzlApp) { TableNo = "T07", CusCount = 6 })));
            Assert.Equal(6, desks.GetPosDeskInfoByNo("T07").CustNumber);

            // HuanTai moves the bill from T07 to T08.
            Assert.True(tasks.ChangeDesk(Waiter(PosTaskBizCode.HuanTai, new PosTaskDataHuanTai(PosTaskDataSource.FwyzlApp) { FromTableNo = "T07", ToTableNo = "T08" })));
            Assert.Equal("", desks.GetPosDeskInfoByNo("T07").TranFlowno);
            Assert.Equal(flow, desks.GetPosDeskInfoByNo("T08").TranFlowno);

            Assert.True(tasks.OpenDesk(Waiter(PosTaskBizCode.KaiTai, new PosTaskDataKaiTai(PosTaskDataSource.FwyzlApp) { TableNo = "T09", CusCount = 2 })));
            // BingTai links T09 to T08, which shows as T09's LinkFlowNo.
            Assert.True(tasks.SetLinkDesk(Waiter(PosTaskBizCode.BingTai, new PosTaskDataBingTai(PosTaskDataSource.FwyzlApp) { TableNo1 = "T08", TableNo2 = "T09" })));
            Assert.Equal("T08", desks.GetPosDeskInfoByNo("T09").LinkFlowNo);
        }

        [Fact]
        public void WaiterTasksOrderPayRemindHoldAndCancel()
        {
            var tasks = Get<IWaiterTaskService>();
            var desks = Get<IPosDeskFenviZa>();
            var lines = Get<IPosTranFlowHDService>();

            // LeftQty is read first, so the later checks are relative to whatever other tests
            // took.
            var left = Get<IFoodDisableService>().GetFoodDisablesByFoodNos("F801").Single().LeftQty;
            // 微信小程序点菜 opens the table when needed; APP点菜 adds to it.
            Assert.True(tasks.AddTranFlowHD(Waiter(PosTaskBizCode.WxMpOrderSendToClient, new PosTaskDataWxMpOrderSendToClient(PosTaskDataSource.WxMp)
            {
                DeskNo = "T10", UserId = Cashier, UserPwd = Password, OrdRemarkManual = "靠窗", OrderDetail = new List<PosOrderDetail> { Detail("1", "F801", "宫保鸡丁") },
            })));
            Assert.False(tasks.AddTranFlowHD(Waiter(PosTaskBizCode.WxMpOrderSendToClient, new PosTaskDataWxMpOrderSendToClient(PosTaskDataSource.WxMp)
            {
                DeskNo = "T10", UserId = Cashier, UserPwd = "wrong", OrderDetail = new List<PosOrderDetail> { Detail("3", "F802", "米饭") },
            })));
            var flow = desks.GetPosDeskInfoByNo("T10").TranFlowno;
            Assert.False(string.IsNullOrEmpty(flow));
            Assert.Equal("靠窗", desks.GetPosDeskInfoByNo("T10").DeskRemark);
            // The app order adds F802 × 2, bringing the bill to 28 + 2 × 2 = 32. Only F801 counts
            // against a sold-out limit.
            Assert.True(tasks.AddTranFlowHD1(Waiter(PosTaskBizCode.AppOrderSendToClient, new PosTaskDataAppOrderSendToClient(PosTaskDataSource.FwyzlApp)
            {
                DeskNo = "T10", UserId = Cashier, UserPwd = Password, OrderDetail = new List<PosOrderDetail> { Detail("2", "F802", "米饭", "2") },
            })));
            Assert.False(tasks.AddTranFlowHD1(Waiter(PosTaskBizCode.AppOrderSendToClient, new PosTaskDataAppOrderSendToClient(PosTaskDataSource.FwyzlApp)
            {
                DeskNo = "T10", UserId = Cashier, UserPwd = "wrong", OrderDetail = new List<PosOrderDetail> { Detail("3", "F802", "米饭") },
            })));
            Assert.Equal(new[] { "F801", "F802" }, lines.GetPosTranFlowHDByFlowNo(flow).Select(l => l.PluNo).OrderBy(n => n));
            Assert.Equal(32m, desks.GetPosDeskInfoByNo("T10").TotalAmt);
            Assert.Equal(left - 1, Get<IFoodDisableService>().GetFoodDisablesByFoodNos("F801").Single().LeftQty);

            // 结账信息: the waiter's payment lines land on the table's bill.
            Assert.True(tasks.AddTranPayHD(Waiter(PosTaskBizCode.PayInfo, new PosTaskDataPayInfo
            {
                TableNo = "T10", OrderPayList = new List<TorveTor.Core.Common.Pay.Model.ServerResult.OrderPay> { new TorveTor.Core.Common.Pay.Model.ServerResult.OrderPay { PayNo = "WX", PayAmt = "30", OutFlowNo = "WX0001" } },
            })));
            // The waiter's WX payment is stored as PayWay W with its outside trade number.
            // GetBillPaymentInfoTask then reports 30 paid and 32 − 30 = 2 still owed for T10.
            var pay = Get<IPosTranPayHDService>().GetPosTranPayHDByFlowNo(flow).Single();
            Assert.Equal("W", pay.PayWay);
            Assert.Equal(30m, pay.PayAmt);
            Assert.Equal("WX0001", pay.OutTradeNo);
            var owed = JsonConvert.DeserializeObject<PosTaskDataTableBillPaymentInfo>(tasks.GetBillPaymentInfoTask().TaskData).PaymentInfoList.Single(p => p.TableNo == "T10");
            Assert.Equal(new[] { 30m, 2m }, new[] { owed.HavePaidAmt, owed.ShouldAmt });

            // 催菜 needs the waiter's password; 叫起 marks the bill's first line as held (SiteNo 2).
            Assert.False(tasks.Reminder(Waiter(PosTaskBizCode.CuiCai_Tai, new PosTaskDataCuiCai(PosTaskDataSource.FwyzlApp) { TableNo = "T10", UserId = Cashier, UserPwd = "wrong" })));
            Assert.True(tasks.Reminder(Waiter(PosTaskBizCode.CuiCai_Tai, new PosTaskDataCuiCai(PosTaskDataSource.FwyzlApp) { TableNo = "T10", UserId = Cashier, UserPwd = Password })));
            Assert.True(tasks.SetWait(Waiter(PosTaskBizCode.QiCai_Tai, new PosTaskDataQiCai(PosTaskDataSource.FwyzlApp) { TableNo = "T10" })));
            Assert.Contains(lines.GetPosTranFlowHDByFlowNo(flow), l => l.SiteNo == 2);

            // 撤台: the lines are removed and logged, the sold-out count given back, the table freed.
            Assert.True(tasks.CanelOrder(Waiter(PosTaskBizCode.CheTai, new PosTaskDataCheTai(PosTaskDataSource.FwyzlApp) { TableNo = "T10", UserId = Cashier, UserPwd = Password })));
            Assert.Empty(lines.GetPosTranFlowHDByFlowNo(flow));
            Assert.Equal("", desks.GetPosDeskInfoByNo("T10").TranFlowno);
            Assert.Equal(left, Get<IFoodDisableService>().GetFoodDisablesByFoodNos("F801").Single().LeftQty);
            using (var ctx = new SQLiteDataContext())
                Assert.Equal(new[] { "F801", "F802" }, ctx.TranLogTable.Where(l => l.TranflowNo == flow).Select(l => l.Foodno).OrderBy(n => n).ToList());
        }

        [Fact]
        public void TasksForHeadOfficeDescribeTheTerminal()
        {
            var tasks = Get<IWaiterTaskService>();
            // Room R9 is added here because the tables were seeded in it. GetRoomTask then lists
            // it, with the server as source.
            Get<IPosRoomFenviZa>().AddPosRoomInfo(new List<PosRoomInfo> { Filled(new PosRoomInfo { TId = 9, Account = Account, WarehouseId = Ware, RoomNo = "R9", RoomName = "大厅" }) });
            Assert.True(tasks.OpenDesk(Waiter(PosTaskBizCode.KaiTai, new PosTaskDataKaiTai(PosTaskDataSource.FwyzlApp) { TableNo = "T11", CusCount = 2 })));

            var rooms = tasks.GetRoomTask();
            Assert.Equal((int)PosTaskBizCode.RoomList, rooms.BizCode);
            var roomData = JsonConvert.DeserializeObject<PosTaskDataRoomList>(rooms.TaskData);
            Assert.Equal((int)PosTaskDataSource.Server, roomData.Source);
            Assert.Contains(roomData.RoomList, r => r.RoomNo == "R9" && r.RoomName == "大厅");

            // GetTableTask shows T11 as open, and the bill-list and payment-info tasks carry their
            // own biz codes.
            var tables = tasks.GetTableTask();
            Assert.Equal((int)PosTaskBizCode.TableList, tables.BizCode);
            Assert.Contains(JsonConvert.DeserializeObject<PosTaskDataTableList>(tables.TaskData).TableList, t => t.DeskNo == "T11" && t.IsOpen);

            Assert.Equal((int)PosTaskBizCode.TableBillList, tasks.GetTranFlowTask().BizCode);
            var payments = tasks.GetBillPaymentInfoTask();
            Assert.Equal((int)PosTaskBizCode.TableBillPaymentInfo, payments.BizCode);
            Assert.Contains(JsonConvert.DeserializeObject<PosTaskDataTableBillPaymentInfo>(payments.TaskData).PaymentInfoList, p => p.TableNo == "T11");
        }

        static PosTask Waiter(PosTaskBizCode code, object data)
        {
            // The task is built for this store's account, warehouse and POS, with the data object
            // serialised to JSON as TaskData.
            return new PosTask { TAccount = Account, WarehouseId = Ware, PosNo = ProgramDatabase.PosNo, BizCode = (int)code, TaskData = JsonConvert.SerializeObject(data), CreateTime = DateTime.Now };
        }

        static PosOrderDetail Detail(string seq, string foodNo, string name, string qty = "1")
        {
            // Each line is of food type A and not yet printed, and the quantity defaults to "1".
            return new PosOrderDetail { ItemSeq = seq, FoodNo = foodNo, FoodName = name, FoodType = "A", SaleQty = qty, PrintState = "N" };
        }

        static ClientCommand Order(string deskNo, string checkOnly, Guid session, params OrderPackDetail[] lines)
        {
            // Every command is for 2 guests, entered by the cashier with the remark 少辣, and comes
            // from one WeChat open id.
            return new ClientCommand
            {
                Command = "wxOrderPack", DeskNo = deskNo, CheckOnly = checkOnly, QuickMode = "N", CustCount = "2", UserID = Cashier, OrdRemarkManual = "少辣",
                WxOpenId = "o-guest", SessionId = session, OrderDetail = new Data { RowData = lines.ToList() },
            };
        }

        static OrderPackDetail Line(int seq, string foodNo, string name, decimal qty)
        {
            // The quantity is turned into text, so 2m becomes "2".
            return new OrderPackDetail { ItemSeq = seq.ToString(), FoodNo = foodNo, FoodName = name, FoodType = "A", SaleQty = qty.ToString(), PrintState = "N" };
        }

        static FoodInfo Food(string no, string name, decimal price, int tid)
        {
            // Each dish is sold at SalePrice1, with discounts allowed and every printer field set
            // to NONE.
            return Filled(new FoodInfo
            {
                TId = tid, Account = Account, WarehouseID = Ware, FoodNo = no, FoodName = name, CatNo = "0901", SalePrice1 = price, DisableFlag = "N", FoodType = "A", FlagGroup = "NNNNN",
                DiscFlag = "Y", PrinterName = "NONE", PrinterNameExt1 = "NONE", PrinterNameExt2 = "NONE", PrintKitAndKC = "NONE",
            });
        }

        static TsPosInfo PosSetting(int tid, string scat, string name, string value)
        {
            // Every setting belongs to this POS under category pos, and scat picks the subgroup.
            return Filled(new TsPosInfo { TId = tid, Account = Account, WareHouseId = Ware, PosNo = ProgramDatabase.PosNo, ParaBcat = "pos", ParaScat = scat, ParaName = name, ParaNameCn = name, ParaValue = value, DataType = "S" });
        }

        static PosBill BillRow(string area, int index, string item, int width, string valueStyle = "v", string alias = "", string lf = "N", string format = "")
        {
            // An empty area marks the layout's root row, which has no parent. Every other row
            // hangs under Bill.
            return Filled(new PosBill
            {
                Account = Account, WarehouseId = Ware, ParentNo = area == "" ? "" : Bill, AreaNo = area, ItemIndex = index, ItemNo = item, ItemWidth = width, ItemVisible = "Y",
                ValueStyle = valueStyle, ItemAlias = alias, DisFormat = format, LineLF = lf, LineHeight = 20, LFCount = 1, Alignment = "left", OverRange = "R", SpLineStyle = "N", CodeDeepFlag = "N",
            });
        }
    }

    static class TextExtensions
    {
        /// <summary>
        /// Null and empty are treated alike, so an assert can require a table to have no bill
        /// whichever way that is stored.
        /// </summary>
        public static string NullIfEmpty(this string text) => string.IsNullOrEmpty(text) ? null : text;
    }

    /// <summary>
    /// The relay's side of a link it accepted (registration answered "ok", as for a licensed store): a
    /// listener on 127.0.0.1, the program's TransportClient from its container connected to it; commands go
    /// as frames (marker 13, then length + Base64 of the zlib-packed XML) and the client's answer is read back.
    /// </summary>
    sealed class RelayLink : IDisposable
    {
        /// <summary>
        /// Command XML and its Base64 payload are encoded as GB2312, the encoding also given to the
        /// XML serializer.
        /// </summary>
        static readonly Encoding Gb2312 = Encoding.GetEncoding("gb2312");
        /// <summary>
        /// Port 0 lets the system pick a free port, and LocalEndpoint then reports the one chosen.
        /// </summary>
        readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        /// <summary>
        /// The factory comes from the program's static service lookup and is disposed together with
        /// the link.
        /// </summary>
        readonly ITransportClientFactory factory = ServiceBase.StaticGetService<ITransportClientFactory>();
        readonly TcpClient relay;
        readonly NetworkStream stream;
        public readonly TransportClient Client;

        public RelayLink()
        {
            listener.Start();
            // The client's connection is started before AcceptTcpClient, which blocks until that
            // connection arrives.
            Client = (TransportClient)factory.CreateClientAsync(listener.LocalEndpoint);
            relay = listener.AcceptTcpClient();
            // A 30-second read timeout makes a missing answer fail the test instead of blocking
            // it.
            relay.ReceiveTimeout = 30000;
            stream = relay.GetStream();
            // Init is waited on while the registration is answered "ok" on another task, because
            // Init's wait needs that reply.
            var registration = System.Threading.Tasks.Task.Run(() => SocketClientTests.Register(stream, "ok"));
            Assert.True(Client.Init(new UserValidModel { CltDogNo = $"{ProgramDatabase.Account}-{ProgramDatabase.Ware}", CltStoreName = "一号店", CltVersion = "V20200423" }).Wait(10000));
            Assert.True(registration.Wait(10000));
            Assert.True(Client.IsValid);
            // Receive is started only after the client is valid.
            Client.Receive();
        }

        /// <summary>Sends the command and returns the client's answer, decrypted XML.</summary>
        public string Send(ClientCommand command)
        {
            // Every command frame starts with marker 13, then a 4-byte big-endian length, then the
            // payload.
            CloudRelay.WriteInt(stream, 13);
            var xml = XmlHelper.Serializer(typeof(ClientCommand), command, "gb2312", "");
            // The payload is the XML as GB2312 bytes, zlib-packed and Base64-encoded, then sent as
            // the GB2312 bytes of that Base64 text.
            var payload = Gb2312.GetBytes(Convert.ToBase64String(SocketClientTests.ZlibPack(Gb2312.GetBytes(xml))));
            var frame = new MemoryStream();
            // HostToNetworkOrder puts the length in big-endian order, and the length and payload
            // go out in one write.
            frame.Write(BitConverter.GetBytes(IPAddress.HostToNetworkOrder(payload.Length)), 0, 4);
            frame.Write(payload, 0, payload.Length);
            stream.Write(frame.ToArray(), 0, (int)frame.Length);

            int marker;
            while ((marker = CloudRelay.ReadInt(stream)) == 1) { } // heartbeats
            // Any marker other than 1 must be GetData. Its length and bytes follow, and the bytes
            // are ASCII text that DecryptData turns back into XML.
            Assert.Equal((int)TransportStatusEnum.GetData, marker);
            var answer = CloudRelay.ReadBytes(stream, CloudRelay.ReadInt(stream));
            return NetConvertHelper.DecryptData(Encoding.ASCII.GetString(answer));
        }

        public T Send<T>(ClientCommand command)
        {
            var xml = Send(command);
            var result = XmlHelper.Deserialize(typeof(T), xml);
            // The XML is used as the assert message, so an answer that fails to deserialise as T
            // shows up in the failure.
            Assert.True(result != null, xml);
            return (T)result;
        }

        public void Dispose()
        {
            // The client is marked not valid before the factory is disposed and the sockets are
            // closed.
            Client.IsValid = false;
            factory.Dispose();
            relay.Close();
            listener.Stop();
        }
    }
}
