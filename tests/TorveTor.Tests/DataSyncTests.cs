/*
 * Drives the terminal's data-sync services against an in-process head-office server on port 8090
 * that serves a fresh copy of the sample store. Each test first binds the terminal with Bind, then
 * resolves services through ProgramDatabase.Get and checks local SQLite rows against head-office
 * rows. The endless upload and download workers are run by RunOnePass until a condition shows
 * their first pass landed, and are then interrupted. Static state that tests change, such as
 * FileProvider.BasePath and the shared authorization user, is put back in finally blocks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using CalraRel.Core.Common;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using StandIns;
using TorveTor.Core.Common;
using TorveTor.DataAccess.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder.Models;
using TorveTor.IModuleServices.DataSync;
using TorveTor.IModuleServices.ThirdAssistant.Models;
using Xunit;
using PosBindDef = TorveTor.IModuleServices.DataSync.Models.PosBindDef;
using ProgressInfo = TorveTor.IModuleServices.DataSync.Models.ProgressInfo;

namespace TorveTor.Tests
{
    /// <summary>
    /// TorveTor.Modules.DataSync against the head-office stand-in (stubs/StandIns HeadOffice, in-process on 127.0.0.1:8090, the
    /// program's ServiceUrl) with a fresh copy of its sample store per test: binding, sign-in, the download and
    /// the upload workers, reached through ServiceBase as the program reaches them.
    /// </summary>
    [Collection("Database")]
    public class DataSyncTests : IClassFixture<ProgramDatabase>, IDisposable
    {
        /// <summary>
        /// Short aliases for the shared fixture's account, warehouse and helpers; Filled completes
        /// a row that is only partly set.
        /// </summary>
        const int Account = ProgramDatabase.Account;
        const string Ware = ProgramDatabase.Ware;
        static T Get<T>() => ProgramDatabase.Get<T>();
        static T Filled<T>(T row) => ProgramDatabase.Filled(row);

        /// <summary>
        /// xUnit builds a new instance for every test, so each test gets its own copy of the sample
        /// store, and Dispose deletes it afterwards.
        /// </summary>
        private readonly string store = OutsideServers.CopyOfSampleStore();
        private readonly HeadOffice headOffice;

        public DataSyncTests()
        {
            // The server is given the copied store, so head-office rows changed by one test never
            // reach the next test.
            headOffice = new HeadOffice(8090, store);
        }

        public void Dispose()
        {
            headOffice.Dispose();
            // The server is disposed first because it was built on this directory; the recursive
            // delete then removes the whole copy.
            Directory.Delete(store, true);
        }

        [Fact]
        public void BindingStoresTheTerminalAndItsDogNumber()
        {
            // "123456" is the password that the sample store accepts for admin.
            var result = Bind("123456");

            Assert.True(result.IsSucceed, result.Message);
            var pos = Get<IPosFenviZa>().GetPosInfo();
            // All six terminal fields are compared in one array, so a failure shows every value
            // side by side.
            Assert.Equal(new object[] { Account, Ware, "01", "admin", "till-1", "N" }, new object[] { pos.Account, pos.WarehouseID, pos.PosNo, pos.UserID, pos.BindPcName, pos.HkSvrFlag });
            // The password is kept locally as the upper-case MD5 of account, user and password
            // joined, not as plain text.
            Assert.Equal(Md5Provider.GetMD5(Account + "admin" + "123456").ToUpper(), pos.UserPass);
            var terminal = headOffice.Rows("pos_def").Single(t => (string)t["PosNo"] == "01");
            Assert.Equal("till-1", (string)terminal["BindPcName"]);
            // The "dog" system setting must be the head office's SecurityId for terminal 01, then
            // a tab, then the warehouse ID.
            Assert.Equal((string)terminal["SecurityId"] + "\t" + Ware, Get<ISysFenviZa>().GetSysInfosByNames("dog").Single().PValue);
        }

        [Fact]
        public void AWrongPasswordIsRefused()
        {
            // Counts local terminal rows with a fresh context, so it sees what the refused bind
            // did or did not save.
            int Terminals() { using (var ctx = new SQLiteDataContext()) return ctx.PosInfoTable.Count(); }
            var before = Terminals();

            var result = Get<IPosDefService>().BindPosDef(new PosBindDef { Account = Account, UserID = "admin", UserPass = "654321", PosNo = "02", WarehouseID = Ware, BindPcName = "till-2", IpAddress = "127.0.0.1", HkSvrFlag = "N" });

            Assert.False(result.IsSucceed);
            // This exact message is the one the head office returns for a wrong user or password.
            Assert.Equal("用户名或密码错误", result.Message);
            // Binding with a wrong password must add no local terminal row and no head-office
            // pos_def row.
            Assert.Equal(before, Terminals());
            Assert.DoesNotContain(headOffice.Rows("pos_def"), t => (string)t["PosNo"] == "02");
        }

        [Fact]
        public void DownloadFillsEveryTableAndReportsProgressTo100()
        {
            Assert.True(Bind("123456").IsSucceed);
            var sync = Get<IDownloadDataService>();
            // A fresh ProgressInfo is set before the download starts, so the watcher never reads a
            // percentage left over from an earlier run.
            sync.ProgressMessage = new ProgressInfo();
            var seen = new List<int>();
            var downloading = true;
            // The watcher samples the percentage every 2 ms while Download runs on the test
            // thread; Volatile makes the stop flag visible across threads.
            var watcher = new Thread(() => { while (Volatile.Read(ref downloading)) { seen.Add(sync.ProgressMessage.Percentage); Thread.Sleep(2); } });
            watcher.Start();

            var done = sync.Download();
            Volatile.Write(ref downloading, false);
            // Join makes sure the watcher has stopped adding to seen before the list is checked.
            watcher.Join();

            Assert.True(done);
            Assert.Equal(100, sync.ProgressMessage.Percentage);
            // At least one value strictly between 0 and 100 shows that progress was reported
            // partway through, not only at the end.
            Assert.Contains(seen, p => p > 0 && p < 100);
            // Comparing seen with its sorted copy checks that the percentage never went backwards.
            Assert.Equal(seen.OrderBy(p => p), seen);
            foreach (var table in Tables)
                Assert.True(headOffice.Rows(table.Key).Count == Count(table.Value), table.Key + ": " + Count(table.Value) + " rows here, " + headOffice.Rows(table.Key).Count + " at head office");
            // Only the bound warehouse is stored locally.
            Assert.True(Count(ctx => ctx.WareHouseTable) == 1);
            using (var ctx = new SQLiteDataContext())
            {
                // Card flows and member logs are history: the download adds those it has not had yet.
                Assert.Subset(new HashSet<string>(ctx.MbCardFlowTable.Select(f => f.TranFlowNo)), new HashSet<string>(headOffice.Rows("pos_mbCardFlow").Select(f => (string)f["tranFlowNo"])));
                Assert.Subset(new HashSet<string>(ctx.MbInfoLogTable.Select(l => l.MbRemark)), new HashSet<string>(headOffice.Rows("pos_mbInfo_log").Select(l => (string)l["mbRemark"])));
                Assert.Equal("厨房", ctx.KitPrtInfoTable.Single().KitName);
                // F101 has two sizes, and ordering by price checks which size name belongs to the
                // lower price.
                Assert.Equal(new[] { "小份", "大份" }, ctx.FoodItemSizeTable.Where(s => s.foodno == "F101").OrderBy(s => s.salePrice1).Select(s => s.itemsize));
                // Downloaded users get their password stored the same way as in binding:
                // upper-case MD5 of account, user name and password.
                Assert.Equal(Md5Provider.GetMD5(Account + "1001" + "1001").ToUpper(), ctx.UserTable.Single(u => u.UserName == "1001").Password);
            }
        }

        [Fact]
        public void ASecondDownloadUpdateAddsOnlyWhatIsNew()
        {
            Assert.True(Bind("123456").IsSucceed);
            var sync = Get<IDownloadDataService>();
            Assert.True(sync.Download());
            // Local row counts after the first download serve as the baseline for the update.
            var before = Tables.ToDictionary(t => t.Key, t => Count(t.Value));
            var sprite = headOffice.Rows("tbl_foodinfo").Single(f => (string)f["foodno"] == "F302");
            // The F302 row is reused under the new key F303, with both foodno and itemno changed,
            // then added as a new head-office row.
            sprite["foodno"] = sprite["itemno"] = "F303";
            sprite["foodname"] = "雪碧";
            sprite["spellName"] = "XB";
            headOffice.Add("tbl_foodinfo", sprite);

            // DownLoadUpdateData runs after a full Download; it must bring in only the new item.
            Assert.True(sync.DownLoadUpdateData());

            // Apart from the food table, every table count must stay the same, so the update
            // copies no rows twice.
            foreach (var table in Tables.Where(t => t.Key != "tbl_foodinfo"))
                Assert.True(before[table.Key] == Count(table.Value), table.Key);
            Assert.Equal(before["tbl_foodinfo"] + 1, Count(t => t.FoodInfoTable));
            using (var ctx = new SQLiteDataContext())
            {
                Assert.Equal("雪碧", ctx.FoodInfoTable.Single(f => f.FoodNo == "F303").FoodName);
                // The number of distinct FoodNo values must equal the row count, so no food
                // appears twice after the update.
                Assert.Equal(ctx.FoodInfoTable.Count(), ctx.FoodInfoTable.Select(f => f.FoodNo).Distinct().Count());
            }
        }

        [Fact]
        public void AClosedBillReachesHeadOfficeThroughOnePassOfItsWorker()
        {
            Assert.True(Bind("123456").IsSucceed);
            // The flow number comes from the local numbering service, so the upload is checked
            // with a number the program itself hands out.
            var flow = Get<IBasicFenviZa>().GetTranFlowNo();
            Assert.True(Get<IPosTranflowService>().AddPosTranflow(new List<PosTranflow> { Filled(new PosTranflow
            {
                Account = Account, WarehouseID = Ware, FoodWareID = Ware, Flowno = flow, Itemseq = 1, Pluno = "F102", UnitPrice = 48, SalePrice = 48, SaleQty = 1, SaleAmt = 48,
                SellWay = "A", Deskno = "A01", operDate = DateTime.Now, Uploadflag = "N",
            }) }));
            // The pay row uses the same flow number as the sale line, which links them when the
            // head office receives them.
            Assert.True(Get<IPosTranpayService>().AddPosTranPay(new List<PosTranPay> { Filled(new PosTranPay
            {
                Account = Account, WarehouseID = Ware, Flowno = flow, Itemseq = 1, PayWay = "A", SellWay = "A", CoinNo = "RMB", CoinRate = 1, PayAmt = 48, SaleAmt = 48, GrosalAmt = 48,
                DeskNo = "A01", IsInRoom = "Y", OperId = "1001", OperDate = DateTime.Now, OpenDeskDate = DateTime.Now, AccDate = DateTime.Now.ToString("yyyy-MM-dd"), UploadFlag = "N",
            }) }));

            // The pass counts as done once every local pay row for this flow has UploadFlag set to
            // "Y".
            RunOnePass(Get<IDownloadDataService>().UpPayRecord,
                () => Get<IPosTranpayService>().GetPosTranPayByFlowNo(flow).All(p => p.UploadFlag == "Y"));

            var pay = headOffice.Rows("pos_tranpay").Single(p => (string)p["flowno"] == flow);
            Assert.Equal(48m, (decimal)pay["payAmt"]);
            // The head office stores the uploaded row under TAccount, which must be the bound
            // account.
            Assert.Equal(Account, (int)pay["TAccount"]);
            // The sale line for the flow must have arrived too, not only the payment.
            Assert.Equal("F102", (string)headOffice.Rows("pos_tranflow").Single(p => (string)p["flowno"] == flow)["pluno"]);
        }

        [Fact]
        public void AShiftReachesHeadOfficeThroughOnePassOfItsWorker()
        {
            Assert.True(Bind("123456").IsSucceed);
            // The shift number comes from the local numbering service, as it does for real shifts.
            var shiftNo = Get<IBasicFenviZa>().GetShiftFlowNo();
            Assert.True(Get<IShiftService>().AddShift(Filled(new Shift
            {
                Account = Account, WarehouseID = Ware, Flowno = shiftNo, CashierId = "1001", AccDate = DateTime.Now.ToString("yyyy-MM-dd"), PayWay = "A", PayAmt = 520,
                SaleAmt = 520, UploadFlag = "N", ShiftUpdateFlag = "N", OperDate = DateTime.Now, BTime = DateTime.Now.AddHours(-8), ETime = DateTime.Now,
            })));

            // The shift worker marks a shift as done through ShiftUpdateFlag, not UploadFlag, so
            // that flag is polled.
            RunOnePass(Get<IDownloadDataService>().UpShiftRecord,
                () => Get<IShiftService>().GetShiftByFlowNos(shiftNo).All(s => s.ShiftUpdateFlag == "Y"));

            var shift = headOffice.Rows("pos_shift").Single(s => (string)s["flowno"] == shiftNo);
            Assert.Equal("1001", (string)shift["CashierId"]);
            Assert.Equal(520m, (decimal)shift["payAmt"]);
        }

        [Fact]
        public void ACardFlowReachesHeadOfficeThroughOnePassOfItsWorker()
        {
            Assert.True(Bind("123456").IsSucceed);
            var cardFlows = Get<IMbCardFlowService>();
            const string flow = "0132403050001";
            Assert.True(cardFlows.AddMbCardFlow(Filled(new MbCardFlow
            {
                Account = Account, WarehouseID = Ware, CardId = "C0001", MbNo = "M0001", OperDate = DateTime.Now, AddType = "A", AddAmt = 100, RealAmt = 100, RemainAmt = 300,
                LastCardAmt = 200, OperId = "1001", PosNO = "01", UploadStatus = "N", Accdate = DateTime.Now.ToString("yyyy-MM-dd"), TranFlowNo = flow, PaidFlag = "Y", PayWay = "A",
            })));
            // The local Id is read after the insert, because the service looks up the card flow by
            // Id once the upload is done.
            var id = 0;
            using (var ctx = new SQLiteDataContext())
                id = ctx.MbCardFlowTable.Single(f => f.TranFlowNo == flow).Id;

            // The pass counts as done when UploadStatus of this card flow has turned to "Y".
            RunOnePass(Get<IDownloadDataService>().UpMbCardFlow, () => cardFlows.GetMbCardFlowById(id).UploadStatus == "Y");

            var up = headOffice.Rows("pos_mbCardFlow").Single(f => (string)f["tranFlowNo"] == flow);
            Assert.Equal(new object[] { "C0001", "M0001", 100m, 300m }, new object[] { (string)up["cardId"], (string)up["MbNo"], (decimal)up["addAmt"], (decimal)up["remainAmt"] });
        }

        [Fact]
        public void AWaiterTaskQueuedAtHeadOfficeIsAppliedToTheTable()
        {
            Assert.True(Bind("123456").IsSucceed);
            Assert.True(Get<IDownloadDataService>().Download());
            // AddWaiterTask returns the task's TId, which is polled below to see the task finish.
            var task = headOffice.AddWaiterTask(JObject.FromObject(new PosTask
            {
                TAccount = Account, WarehouseId = Ware, DeskNo = "A03", PosNo = "01", FlowNo = "", Memo = "", BizCode = (int)PosTaskBizCode.KaiTai,
                TaskData = JsonConvert.SerializeObject(new PosTaskDataKaiTai(PosTaskDataSource.FwyzlApp) { TableNo = "A03", CusCount = 3, PosNo = "01", UserId = "2001" }),
            }));

            // The pass counts as done when the head office shows the task's Status as Finished.
            RunOnePass(Get<IDownloadDataService>().ExecWaiterTask,
                () => (int)headOffice.Rows("pos_task").Single(t => (int)t["TId"] == task)["Status"] == (int)PosTaskStatus.Finished);

            var desk = Get<IPosDeskFenviZa>().GetPosDeskInfoByNo("A03");
            // The open-table task's guest count of 3 must now be on desk A03.
            Assert.Equal(3, desk.CustNumber);
            // A flow number on the desk shows the table was really opened, not just changed.
            Assert.NotEqual("", desk.TranFlowno);
            // The terminal answers with its tables for the waiters' app: A03 is now open.
            Assert.Contains(headOffice.Rows("pos_task"), t => (bool?)t["IsClient"] == true && ((string)t["TaskData"]).Contains("\"DeskNo\":\"A03\"") && ((string)t["TaskData"]).Contains("\"IsOpen\":true"));
        }

        [Fact]
        public void MembersAndCouponsAreReadAndWrittenAtHeadOfficeWithOneTokenRefresh()
        {
            Assert.True(Bind("123456").IsSucceed);
            var auth = Get<IAuthorizedService>();
            // Both resolves return the same instance, so the token and user set on auth below
            // apply to the data service's later calls.
            Assert.Same(auth, Get<IAuthorizedService>());
            // An invalid token forces the next head-office call to fail once and refresh the
            // token.
            auth.Token = "expired";
            var data = Get<IBasicDataPackageService>();

            var coupons = data.GetCouponsListByMbNo("M0001", 0);

            Assert.True(coupons.IsSucceed, coupons.Message);
            // A changed token shows that the refresh happened.
            Assert.NotEqual("expired", auth.Token);
            // The coupons come back in this order, and the first one has an amount of 20.
            Assert.Equal(new[] { "CP80010001", "CP80010002", "CP80019001" }, coupons.Entity.Select(c => c.BarCode));
            Assert.Equal(20m, coupons.Entity.First().CouponInfo.cpAmt);
            var member = headOffice.Rows("pos_mbInfo").Single(m => (string)m["mbNo"] == "M0002");
            // A member is fetched remotely by the head office's TId, and its card and type come
            // back with it.
            var remote = data.GetMbInfoData((int)member["TId"]);
            Assert.Equal(new object[] { "韩梅梅", 1000m, "金卡会员" }, new object[] { remote.MbInfo.mbName, remote.MbCard.CardCurrAmt, remote.MbType.TypeName });

            Assert.True(data.UseCoupon("CP80010001", "0102403050007").IsSucceed);
            // Using the same coupon again, with another flow number, must be refused.
            Assert.False(data.UseCoupon("CP80010001", "0102403050008").IsSucceed);
            // A used coupon drops out of the member's list.
            Assert.Equal(new[] { "CP80010002", "CP80019001" }, data.GetCouponsListByMbNo("M0001", 0).Entity.Select(c => c.BarCode));
            Assert.True(data.ReturnCoupon("CP80010001", "0102403050007", 1).IsSucceed);
            // Returning the coupon sets UsedState back to 0 at head office.
            Assert.Equal(0, (int)headOffice.Rows("pos_mbCoupon").Single(c => (string)c["cpBarcode"] == "CP80010001")["UsedState"]);

            // With a cashier logged in, the token is refreshed with the cashier's own password.
            auth.User = new TorveTor.IModuleServices.DataSync.Models.User { UserID = "1001", UserPass = Md5Provider.GetMD5(Account + "1001" + "1001").ToUpper() };
            // The token is expired again, so that this refresh runs while a cashier is logged in.
            auth.Token = "expired";
            try
            {
                Assert.True(data.GetCouponsListByMbNo("M0001", 0).IsSucceed);
                Assert.NotEqual("expired", auth.Token);
            }
            finally
            {
                // The shared auth instance outlives this test, so the cashier is cleared to keep
                // later tests from refreshing as that user.
                auth.User = null;
            }
        }

        [Fact]
        public void DishPicturesAreFetchedByOnePassOfTheirWorker()
        {
            Assert.True(Bind("123456").IsSucceed);
            Assert.True(Get<IDownloadDataService>().Download());
            var pictures = Path.Combine(store, "fetched");
            // FileProvider.BasePath is static and shared across tests, so its old value is kept
            // and restored in finally.
            var basePath = FileProvider.BasePath;
            FileProvider.BasePath = pictures;
            try
            {
                // Pictures are saved in a folder named after the CRC that the head office holds
                // for F101.
                var crc = (string)headOffice.Rows("tbl_foodPicDef").Single(p => (string)p["foodno"] == "F101")["PicCrc"];
                // Each dish has a small "S-" image and a big "B-" image, both named after the dish
                // number.
                var small = Path.Combine(pictures, crc, "S-F101.png");

                RunOnePass(Get<IDownloadDataService>().DownPic, () => File.Exists(small));

                // The saved small image must match the head office's file under pic/<account> byte
                // for byte.
                Assert.Equal(File.ReadAllBytes(Path.Combine(store, "pic", Account.ToString(), "S-F101.png")), File.ReadAllBytes(small));
                Assert.True(File.Exists(Path.Combine(pictures, crc, "B-F101.png")));
            }
            finally
            {
                FileProvider.BasePath = basePath;
            }
        }

        [Fact]
        public void TheDownloadedPrintersAndTemplatesPrintABillAndAKitchenTicket()
        {
            Assert.True(Bind("123456").IsSucceed);
            Assert.True(Get<IDownloadDataService>().Download());
            var desks = Get<IPosDeskFenviZa>();
            // Opening A04 for two guests gives the desk a flow number, and the order line is filed
            // under it.
            Assert.True(desks.UseOccupyDesk("A04", 2));
            var flow = desks.GetPosDeskInfoByNo("A04").TranFlowno;
            // The dish row from the download supplies the name, printer and size for the order
            // line.
            var food = Get<IFoodFenviZa>().GetFoodInfoByNo("F102");
            Assert.True(Get<IPosTranFlowHDService>().AddSinglePosTranFlowHD(Filled(new PosTranFlowHD
            {
                Account = Account, WarehouseID = Ware, FoodWareID = Ware, FlowNo = flow, PluNo = food.FoodNo, PluName = food.FoodName, FoodType = "A", SellWay = "A", InUse = "Y", DiscFlag = "Y",
                SaleQty = 2, UnitPrice = 48, OrgUnitPrice = 48, SalePrice = 96, OrgPrice = 96, SaleAmt = 96, UnitName = "份", PrintName = food.PrinterName, OperDate = DateTime.Now,
                OperId = "2001", SaleMan = "2001", DCMan = "2001", Posno = "01", FlagGroup = "NNNNN", Status = 0, Itemsize = food.ItemSize,
            })));
            var waiter = new User { Id = 3, Name = "李强", UserName = "2001" };

            // PrintAndReceive runs the print and expects exactly one job to reach the printer;
            // Single takes its text.
            var kitchen = PrintTests.PrintAndReceive(() =>
            {
                // The kitchen ticket is printed from the lines stored for the flow, with the
                // waiter as the operator.
                Get<IPrintCommon>().KitPrintCore(Get<IPosTranFlowHDService>().GetPosTranFlowHDByFlowNo(flow), null, flow, waiter, false, "");
                return "ok";
            }, 1).Single();
            // A new order must print as a new-order ticket naming the table and the dish.
            Assert.Contains("新单", kitchen);
            Assert.Contains("A04桌", kitchen);
            Assert.Contains("红烧肉", kitchen);

            var lines = new List<PosTranflow> { Filled(new PosTranflow
            {
                Account = Account, WarehouseID = Ware, FoodWareID = Ware, Flowno = flow, Itemseq = 1, Pluno = "F102", UnitPrice = 48, SalePrice = 96, SaleQty = 2, SaleAmt = 96,
                SellWay = "A", Deskno = "A04", operDate = DateTime.Now, Uploadflag = "N", LdRtnQty = -1,
            }) };
            var pays = new List<PosTranPay> { Filled(new PosTranPay
            {
                Account = Account, WarehouseID = Ware, Flowno = flow, Itemseq = 1, PayWay = "A", SellWay = "A", CoinNo = "RMB", CoinRate = 1, PayAmt = 100, SaleAmt = 96, GrosalAmt = 96,
                DeskNo = "A04", IsInRoom = "Y", OperId = "1001", OperDate = DateTime.Now, OpenDeskDate = DateTime.Now, AccDate = DateTime.Now.ToString("yyyy-MM-dd"), UploadFlag = "N",
            }) };
            var cashier = new User { Id = 2, Name = "王芳", UserName = "1001" };
            // posPrintCore is called on the concrete PrintCommon, using the till's template from
            // ts_posinfo for terminal 01.
            var bill = PrintTests.PrintAndReceive(() => ((TorveTor.Modules.CookbookOrder.PrintCommon)Get<IPrintCommon>())
                .posPrintCore(lines, pays, null, cashier, Get<ITsPosFenviZa>().GetTsPosInfoByScat("01"), "01"), 1).Single();
            // The bill must show the shop name from the downloaded data, the dish, the amount
            // 96.00 and the flow number.
            Assert.Contains("一号店", bill);
            Assert.Contains("红烧肉", bill);
            Assert.Contains("96.00", bill);
            Assert.Contains(flow, bill);
        }

        /// <summary>Binds this terminal to the sample store as the page's bind form does (FE BindPosData), in place of the fixture's binding.</summary>
        static ServiceResult Bind(string password)
        {
            // Local terminal rows are removed first, so each bind starts with no terminal row.
            using (var ctx = new SQLiteDataContext())
            {
                ctx.PosInfoTable.RemoveRange(ctx.PosInfoTable);
                ctx.SaveChanges();
            }
            return Get<IPosDefService>().BindPosDef(new PosBindDef { Account = Account, UserID = "admin", UserPass = password, PosNo = "01", WarehouseID = Ware, BindPcName = "till-1", IpAddress = "127.0.0.1", HkSvrFlag = "N" });
        }

        /// <summary>
        /// Runs an endless worker on its own thread, as the program's start does, until its first pass has done what it
        /// is for; then stops it. It catches everything and sleeps in its catch, so it is woken (an interrupt lands only
        /// in a wait, never in the middle of its work) until the interruption leaves its catch and ends the thread here.
        /// </summary>
        static void RunOnePass(ThreadStart worker, Func<bool> passed)
        {
            // The worker runs as a background thread, and the interrupt used to stop it is
            // swallowed so the thread ends quietly.
            var thread = new Thread(() => { try { worker(); } catch (ThreadInterruptedException) { } }) { IsBackground = true };
            thread.Start();
            try
            {
                // The worker gets 30 seconds to reach head office, checked every 100 ms.
                var until = DateTime.Now.AddSeconds(30);
                while (!passed())
                {
                    // Once the deadline passes, the assert fails the test, and finally still stops
                    // the worker.
                    Assert.True(DateTime.Now < until, "the worker's first pass did not reach head office");
                    Thread.Sleep(100);
                }
            }
            finally
            {
                while (!thread.Join(100)) thread.Interrupt();
            }
        }

        /// <summary>The head-office tables the download fills, with the local table each goes to.</summary>
        static readonly Dictionary<string, Func<SQLiteDataContext, IQueryable<object>>> Tables = new Dictionary<string, Func<SQLiteDataContext, IQueryable<object>>>
        {
            { "tbl_users", c => c.UserTable }, { "pos_roomInfo", c => c.PosRoomInfoTable }, { "pos_deskcat", c => c.PosDeskCatTable }, { "pos_deskInfo", c => c.PosDeskInfoTable },
            { "tbl_foodinfo", c => c.FoodInfoTable }, { "tbl_foodbcat", c => c.FoodBCatTable }, { "tbl_foodscat", c => c.FoodSCatTable }, { "tbl_unit", c => c.UnitTable },
            { "tbl_fooditemsize", c => c.FoodItemSizeTable }, { "tbl_foodtaste", c => c.FoodTasteTable }, { "tbl_tasteReason", c => c.TasteReasonTable },
            { "tbl_tasteReasonCat", c => c.TasteReasonCatTable }, { "pos_mbInfo", c => c.MbInfoTable }, { "pos_mbtype", c => c.MbTypeTable }, { "pos_mbCard", c => c.MbCardTable },
            { "tbl_soludetail", c => c.SoluDetailTable }, { "tbl_payment", c => c.PaymentTable }, { "tbl_foodPicDef", c => c.PosFoodPicDefTable }, { "tbl_codeInfo", c => c.CodeInfoTable },
            { "tbl_posBill", c => c.PosBillTable }, { "tbl_kitprtinfo", c => c.KitPrtInfoTable }, { "ts_scInfo", c => c.ScInfoTable }, { "pm_spprice", c => c.SpPriceTable },
            { "tbl_foodSuit", c => c.FoodSuitTable }, { "tbl_foodsuitExt", c => c.FoodSuitExtTable }, { "ts_posinfo", c => c.TsPosInfoTable }, { "ts_groups", c => c.TsGroupsTable },
            { "ts_sysinfo", c => c.TSSysInfoTable },
        };

        /// <summary>
        /// A new context is used for each count, so the result shows what has been saved, not rows
        /// cached by an older context.
        /// </summary>
        static int Count(Func<SQLiteDataContext, IQueryable<object>> table)
        {
            using (var ctx = new SQLiteDataContext()) return table(ctx).Count();
        }
    }
}
