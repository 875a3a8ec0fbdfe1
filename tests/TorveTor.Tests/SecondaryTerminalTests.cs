/*
 * Drives the secondary terminal's services through the main terminal's LAN host against one
 * database, and checks what they wrote through the main terminal's services. xUnit makes a new
 * instance per test, so each test starts its own WebHost in the constructor and stops it in
 * Dispose. Main resolves a service's default registration and Secondary its registration keyed
 * "Secondary". Rows pass through ProgramDatabase.Filled before they are sent. The tests cover
 * tables and bill lines, payment lines, orders, sold-out limits, kitchen details and printers,
 * deliveries, the host's records, and the exception raised when the host is gone.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using HttpServerHost;
using Newtonsoft.Json;
using TorveTor.Core.Common;
using TorveTor.Core.Common.FormatModel;
using TorveTor.Core.System.Ioc;
using TorveTor.DataAccess.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder.Models;
using Xunit;
using CommunicateException = CalraRel.Core.Common.ServicesException.CommunicateException;

namespace TorveTor.Tests
{
    /// <summary>
    /// A secondary terminal (the "Secondary" services of TorveTor.Modules.SecondaryCookbookOrder) works through the main
    /// terminal's LAN host (HttpServerHost on 127.0.0.1:4050, as FormEvents.RunHost starts it) over
    /// one database; what the secondary sends is checked through the main terminal's own services.
    /// </summary>
    [Collection("Database")]
    public class SecondaryTerminalTests : IClassFixture<ProgramDatabase>, IDisposable
    {
        /// <summary>
        /// Account and store id shared with the ProgramDatabase fixture, so rows land under the
        /// data that fixture set up.
        /// </summary>
        const int Account = ProgramDatabase.Account;
        const string Ware = ProgramDatabase.Ware;
        /// <summary>
        /// Default registration from the ServiceBase container: the main terminal's own service.
        /// </summary>
        static T Main<T>() => ServiceBase.StaticGetService<T>();
        /// <summary>
        /// The registration keyed "Secondary", which goes through the host.
        /// </summary>
        static T Secondary<T>() => ServiceBase.StaticGetServiceByKey<T>("Secondary");
        static T Filled<T>(T row) => ProgramDatabase.Filled(row);

        /// <summary>
        /// One host per test instance; the last test stops it early to simulate a missing main
        /// terminal.
        /// </summary>
        private readonly WebHost host;

        public SecondaryTerminalTests()
        {
            // As RunHost: the container's logger, the LAN port the secondary's client calls.
            host = new WebHost("127.0.0.1", 4050);
            // The container's logger; the host log test looks for the start message written
            // through it.
            host.Logger = ServiceBase.StaticGetService<ILogger>();
            // If Start throws, the constructor fails and Dispose never runs, so Stop is called
            // here before rethrowing.
            try { host.Start(); }
            catch (Exception) { host.Stop(); throw; }
        }

        public void Dispose()
        {
            host.Stop();
        }

        [Fact]
        public void TheTwelveSecondaryServicesStandBesideTheMainOnes()
        {
            // The services of the secondary assembly are its types carrying ModuleNameAttribute;
            // there must be exactly 12.
            var secondary = typeof(TorveTor.Modules.SecondaryCookbookOrder.Domain.PosDeskFenviZa).Assembly.GetTypes()
                .Where(t => t.GetCustomAttributes(typeof(ModuleNameAttribute), false).Length > 0).ToList();
            Assert.Equal(12, secondary.Count);
            var byKey = typeof(ServiceBase).GetMethod(nameof(ServiceBase.StaticGetServiceByKey));
            var byDefault = typeof(ServiceBase).GetMethod(nameof(ServiceBase.StaticGetService));
            foreach (var type in secondary)
            {
                // Single requires each type to implement exactly one interface from the namespace
                // of IPosDeskFenviZa.
                var service = type.GetInterfaces().Single(i => i.Namespace == typeof(IPosDeskFenviZa).Namespace);
                // The generic methods are bound to the interface by reflection. The keyed lookup
                // must return this very type, while the default lookup must return some other
                // type.
                Assert.IsType(type, byKey.MakeGenericMethod(service).Invoke(null, new object[] { "Secondary" }));
                Assert.NotEqual(type, byDefault.MakeGenericMethod(service).Invoke(null, null).GetType());
            }
        }

        [Fact]
        public void TableIsOpenedAndItsBillLinesAddedChangedAndReadBack()
        {
            // Category "CS" is created on the main terminal before the desk that names it.
            Main<IPosDeskCatService>().AddPosDeskCat(new List<PosDeskCat> { Filled(new PosDeskCat { TId = 2, Account = Account, WarehouseId = Ware, DeskCatNo = "CS", DeskCatName = "包间", MaxPerson = 8 }) });
            var desks = Secondary<IPosDeskFenviZa>();
            Assert.True(desks.AddPosDeskInfo(new List<PosDeskInfo> { Filled(new PosDeskInfo { TId = 2, Account = Account, WarehouseId = Ware, DeskNo = "S01", DeskName = "S01桌", RoomNo = "RS", DeskCatNo = "CS", DisableFlag = "N", TranFlowno = "" }) }));

            // Opening S01 for 3 guests gives the desk a flow number, read back through the main
            // service.
            Assert.True(desks.UseOccupyDesk("S01", 3));
            var flow = Main<IPosDeskFenviZa>().GetPosDeskInfoByNo("S01").TranFlowno;
            // The flow is "010" followed by ten digits, 13 characters in all.
            Assert.Matches("^010[0-9]{10}$", flow);
            Assert.Equal(3, desks.GetPosDeskInfoByNo("S01").CustNumber);

            var lines = Secondary<IPosTranFlowHDService>();
            // Each line's SaleAmt is quantity times price: fish 2 × 40 = 80, rice 1 × 2 = 2, and
            // the cola added singly 1 × 5 = 5.
            Assert.True(lines.AddPosTranFlowHD(new List<PosTranFlowHD> { Line(flow, "F801", "水煮鱼", 2, 40, 801), Line(flow, "F802", "米饭", 1, 2, 802) }));
            Assert.True(lines.AddSinglePosTranFlowHD(Line(flow, "F803", "可乐", 1, 5, 0)));
            var fish = Main<IPosTranFlowHDService>().GetPosTranFlowHDByFlowNo(flow).Single(l => l.PluNo == "F801");

            // Setting the fish to quantity 3 recomputes its amount: 3 × 40 = 120.
            Assert.True(lines.UpdatePosTranFlowHD(fish.Id, 3));
            Assert.Equal(120m, Main<IPosTranFlowHDService>().GetPosTranFlowHDById(fish.Id).SaleAmt);
            // A 50 discount halves the amount, 120 to 60, and leaves the quantity at 3.
            Assert.True(lines.DiscountFood(fish.Id, 50, "老顾客"));
            fish = lines.GetPosTranFlowHDById(fish.Id);
            Assert.Equal(3m, fish.SaleQty);
            Assert.Equal(60m, fish.SaleAmt);

            // The dishes not confirmed yet (here the cola) are dropped by their TId.
            var cola = Main<IPosTranFlowHDService>().GetPosTranFlowHDByFlowNo(flow).Single(l => l.PluNo == "F803");
            // The cola was added with TId 0; the fish and rice carry 801 and 802 and survive. The
            // total left is 60 + 2 = 62.
            Assert.True(lines.DeletePosTranFlowHDByUnconfirmed(cola.TId));
            Assert.Equal(new[] { "F801", "F802" }, lines.GetPosTranFlowHDByFlowNo(flow).Select(l => l.PluNo).OrderBy(n => n));
            Assert.Equal(62m, Main<IPosTranFlowHDService>().GetPosTranFlowHDByFlowNo(flow).Sum(l => l.SaleAmt));
        }

        [Fact]
        public void PaymentLineIsAddedChangedAndItsDiscountCleared()
        {
            const string flow = "SPAY-1";
            var pays = Secondary<IPosTranPayHDService>();
            // AddSinglePosTranPayHD returns the new line's Id, which the later calls use.
            var payId = pays.AddSinglePosTranPayHD(Filled(new PosTranPayHD { Account = Account, WarehouseID = Ware, Flowno = flow, ItemSeq = 1, PayWay = "A", SellWay = "A", CoinNo = "RMB", CoinRate = 1, PayAmt = 30, SpDiscAmt = 5, OperDate = DateTime.Now, OperId = "cashier2", CanModify = "Y", VoucherNo = flow }));
            Assert.True(payId > 0);

            // The amount goes from 30 to 45, seen both by the main service and in the secondary's
            // full list.
            Assert.True(pays.ModifyPosTranPayHDById(payId, 45));
            Assert.Equal(45m, Main<IPosTranPayHDService>().GetPosTranPayHDById(payId).PayAmt);
            Assert.Contains(pays.GetPosTranPayHDs(), p => p.Id == payId && p.PayAmt == 45m);

            // Clearing the single-dish discount keeps the payment line.
            Assert.True(pays.DelPosTranPayHDByDisCountAmt(flow));
            // The line stays, with SpDiscAmt 5 cleared to 0 or null, which ?? 0m treats alike, and
            // PayAmt untouched.
            var line = pays.GetPosTranPayHDByFlowNo(flow).Single();
            Assert.Equal(0m, line.SpDiscAmt ?? 0m);
            Assert.Equal(45m, line.PayAmt);

            // Deleting by Id leaves no line for the flow.
            Assert.True(pays.DelPosTranPayHDById(payId));
            Assert.Empty(Main<IPosTranPayHDService>().GetPosTranPayHDByFlowNo(flow));
        }

        [Fact]
        public void OrderHeaderAndItsLinesAreKeptAndConfirmed()
        {
            // An order is keyed by FlowNo together with WmFrom "wx"; GetOrdMasterByNo and
            // ConfirmOrder take both.
            const string order = "WX-5001";
            var orders = Secondary<IOrdMasterService>();
            // BillAmt 36 matches the lines below, 2 × 12 + 2 × 6; StateFlag starts at 0.
            Assert.True(orders.AddOrdMaster(Filled(new OrdMaster { TId = 5001, WmFrom = "wx", FlowNo = order, OrgTime = DateTime.Now, CustName = "张三", CustTel = "13900000001", BillAmt = 36, StateFlag = 0 })));
            Assert.True(Secondary<IOrdDetailService>().AddOrdDetail(new List<OrdDetail>
            {
                Filled(new OrdDetail { TId = 1, WmFrom = "wx", FlowNo = order, ItemSeq = 1, FoodNo = "F901", FoodName = "小笼包", FoodType = "A", SaleQty = 2, SalePrice = 12 }),
                Filled(new OrdDetail { TId = 2, WmFrom = "wx", FlowNo = order, ItemSeq = 2, FoodNo = "F902", FoodName = "豆浆", FoodType = "A", SaleQty = 2, SalePrice = 6 }),
            }));

            Assert.Equal("张三", Main<IOrdMasterService>().GetOrdMasterByFlowNo(order).CustName);
            Assert.Equal(new[] { "小笼包", "豆浆" }, Secondary<IOrdDetailService>().GetOrdDetailByFlowNo(order).OrderBy(d => d.ItemSeq).Select(d => d.FoodName));

            // Confirming moves StateFlag from 0 to 1.
            Assert.True(orders.ConfirmOrder(order, "wx", "0102405060001"));
            Assert.Equal(1, orders.GetOrdMasterByNo(order, "wx").StateFlag);
        }

        [Fact]
        public void SoldOutLimitsAreSetAndLoweredOnTheMainTerminal()
        {
            var limits = Secondary<IFoodDisableService>();
            // The limit starts with 6 in InitQty, LeftQty and AlterQty and none sold.
            Assert.True(limits.AddFoodDisable(Filled(new FoodDisable { FoodNo = "F951", FoodName = "东坡肉", InitQty = 6, LeftQty = 6, AlterQty = 6, SaleQty = 0, OperDate = "2024-05-06", OperId = "cashier2" })));

            // Two ways of selling: one dish by 2, then a dictionary of dishes by 1 each.
            Assert.True(limits.ModifySingleQty("F951", 2));
            Assert.True(limits.ModifyQty(new Dictionary<string, decimal> { { "F951", 1 } }));

            // Worked: LeftQty 6 − 2 − 1 = 3 and SaleQty 0 + 2 + 1 = 3.
            var limit = Main<IFoodDisableService>().GetFoodDisablesByFoodNos("F951").Single();
            Assert.Equal(3m, limit.LeftQty);
            Assert.Equal(3m, limit.SaleQty);
            Assert.Equal(3m, limits.GetFoodDisablesByFoodNos("F951").Single().LeftQty);

            // RemoveFoodDisable deletes the limit row itself.
            Assert.True(limits.RemoveFoodDisable("F951"));
            Assert.Empty(Main<IFoodDisableService>().GetFoodDisablesByFoodNos("F951"));
        }

        [Fact]
        public void KitchenDetailIsRecordedAndPrintersReadFromTheMainTerminal()
        {
            // The kitchen detail goes through the host and is read back straight from SQLite
            // through SQLiteDataContext.
            Assert.True(Secondary<IKitDetailService>().AddKitDetail(new List<KitDetail>
            {
                Filled(new KitDetail { WarehouseID = Ware, flowno = "KIT-1", itemseq = 1, pluno = "F961", pluName = "回锅肉", Qty = 1, unitPrice = 32, unitName = "份", foodType = "A" }),
            }));
            using (var ctx = new SQLiteDataContext())
                Assert.Equal(new[] { "回锅肉" }, ctx.KitDetail.Where(d => d.flowno == "KIT-1").Select(d => d.pluName).ToList());

            // Printer added on the main terminal; the secondary's list reads it back as a type
            // whose property is kitInter, not KitInter.
            Main<IKitPrtFenviZa>().AddKitPrtInfo(new List<KitPrtInfo> { Filled(new KitPrtInfo { TId = 9, Account = Account, WarehouseID = Ware, KitName = "凉菜间", KitInter = "NET", PrtIpAddr = "127.0.0.1", BillCount = 1, KitOption = 1 }) });
            Assert.Contains(Secondary<IKitDetailService>().GetKitPrintAll(), k => k.KitName == "凉菜间" && k.kitInter == "NET");
        }

        [Fact]
        public void DeliveryMasterAndDetailAreSent()
        {
            const string flow = "SEND-1";
            // The header's PayAmt 48 matches the one detail line, 2 × 24.
            Assert.True(Secondary<ISendMasterService>().AddSendMaster(Filled(new SendMaster { TId = 1, TAccount = Account, WarehouseID = Ware, Flowno = flow, Tel = "13900000002", PayAmt = 48, CustName = "李四", Address = "中山路1号", OperDate = DateTime.Now })));
            Assert.True(Secondary<ISendDetailService>().AddSendDetail(new List<SendDetail>
            {
                Filled(new SendDetail { TId = 1, TAccount = Account, WarehouseID = Ware, Flowno = flow, Itemseq = 1, Pluno = "F971", PluName = "麻婆豆腐", UnitPrice = 24, SalePrice = 48, SaleQty = 2, SaleAmt = 48, OperDate = DateTime.Now }),
            }));

            // Page 1 of size 10; the row is picked by flow, since other tests may have added
            // deliveries too.
            var page = Secondary<ISendMasterService>().GetSendMasterPaging(new QueryParams { Index = 1, Size = 10 });
            Assert.Equal("李四", page.Items.Single(m => m.Flowno == flow).CustName);
            Assert.Equal(new[] { "麻婆豆腐" }, Main<ISendDetailService>().GetSendDetailByFlowNo(flow).Select(d => d.PluName));
            Assert.Equal(48m, Secondary<ISendDetailService>().GetSendDetailByFlowNo(flow).Single().SaleAmt);
        }

        [Fact]
        public void HostLogsToSysLogAndCountsTheTerminalsSeen()
        {
            // Status 1 marks the host as running before the calls are made.
            Assert.True(Main<IHostFenviZa>().SetHostInfo(new HostInfo { IpAddress = "127.0.0.1", Port = 4050, Status = 1 }));
            Secondary<IPosDeskFenviZa>().GetPosDeskInfoByNo("NONE");
            Secondary<IFoodDisableService>().GetFoodDisables();
            // Two calls from the secondary count as one terminal.
            Assert.Equal(1, Main<IHostFenviZa>().GetHostInfo().PosCount);

            // A second terminal on the LAN calls the host directly.
            var reply = HttpProvider.PostData<ServiceResult<List<FoodDisable>>>(JsonConvert.SerializeObject(new { }),
                "http://127.0.0.1:4050/api/FoodDisable/GetFoodDisables", new Dictionary<string, string> { { "posNo", "02" } });
            Assert.True(reply.IsSucceed);
            Assert.Equal(2, Main<IHostFenviZa>().GetHostInfo().PosCount);

            // Page 1 of up to 50 entries of the PosControlHost type, where the host's start
            // message is written.
            var logs = Main<ISysLogService>().GetRestSysLog(new QueySysLogParams { Type = (int)LogType.PosControlHost, Index = 1, Size = 50 });
            Assert.Contains(logs.Items, l => l.Message.Contains("listening on http://127.0.0.1:4050/"));
        }

        [Fact]
        public void CallToAMainTerminalThatIsNotThereRaisesCommunicateException()
        {
            // The host is stopped before the calls; Dispose calls Stop again afterwards.
            host.Stop();
            // What TorveTor.Events catches: TorveTor.Core.Common's CommunicateException (TorveTor.Modules.SecondaryCookbookOrder's own derives from it).
            Assert.ThrowsAny<CommunicateException>(() => Secondary<IPosTranFlowHDService>().GetPosTranFlowHDByFlowNo("ANY"));
            Assert.ThrowsAny<CommunicateException>(() => Secondary<IKitDetailService>().GetKitPrintAll());
        }

        /// <summary>
        /// Builds a bill line whose amounts all equal quantity times price.
        /// </summary>
        static PosTranFlowHD Line(string flow, string foodNo, string name, decimal qty, decimal price, int tid)
        {
            return Filled(new PosTranFlowHD
            {
                TId = tid, Account = Account, WarehouseID = Ware, FoodWareID = Ware, FlowNo = flow, PluNo = foodNo, PluName = name, FoodType = "A", SellWay = "A", InUse = "Y", DiscFlag = "Y",
                SaleQty = qty, UnitPrice = price, OrgUnitPrice = price, SalePrice = qty * price, OrgPrice = qty * price, SaleAmt = qty * price, UnitName = "份",
                OperDate = DateTime.Now, OperId = "cashier2", SaleMan = "cashier2", DCMan = "cashier2", Posno = "02", FlagGroup = "NNNNN", Status = 0,
            });
        }
    }
}
