/*
 * Runs the till's own services against a fresh SQLite database in a temporary folder.
 * ProgramDatabase points DataDirectory at that folder, builds the schema, runs the module loader
 * and seeds one terminal and one warehouse; Dispose puts DataDirectory back and deletes the
 * folder. xUnit creates the fixture once for CookbookOrderTests, so rows one fact adds are still
 * there for the next; each fact therefore works on its own rooms, desks, dish, member and flow
 * numbers. The helpers at the end build rows through Filled, which gives unset text columns "" and
 * unset nullable numbers 0.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using TorveTor.Core.Common;
using TorveTor.Core.Common.FormatModel;
using TorveTor.Core.System.Module;
using TorveTor.DataAccess.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder.Models;
using TorveTor.Modules.CookbookOrder.Domain;
using TorveTor.Modules.CookbookOrder.waimai;
using Xunit;

namespace TorveTor.Tests
{
    /// <summary>
    /// The tests that set DataDirectory run one at a time, and after the parallel collections: those
    /// of this part also load the program's container and use the printer port 9100.
    /// </summary>
    [CollectionDefinition("Database", DisableParallelization = true)]
    public class DatabaseCollection
    {
    }

    /// <summary>
    /// A fresh database file for one test class and the program's container loaded as at start
    /// (ModuleLoader.Load over the program's folder), with this terminal bound to a store.
    /// </summary>
    public sealed class ProgramDatabase : IDisposable
    {
        /// <summary>
        /// The store, warehouse and terminal the fixture seeds; every helper row below carries the
        /// same Account and Ware, so it belongs to that seeded store.
        /// </summary>
        public const int Account = 8001;
        public const string Ware = "W01";
        public const string PosNo = "01";

        /// <summary>
        /// The GUID in "N" form (32 hex digits, no dashes) gives each fixture instance a folder of
        /// its own, so no run reuses another's database.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "posdb-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Field initializers run before the constructor body, so this captures the value before
        /// the constructor replaces it; it may be null, and Dispose writes back whatever it was.
        /// </summary>
        private readonly object previous = AppDomain.CurrentDomain.GetData("DataDirectory");

        public ProgramDatabase()
        {
            // The folder is created and DataDirectory set before any context or service is
            // created, so everything created here and in the tests sees the new folder.
            Directory.CreateDirectory(dir);
            AppDomain.CurrentDomain.SetData("DataDirectory", dir);
            // With force set to true, Entity Framework runs the initializer even if it already ran
            // in this AppDomain, which another fixture may have done against a different folder.
            using (var ctx = new SQLiteDataContext())
                ctx.Database.Initialize(true);
            // Must come after the schema exists and before any StaticGetService call below,
            // because those calls resolve through the container it loads.
            ModuleLoader.Load();
            // Binds the terminal PosNo to warehouse Ware under the account; the address, PC name
            // and credentials are fixed test values.
            ServiceBase.StaticGetService<IPosFenviZa>().AddPosInfo(new PosInfo
            {
                Account = Account, PosNo = PosNo, WarehouseID = Ware, HkSvrFlag = "N", IpAddress = "127.0.0.1", BindPcName = "pc", UserID = "u", UserPass = "p",
            });
            // EndDate is a year from today, so the store's end date stays in the future for the
            // whole run.
            ServiceBase.StaticGetService<IWareHouseService>().AddWareHouse(new WareHouse
            {
                TId = 1, Account = Account, WareHouseID = Ware, WareHouseName = "一号店", WareHouseTel = "010-1", BindPcName = "pc", EndDate = DateTime.Today.AddYears(1),
            });
        }

        /// <summary>
        /// The order matters: DataDirectory is restored first, then the whole folder is deleted
        /// recursively, including the database file.
        /// </summary>
        public void Dispose()
        {
            AppDomain.CurrentDomain.SetData("DataDirectory", previous);
            Directory.Delete(dir, true);
        }

        /// <summary>
        /// Test rows: every text column the schema requires gets "" and every number 0, unless given.
        /// </summary>
        public static T Filled<T>(T row)
        {
            // Touches only writable properties that are still null, so anything set in the object
            // initializer stays. Non-nullable value types box to a value and are never null, so
            // they are skipped. Nullable types other than string, decimal? and int?, such as
            // DateTime?, stay null.
            foreach (var p in typeof(T).GetProperties().Where(p => p.CanWrite && p.GetValue(row) == null))
            {
                // A boxed 0m and a boxed 0 are accepted by reflection for decimal? and int?
                // properties, so an unset SaleAmt becomes 0 and an unset remark becomes "".
                if (p.PropertyType == typeof(string)) p.SetValue(row, "");
                else if (p.PropertyType == typeof(decimal?)) p.SetValue(row, 0m);
                else if (p.PropertyType == typeof(int?)) p.SetValue(row, 0);
            }
            // Returns the same instance, which lets callers wrap an object initializer inline.
            return row;
        }

        /// <summary>
        /// Resolves from the container the loader filled; it is only valid after the constructor
        /// has run.
        /// </summary>
        public static T Get<T>() => ServiceBase.StaticGetService<T>();
    }

    /// <summary>
    /// The domain rules of TorveTor.Modules.CookbookOrder the jobs rest on, reached through ServiceBase after the module
    /// loader has run, on a fresh database seeded through the services themselves.
    /// </summary>
    [Collection("Database")]
    public class CookbookOrderTests : IClassFixture<ProgramDatabase>
    {
        /// <summary>
        /// Aliases, so the facts can use the fixture's constants and helpers without a prefix.
        /// </summary>
        const int Account = ProgramDatabase.Account;
        const string Ware = ProgramDatabase.Ware;
        static T Get<T>() => ProgramDatabase.Get<T>();
        static T Filled<T>(T row) => ProgramDatabase.Filled(row);
        /// <summary>
        /// Computed once, when the class is first used: two digits each of year, month and day,
        /// matched inside the flow numbers below.
        /// </summary>
        static readonly string Today = DateTime.Now.ToString("yyMMdd");

        [Fact]
        public void EveryServiceOfThePartResolvesAfterTheLoader()
        {
            // The open generic StaticGetService; MakeGenericMethod closes it over each interface
            // that is found.
            var get = typeof(ServiceBase).GetMethod(nameof(ServiceBase.StaticGetService));
            // Pairs every non-abstract class in BasicFenviZa's assembly whose name ends in Service
            // or FenviZa with each interface it implements from IBasicFenviZa's namespace, giving
            // one entry per class and interface.
            var services = typeof(BasicFenviZa).Assembly.GetTypes()
                .Where(t => t.IsClass && !t.IsAbstract && (t.Name.EndsWith("Service") || t.Name.EndsWith("FenviZa")))
                .SelectMany(t => t.GetInterfaces().Where(i => i.Namespace == typeof(IBasicFenviZa).Namespace).Select(i => new { t, i }))
                .ToList();
            // A floor of 50 pairs catches a scan that finds too few types; the failure message
            // shows the count.
            Assert.True(services.Count >= 50, services.Count.ToString());
            foreach (var s in services)
            {
                object instance;
                // Reflection wraps the resolver's exception in TargetInvocationException; it is
                // rethrown with the interface name so the failure names the service that did not
                // resolve.
                try { instance = get.MakeGenericMethod(s.i).Invoke(null, null); }
                catch (TargetInvocationException ex) { throw new Exception(s.i.Name + ": " + ex.InnerException.Message, ex.InnerException); }
                // Assert.IsType checks the exact type, not assignability, so the interface must
                // resolve to exactly the class that was scanned.
                Assert.IsType(s.t, instance);
            }
            Assert.IsType<TorveTor.Modules.CookbookOrder.PrintCommon>(Get<IPrintCommon>());
            // The keyed registrations use the same three platform keys, ele, meituan and ycwm,
            // that TakeawayPlatforms serves.
            Assert.IsType<TorveTor.Modules.CookbookOrder.waimai.ele.EleTakeawayService>(ServiceBase.StaticGetServiceByKey<ITakeawayService>("ele"));
            Assert.IsType<TorveTor.Modules.CookbookOrder.waimai.meituan.MeituanTakeawayService>(ServiceBase.StaticGetServiceByKey<ITakeawayService>("meituan"));
            Assert.IsType<TorveTor.Modules.CookbookOrder.waimai.YcWm.YcWmTakeawayService>(ServiceBase.StaticGetServiceByKey<ITakeawayService>("ycwm"));
        }

        [Fact]
        public void UserIsFoundByNameAndMd5Password()
        {
            // The login page's hash: account + lower-case user name + password, MD5 in upper-case hex.
            Func<string, string> hash = pwd => Md5Provider.GetMD5(Account + "cashier1" + pwd).ToUpper();
            var users = Get<IUserService>();
            // The stored name is mixed case while the hash uses "cashier1"; the lookups below pass
            // the same mixed-case name and the hash of the password.
            users.AddUser(new List<User> { new User { TId = 1, Account = Account, CreateTime = DateTime.Now, UserName = "Cashier1", Name = "王芳", Password = hash("123"), PosGroupID = "G1", WareHouseID = Ware } });

            Assert.Equal("王芳", users.GetUserInfo(new User { UserName = "Cashier1", Password = hash("123") })?.Name);
            // A different password gives a different hash, and the lookup returns null rather than
            // throwing.
            Assert.Null(users.GetUserInfo(new User { UserName = "Cashier1", Password = hash("124") }));
        }

        [Fact]
        public void FlowNumbersCountUpWithinTheDay()
        {
            var basic = Get<IBasicFenviZa>();
            // Two calls in a row must give consecutive counters.
            var first = basic.GetTranFlowNo();
            var second = basic.GetTranFlowNo();

            // The format is "010", then six date digits, then a four-digit counter, 13 characters
            // in all.
            Assert.Matches("^010" + Today + "[0-9]{4}$", first);
            // The prefix of 3 plus 6 date digits is 9 characters, so Substring(9) is the counter;
            // for example 0007 on the first call gives 0008 on the second.
            Assert.Equal(int.Parse(first.Substring(9)) + 1, int.Parse(second.Substring(9)));
            // Pay flow numbers use prefix "011" and a five-digit counter.
            Assert.Matches("^011" + Today + "[0-9]{5}$", basic.GetPayTranFlowNo());
        }

        [Fact]
        public void TableIsOpenedUnderANewFlowNumberAndShownOccupied()
        {
            var desks = Get<IPosDeskFenviZa>();
            AddDesks("R1", "A01", "A02");

            // Opens the desk for four guests; it returns true on success.
            Assert.True(desks.UseOccupyDesk("A01", 4));

            var desk = desks.GetPosDeskInfoByNo("A01");
            Assert.Matches("^010" + Today + "[0-9]{4}$", desk.TranFlowno);
            Assert.Equal(4, desk.CustNumber);
            // MaxPerson comes from the desk category AddDesks creates (6), not from the desk row.
            Assert.Equal(6, desk.MaxPerson);
            Assert.Equal("A01", desks.GetPosDeskInfoByFlowNo(desk.TranFlowno).DeskNo);
            // Placed lists only the occupied desk and NotPlaced only the free one, within room R1.
            Assert.Equal(new[] { "A01" }, desks.GetPlacedDeskInfoByRoomNo("R1").Select(d => d.DeskNo));
            Assert.Equal(new[] { "A02" }, desks.GetNotPlacedDeskInfoByRoomNo("R1").Select(d => d.DeskNo));
        }

        [Fact]
        public void BillLinesAreDiscountedReturnedGivenAndTotalled()
        {
            var lines = Get<IPosTranFlowHDService>();
            const string flow = "LINES-1";
            // Lines are fish 2 × 20 = 40 and rice 1 × 30 = 30; the service numbers them 1 and 2 in
            // the order they are added.
            Assert.True(lines.AddSinglePosTranFlowHD(Line(flow, "F101", "清蒸鲈鱼", 2, 20)));
            Assert.True(lines.AddSinglePosTranFlowHD(Line(flow, "F102", "米饭", 1, 30)));
            var fish = lines.GetPosTranFlowHDByFlowNo(flow).Single(l => l.PluNo == "F101");
            var rice = lines.GetPosTranFlowHDByFlowNo(flow).Single(l => l.PluNo == "F102");
            Assert.Equal(new int?[] { 1, 2 }, new[] { fish.ItemSeq, rice.ItemSeq });

            // An 80 discount leaves 40 × 80% = 32 as SaleAmt and 8 as DiscAmt.
            Assert.True(lines.DiscountFood(fish.Id, 80, "手输折扣"));
            Assert.Equal(32m, lines.GetPosTranFlowHDById(fish.Id).SaleAmt);
            Assert.Equal(8m, lines.GetPosTranFlowHDById(fish.Id).DiscAmt);

            // Returning one of the two portions leaves SaleQty 1 and ReturnQty 1, and SaleAmt
            // halves from 32 to 16.
            Assert.True(lines.ReturnFood(fish.Id, 1, "上错菜"));
            // Only one portion is left, so returning two is refused.
            Assert.False(lines.ReturnFood(fish.Id, 2, "上错菜"));
            fish = lines.GetPosTranFlowHDById(fish.Id);
            Assert.Equal(1m, fish.SaleQty);
            Assert.Equal(1m, fish.ReturnQty);
            Assert.Equal(16m, fish.SaleAmt);

            Assert.True(lines.GiveawayFood(rice.Id, "C"));
            // The total equals the fish alone (16), so the line given away adds nothing to the
            // sum.
            Assert.Equal(16m, lines.GetPosTranFlowHDByFlowNo(flow).Sum(l => l.SaleAmt));
        }

        [Fact]
        public void PaymentIsRecordedAndTheBillClosed()
        {
            var desks = Get<IPosDeskFenviZa>();
            var lines = Get<IPosTranFlowHDService>();
            var payHDs = Get<IPosTranPayHDService>();
            AddDesks("R2", "B01");
            // Opening the desk gives the flow number that the lines, payments and statistics below
            // hang on.
            desks.UseOccupyDesk("B01", 2);
            var flow = desks.GetPosDeskInfoByNo("B01").TranFlowno;
            lines.AddSinglePosTranFlowHD(Line(flow, "F201", "红烧肉", 1, 50));
            // Sets the desk's running total to 50, the value checked on the desk after the
            // payment.
            desks.SetStatistics(flow, 50, 1, 1);

            // The cashier takes 30 in cash, then changes it to the whole 50.
            var payId = payHDs.AddSinglePosTranPayHD(Filled(new PosTranPayHD { Account = Account, WarehouseID = Ware, Flowno = flow, ItemSeq = 1, PayWay = "A", SellWay = "A", CoinNo = "RMB", CoinRate = 1, PayAmt = 30, OperDate = DateTime.Now, OperId = "cashier1", CanModify = "Y", VoucherNo = flow }));
            // Changing the amount updates the existing payment row instead of adding one, so a
            // single row of 50 remains.
            Assert.True(payHDs.ModifyPosTranPayHDById(payId, 50));
            Assert.Equal(50m, payHDs.GetPosTranPayHDByFlowNo(flow).Single().PayAmt);
            Assert.Equal(50m, desks.GetPosDeskInfoByNo("B01").TotalAmt);

            // Checkout: the bill's lines and payments go to the closed tables, the open ones are
            // removed and the table is freed.
            var line = lines.GetPosTranFlowHDByFlowNo(flow).Single();
            // The closed line copies its number, sequence, prices and amounts from the open line
            // it replaces.
            Assert.True(Get<IPosTranflowService>().AddPosTranflow(new List<PosTranflow> { Filled(new PosTranflow
            {
                Account = Account, WarehouseID = Ware, FoodWareID = Ware, Flowno = flow, Itemseq = line.ItemSeq, Pluno = line.PluNo, UnitPrice = line.UnitPrice,
                SalePrice = line.SalePrice, SaleQty = line.SaleQty, SaleAmt = line.SaleAmt, SellWay = "A", Deskno = "B01", operDate = DateTime.Now, Uploadflag = "N",
            }) }));
            Assert.True(Get<IPosTranpayService>().AddPosTranPay(new List<PosTranPay> { Filled(new PosTranPay
            {
                Account = Account, WarehouseID = Ware, Flowno = flow, Itemseq = 1, PayWay = "A", SellWay = "A", CoinNo = "RMB", CoinRate = 1, PayAmt = 50, SaleAmt = 50, GrosalAmt = 50,
                DeskNo = "B01", IsInRoom = "Y", OperId = "cashier1", OperDate = DateTime.Now, OpenDeskDate = DateTime.Now, AccDate = DateTime.Now.ToString("yyyy-MM-dd"), UploadFlag = "N",
            }) }));
            // Each delete and the clearing return true; the open lines and payments are gone, and
            // clearing the statistics frees the desk by resetting TranFlowno to "".
            Assert.True(lines.DelPosTranFlowHDByFlowNo(flow));
            Assert.True(payHDs.DelPosTranPayHDByFlowNo(flow));
            Assert.True(desks.ClearStatistics(flow));

            Assert.Empty(lines.GetPosTranFlowHDByFlowNo(flow));
            Assert.Empty(payHDs.GetPosTranPayHDByFlowNo(flow));
            Assert.Equal("", desks.GetPosDeskInfoByNo("B01").TranFlowno);
            Assert.Equal(new[] { "F201" }, Get<IPosTranflowService>().GetPosTranFlowByFlowNo(flow).Select(l => l.Pluno));
            // The paged search for the flow text finds exactly the one closed payment.
            var closed = Get<IPosTranpayService>().GetPosTranPayPaging(new QueyTranPayParams { SearchText = flow, Index = 1, Size = 10 });
            Assert.Equal(1, closed.Total);
            Assert.Equal(50m, closed.Items.Single().PayAmt);
        }

        [Fact]
        public void ShiftIsOpenedAndHandedOver()
        {
            var basic = Get<IBasicFenviZa>();
            var pays = Get<IPosTranpayService>();

            // Opening: a new shift number and its "O" record; the shift is then open (IsShift false).
            var shiftNo = basic.GetShiftFlowNo();
            // A shift number with no records yet counts as not open.
            Assert.True(pays.IsShift(shiftNo));
            // GetFlowNo gives the record its own flow number, apart from the shift number.
            Assert.True(pays.AddPosTranPay(new List<PosTranPay> { ShiftRecord("O", shiftNo, basic.GetFlowNo()) }));
            Assert.Equal(shiftNo, basic.GetCurrentShiftFlowNo());
            Assert.False(pays.IsShift(shiftNo));

            // Hand-over: the "F" record closes it, and its summary is kept.
            Assert.True(pays.AddPosTranPay(new List<PosTranPay> { ShiftRecord("F", shiftNo, basic.GetFlowNo()) }));
            // After the "F" record the shift is no longer open.
            Assert.True(pays.IsShift(shiftNo));
            // Both records are filed under the shift number, in the order they were added.
            Assert.Equal(new[] { "O", "F" }, pays.GetPosTranPayByShiftNo(shiftNo).Select(p => p.SellWay));
            // The summary is stored under the shift number and read back by it.
            Assert.True(Get<IShiftService>().AddShift(Filled(new Shift { Account = Account, WarehouseID = Ware, Flowno = shiftNo, CashierId = "cashier1", PayWay = "A", PayAmt = 200, UploadFlag = "N", OperDate = DateTime.Now })));
            Assert.Equal(200m, Get<IShiftService>().GetShiftByFlowNos(shiftNo).Single().PayAmt);
        }

        [Fact]
        public void MemberIsFoundAndCardRecharged()
        {
            var members = Get<IMbFenviZa>();
            var cards = Get<IMbCardService>();
            Assert.True(members.AddMbInfo(Filled(new PosMbInfo { TId = 31, Account = Account, WarehouseID = Ware, MbNo = "M031", MbName = "李雷", MbCardNo = "C031", MbMobile = "13800000031", UploadFlag = "N" })));
            Assert.True(cards.AddMbCard(new List<MbCard> { Filled(new MbCard { TId = 31, Account = Account, WarehouseID = Ware, mbno = "M031", CardID = "C031", CardCurrAmt = 50, AmtFlag = "Y" }) }));

            // The same member is found by mobile number or by card number; an unknown number gives
            // null.
            Assert.Equal("M031", members.MemberVerifi("13800000031")?.MbNo);
            Assert.Equal("M031", members.MemberVerifi("C031")?.MbNo);
            Assert.Null(members.MemberVerifi("13800000099"));

            // 50 + 100 = 150, and CardAddAmt records the 100 that was added.
            Assert.True(cards.RechargeMbCard("C031", 100));
            // A negative amount that would drive the balance to −50 is refused.
            Assert.False(cards.RechargeMbCard("C031", -200));
            var card = cards.GetMbCardByCardIds("C031").Single();
            Assert.Equal(150m, card.CardCurrAmt);
            Assert.Equal(100m, card.CardAddAmt);
        }

        [Fact]
        public void SoldOutLimitIsLoweredByOrders()
        {
            var limits = Get<IFoodDisableService>();
            // The limit starts with 5 left of 5.
            Assert.True(limits.AddFoodDisable(Filled(new FoodDisable { FoodNo = "F401", FoodName = "佛跳墙", InitQty = 5, LeftQty = 5, AlterQty = 5, SaleQty = 0, OperDate = "2024-05-06", OperId = "cashier1" })));

            // A dish added to a bill, then a batch of ordered dishes.
            Assert.True(limits.ModifySingleQty("F401", 2));
            // F499 has no limit row; the batch still returns true and only lowers F401.
            Assert.True(limits.ModifyQty(new Dictionary<string, decimal> { { "F401", 1 }, { "F499", 3 } }));

            var limit = limits.GetFoodDisablesByFoodNos("F401").Single();
            // 5 − 2 − 1 = 2 left and 2 + 1 = 3 sold, so the single and batch calls both count.
            Assert.Equal(2m, limit.LeftQty);
            Assert.Equal(3m, limit.SaleQty);
        }

        [Fact]
        public void PagedQueriesCountPagesAndSliceFromPageOne()
        {
            // Five dishes in category 0601 with TIds 601 to 605.
            Assert.True(Get<IFoodFenviZa>().AddFoodInfo(Enumerable.Range(1, 5).Select(i => Food("F60" + i, "菜" + i, "0601", 600 + i)).ToList()));
            // The query "06" with isBcat matches the category 0601.
            var page = Get<IFoodFenviZa>().GetFoodInfoPagingByCatNo(new QueryParams { Index = 2, Size = 2, QueryString = "06", isBcat = true });
            Assert.Equal(5, page.Total);
            // Five items at two per page make three pages; Index 2 yields the third and fourth
            // dishes, so pages count from 1.
            Assert.Equal(3, page.PageCount);
            Assert.Equal(new[] { "F603", "F604" }, page.Items.Select(f => f.FoodNo));

            var members = Get<IMbFenviZa>();
            // Three members with mobiles ending 61, 62 and 63, all sharing the prefix searched
            // below.
            foreach (var i in Enumerable.Range(1, 3))
                members.AddMbInfo(Filled(new PosMbInfo { TId = 60 + i, Account = Account, WarehouseID = Ware, MbNo = "M06" + i, MbName = "会员" + i, MbCardNo = "C06" + i, MbMobile = "1390000006" + i }));
            var found = members.GetMbInfoPaging(new QueryParams { Index = 1, Size = 2, QueryString = "1390000006" });
            Assert.Equal(3, found.Total);
            Assert.Equal(2, found.PageCount);
            // Page one of two comes back with M063 before M062, the reverse of the order they were
            // added.
            Assert.Equal(new[] { "M063", "M062" }, found.Items.Select(m => m.MbNo));
        }

        [Fact]
        public void KitchenLinesReachTheNetPrinter()
        {
            const string template = "KitBill80";
            // Only F701 has a kitchen printer; F702's "NONE" keeps it off every ticket.
            Get<IFoodFenviZa>().AddFoodInfo(new List<FoodInfo> { Food("F701", "宫保鸡丁", "0701", 701, printer: "热菜间"), Food("F702", "拍黄瓜", "0701", 702, printer: "NONE") });
            Get<IKitPrtFenviZa>().AddKitPrtInfo(new List<KitPrtInfo> { Filled(new KitPrtInfo { TId = 1, Account = Account, WarehouseID = Ware, KitName = "热菜间", KitInter = "NET", PrtIpAddr = "127.0.0.1", BillCount = 1, KitOption = 3, KitBillName = template }) });
            // The template row has area "" and no parent; area 01 holds the heading and the desk
            // line, area 02 one line per dish. LineLF "Y" ends a printed line after that item.
            Get<IPosBillService>().AddPosBillInfo(new List<PosBill>
            {
                BillRow(template, "", 1, template, 32),
                BillRow(template, "01", 1, "KitBillTypeName", 32, lf: "Y"),
                BillRow(template, "01", 2, "KitDeskName", 32, "lv", "桌台:", "Y"),
                BillRow(template, "02", 1, "KitFoodName", 20),
                BillRow(template, "02", 2, "KitFoodQty", 6, lf: "Y"),
            });
            // KitCaptionNew supplies the "新单" caption checked on the first ticket.
            Get<IScFenviZa>().AddScInfos(new List<ScInfo>
            {
                new ScInfo { TId = 1, TAccount = Account, WarehouseId = Ware, PName = "KitCaptionNew", PValue = "新单", Remark = "" },
                new ScInfo { TId = 2, TAccount = Account, WarehouseId = Ware, PName = "KitPrintOneByOne", PValue = "N", Remark = "" } });
            AddDesks("R7", "K01");
            Get<IPosDeskFenviZa>().UseOccupyDesk("K01", 2);
            var flow = Get<IPosDeskFenviZa>().GetPosDeskInfoByNo("K01").TranFlowno;
            Get<IPosTranFlowHDService>().AddSinglePosTranFlowHD(Line(flow, "F701", "宫保鸡丁", 2, 28));
            Get<IPosTranFlowHDService>().AddSinglePosTranFlowHD(Line(flow, "F702", "拍黄瓜", 1, 12));
            var waiter = new User { Id = 5, Name = "王芳", UserName = "cashier1" };

            // Option 3: the whole order on one ticket, then one ticket per dish; the job is kept.
            var tickets = PrintTests.PrintAndReceive(() =>
            {
                // Sends all of the bill's lines for printing on behalf of the waiter; the lambda's
                // return value is not what the assertions below read.
                Get<IPrintCommon>().KitPrintCore(Get<IPosTranFlowHDService>().GetPosTranFlowHDByFlowNo(flow), null, flow, waiter, false, "");
                return "ok";
            }, 2);

            Assert.Contains("新单", tickets[0]);
            // The alias "桌台:" is followed by the desk name, which AddDesks makes as the number
            // plus "桌".
            Assert.Contains("桌台:K01桌", tickets[0]);
            Assert.Contains("宫保鸡丁", tickets[0]);
            // The "NONE" dish appears on no ticket.
            Assert.DoesNotContain("拍黄瓜", tickets[0]);
            Assert.Contains("宫保鸡丁", tickets[1]);
            // Only the printed dish is stored as a kitchen detail row.
            using (var ctx = new SQLiteDataContext())
                Assert.Equal(new[] { "宫保鸡丁" }, ctx.KitDetail.Select(d => d.pluName).ToList());
        }

        static void AddDesks(string room, params string[] deskNos)
        {
            // Adds a category "C" plus the room name with six seats for the desks of that room;
            // every desk also has DisableFlag "N" and an empty TranFlowno, that is, free.
            Get<IPosDeskCatService>().AddPosDeskCat(new List<PosDeskCat> { Filled(new PosDeskCat { TId = 1, Account = Account, WarehouseId = Ware, DeskCatNo = "C" + room, DeskCatName = "大厅", MaxPerson = 6 }) });
            Assert.True(Get<IPosDeskFenviZa>().AddPosDeskInfo(deskNos.Select(no => Filled(new PosDeskInfo
            {
                TId = 1, Account = Account, WarehouseId = Ware, DeskNo = no, DeskName = no + "桌", RoomNo = room, DeskCatNo = "C" + room, DisableFlag = "N", TranFlowno = "",
            })).ToList()));
        }

        /// <summary>
        /// SalePrice, OrgPrice and SaleAmt are all qty × price, e.g. 2 × 20 = 40, the undiscounted
        /// starting values.
        /// </summary>
        static PosTranFlowHD Line(string flow, string foodNo, string name, decimal qty, decimal price)
        {
            return Filled(new PosTranFlowHD
            {
                Account = Account, WarehouseID = Ware, FoodWareID = Ware, FlowNo = flow, PluNo = foodNo, PluName = name, FoodType = "A", SellWay = "A", InUse = "Y", DiscFlag = "Y",
                SaleQty = qty, UnitPrice = price, OrgUnitPrice = price, SalePrice = qty * price, OrgPrice = qty * price, SaleAmt = qty * price, UnitName = "份",
                OperDate = DateTime.Now, OperId = "cashier1", SaleMan = "cashier1", DCMan = "cashier1", Posno = ProgramDatabase.PosNo, FlagGroup = "NNNNN", Status = 0,
            });
        }

        /// <summary>
        /// Every dish sells at 10 whatever its number; only the main printer name can be set, and
        /// the extra printer fields are "NONE".
        /// </summary>
        static FoodInfo Food(string no, string name, string cat, int tid, string printer = "NONE")
        {
            return Filled(new FoodInfo
            {
                TId = tid, Account = Account, WarehouseID = Ware, FoodNo = no, FoodName = name, CatNo = cat, SalePrice1 = 10, DisableFlag = "N", FoodType = "A", FlagGroup = "NNNNN",
                PrinterName = printer, PrinterNameExt1 = "NONE", PrinterNameExt2 = "NONE", PrintKitAndKC = "NONE",
            });
        }

        /// <summary>
        /// Rows with an area take the template name as ParentNo, tying them to the template row.
        /// </summary>
        static PosBill BillRow(string template, string area, int index, string item, int width, string valueStyle = "v", string alias = "", string lf = "N")
        {
            return Filled(new PosBill
            {
                Account = Account, WarehouseId = Ware, ParentNo = area == "" ? "" : template, AreaNo = area, ItemIndex = index, ItemNo = item, ItemWidth = width, ItemVisible = "Y",
                ValueStyle = valueStyle, ItemAlias = alias, LineLF = lf, LineHeight = 20, LFCount = 1, Alignment = "left", OverRange = "R", SpLineStyle = "N", CodeDeepFlag = "N",
            });
        }

        /// <summary>
        /// ShiftFlowNo ties the record to the shift; SellWay "O" or "F" marks opening or hand-over,
        /// each for 200.
        /// </summary>
        static PosTranPay ShiftRecord(string sellWay, string shiftNo, string flowNo)
        {
            return Filled(new PosTranPay
            {
                Account = Account, WarehouseID = Ware, Flowno = flowNo, Itemseq = 1, PayWay = "A", SellWay = sellWay, CoinNo = "RMB", CoinRate = 1, PayAmt = 200, IsInRoom = "N",
                OperId = "cashier1", OperDate = DateTime.Now, OpenDeskDate = DateTime.Now, ShiftFlowNo = shiftNo, AccDate = DateTime.Now.ToString("yyyy-MM-dd"), TimeBand = "01", UploadFlag = "N",
            });
        }
    }
}
