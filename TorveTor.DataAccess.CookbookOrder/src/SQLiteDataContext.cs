/*
 * EF6 DbContext over a SQLite database, with one DbSet per entity table. The static constructor
 * creates one process-wide ReaderWriterLock and registers a migrate-to-latest initializer.
 * Instance() takes that lock as a writer before it builds a context from the configured connection
 * string, and the class's own Dispose releases it. So each context from Instance() must be
 * disposed on the thread that created it, since ReaderWriterLock locks belong to the thread that
 * takes them.
 */
using System;
using System.Data.Entity;
using System.Data.Entity.ModelConfiguration.Conventions;
using System.Threading;
using CyvaVel.Core.Logger;
using TorveTor.Core.Common;
using TorveTor.DataAccess.CookbookOrder.Entities;

namespace TorveTor.DataAccess.CookbookOrder
{
    public partial class SQLiteDataContext : DbContext, IDisposable
    {
        /// <summary>
        /// Shared by every context instance. It serializes only contexts obtained through
        /// Instance() inside this process, not other processes using the same database file.
        /// </summary>
        private static ReaderWriterLock writerLock;

        public DbSet<User> UserTable { get; set; }
        public DbSet<PosInfo> PosInfoTable { get; set; }
        public DbSet<PosRoomInfo> PosRoomInfoTable { get; set; }
        public DbSet<PosDeskInfo> PosDeskInfoTable { get; set; }
        public DbSet<PosDeskCat> PosDeskCatTable { get; set; }
        public DbSet<WareHouse> WareHouseTable { get; set; }
        public DbSet<PosTranFlowHD> PosTranFlowHDTable { get; set; }
        public DbSet<PosTranPayHD> PosTranPayHDTable { get; set; }
        public DbSet<BasicFlowRule> BasicFlowRuleTable { get; set; }
        public DbSet<FoodInfo> FoodInfoTable { get; set; }
        public DbSet<FoodItemSize> FoodItemSizeTable { get; set; }
        public DbSet<FoodBCat> FoodBCatTable { get; set; }
        public DbSet<FoodSCat> FoodSCatTable { get; set; }
        public DbSet<TasteReason> TasteReasonTable { get; set; }
        public DbSet<TasteReasonCat> TasteReasonCatTable { get; set; }
        public DbSet<Payment> PaymentTable { get; set; }
        public DbSet<ScInfo> ScInfoTable { get; set; }
        public DbSet<PosTranpay> PosTranpayTable { get; set; }
        public DbSet<PosTranflow> PosTranflowTable { get; set; }
        public DbSet<PosFoodPicDef> PosFoodPicDefTable { get; set; }
        public DbSet<CodeInfo> CodeInfoTable { get; set; }
        public DbSet<TranLog> TranLogTable { get; set; }
        public DbSet<Unit> UnitTable { get; set; }
        public DbSet<KitPrtInfo> KitPrtInfoTable { get; set; }
        public DbSet<PosBill> PosBillTable { get; set; }
        public DbSet<Shift> ShiftTable { get; set; }
        public DbSet<FoodDisable> FoodDisableTable { get; set; }
        public DbSet<FoodSuit> FoodSuitTable { get; set; }
        public DbSet<FoodSuitExt> FoodSuitExtTable { get; set; }
        public DbSet<FoodTaste> FoodTasteTable { get; set; }
        public DbSet<HostInfo> HostInfoTable { get; set; }
        public DbSet<SysLog> SysLogTable { get; set; }
        public DbSet<MbInfo> MbInfoTable { get; set; }
        public DbSet<MbType> MbTypeTable { get; set; }
        public DbSet<MbCard> MbCardTable { get; set; }
        public DbSet<MbCardFlow> MbCardFlowTable { get; set; }
        public DbSet<MbInfoLog> MbInfoLogTable { get; set; }
        public DbSet<SendDetail> SendDetailTable { get; set; }
        public DbSet<SendMaster> SendMasterTable { get; set; }
        public DbSet<OrdMaster> OrdMasterTable { get; set; }
        public DbSet<OrdPayDetail> OrdPayDetailTable { get; set; }
        public DbSet<OrdDetail> OrdDetailTable { get; set; }
        public DbSet<SysNotice> SysNoticeTable { get; set; }
        public DbSet<SysInfo> SysInfoTable { get; set; }
        public DbSet<KitDetail> KitDetail { get; set; }
        public DbSet<KitMaster> KitMaster { get; set; }
        public DbSet<TsPosInfo> TsPosInfoTable { get; set; }
        public DbSet<TSSysInfo> TSSysInfoTable { get; set; }
        public DbSet<SPPrice> SpPriceTable { get; set; }
        public DbSet<PosTranOrder> PosTranOrderTable { get; set; }
        public DbSet<SoluDetail> SoluDetailTable { get; set; }
        public DbSet<TsGroups> TsGroupsTable { get; set; }

        /// <summary>
        /// EF calls this once per AppDomain when it first builds the model for this context type.
        /// </summary>
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            base.OnModelCreating(modelBuilder);
            // Without this, EF would map entities lacking a [Table] attribute to pluralized table
            // names.
            modelBuilder.Conventions.Remove<PluralizingTableNameConvention>();
            // Picks up any EntityTypeConfiguration classes defined in this assembly, so mapping
            // overrides there apply on top of the data annotations.
            modelBuilder.Configurations.AddFromAssembly(typeof(SQLiteDataContext).Assembly);
        }

        static SQLiteDataContext()
        {
            writerLock = new ReaderWriterLock();
            // The true argument makes the migrator use the connection of the context being
            // initialized instead of a default connection. Migrations use
            // ContextMigrationConfiguration, so automatic migrations may drop columns.
            Database.SetInitializer<SQLiteDataContext>(new MigrateDatabaseToLatestVersion<SQLiteDataContext, ContextMigrationConfiguration>(true));
        }

        /// <summary>
        /// Uses the connection string named "sqlite" from the application config. CommandTimeout is
        /// in seconds, so 3000 means 50 minutes per command.
        /// </summary>
        public SQLiteDataContext() : base("name = sqlite")
        {
            Database.CommandTimeout = 3000;
        }

        /// <summary>
        /// Takes a raw connection string and sets no command timeout itself. Instance() sets one
        /// through an object initializer.
        /// </summary>
        internal SQLiteDataContext(string connectionStr) : base(connectionStr)
        {
        }

        /// <summary>
        /// Waits up to 3000 ms for the writer lock. If the lock times out or construction fails, it
        /// logs the error and returns null, so callers must check for null. On success the lock
        /// stays held until Dispose() is called on the returned context.
        /// </summary>
        public static SQLiteDataContext Instance()
        {
            try
            {
                writerLock.AcquireWriterLock(3000);
                return new SQLiteDataContext(ValvovanConfiguration.SqliteDb) { Database = { CommandTimeout = 3000 } };
            }
            catch (Exception ex)
            {
                Log.Write(string.Format("服务器异常， 系统信息：{0}\r\n详细信息：{1}", (ex.InnerException ?? ex).Message, ex.StackTrace), MessageType.Error);
                // Releases the lock only if this thread holds it, which covers a constructor
                // failure after a successful acquire. A timed-out acquire leaves nothing to
                // release.
                if (writerLock.IsWriterLockHeld)
                {
                    writerLock.ReleaseWriterLock();
                }
                return null;
            }
        }

        /// <summary>
        /// The finalizer runs on the finalizer thread and does not release the writer lock. Only
        /// Dispose() does, so an undisposed context from Instance() keeps the lock held.
        /// </summary>
        ~SQLiteDataContext()
        {
            Dispose(false);
        }

        /// <summary>
        /// Hides DbContext.Dispose. Because the class lists IDisposable again, a using block calls
        /// this version. A call made through a DbContext-typed reference reaches the base method
        /// and skips releasing the lock.
        /// </summary>
        public new void Dispose()
        {
            // ReleaseLock drops every writer acquisition the thread holds, whatever the nesting
            // count. If the same thread got two contexts from Instance(), disposing one also
            // releases the lock for the other.
            writerLock.ReleaseLock();
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
