/*
 * Checks that the program's SQLite context creates its database once and can extend an older one.
 * Each test points the AppDomain's DataDirectory at a fresh temporary folder in the constructor
 * and restores the previous value in Dispose, so every context the test opens works on its own
 * pos.db. The first test initializes the context twice and checks tables, migration history and
 * rows. The second lays down an older schema through a nested older context and its migration
 * configuration, then lets the current context migrate over it.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Data.Entity;
using System.Data.Entity.Core.Metadata.Edm;
using System.Data.Entity.Infrastructure;
using System.Data.Entity.Migrations;
using System.Data.SQLite.EF6.Migrations;
using System.IO;
using System.Linq;
using TorveTor.DataAccess.CookbookOrder;
using TorveTor.DataAccess.CookbookOrder.Entities;
using Xunit;

namespace TorveTor.Tests
{
    /// <summary>
    /// The "sqlite" connection string points at |DataDirectory|pos.db; each test gets its own folder.
    /// Tests that set DataDirectory share this collection so they don't run at the same time.
    /// </summary>
    [Collection("Database")]
    public class DatabaseTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so each test gets a new GUID-named folder.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "posdb-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Field initializers run before the constructor body, so this holds the value from before
        /// the constructor changes it; Dispose puts it back.
        /// </summary>
        private readonly object previous = AppDomain.CurrentDomain.GetData("DataDirectory");

        public DatabaseTests()
        {
            Directory.CreateDirectory(dir);
            AppDomain.CurrentDomain.SetData("DataDirectory", dir);
        }

        public void Dispose()
        {
            AppDomain.CurrentDomain.SetData("DataDirectory", previous);
            Directory.Delete(dir, true);
        }

        /// <summary>
        /// The migration history table gets a row for each applied migration, so the count shows
        /// whether initializing added one.
        /// </summary>
        private static long HistoryRows(SQLiteDataContext ctx) => ctx.Database.SqlQuery<long>("SELECT count(*) FROM \"__MigrationHistory\"").Single();

        [Fact]
        public void ContextCreatesItsDatabaseOnceAndKeepsRows()
        {
            int id;
            using (var ctx = new SQLiteDataContext())
            {
                // Runs the context's own initializer (automatic migrations) on the empty folder.
                ctx.Database.Initialize(true);
                Assert.True(File.Exists(Path.Combine(dir, "pos.db")));
                // Reads the table names of the store model from EF's metadata, one per entity set;
                // Distinct keeps a table shared by several sets from being counted twice.
                var tables = ((IObjectContextAdapter)ctx).ObjectContext.MetadataWorkspace
                    .GetItems<EntityContainer>(DataSpace.SSpace).Single().BaseEntitySets.Select(s => s.Table).ToList();
                Assert.Equal(52, tables.Distinct().Count());
                var existing = ctx.Database.SqlQuery<string>("SELECT name FROM sqlite_master WHERE type = 'table'").ToList();
                // Except leaves the mapped tables, plus the history table, that SQLite lacks, so
                // an empty result means every one was created.
                Assert.Empty(tables.Concat(new[] { "__MigrationHistory" }).Except(existing));

                // Only this unit has CreateTime set; the second leaves it unset.
                ctx.UnitTable.Add(new Unit { TId = 7, Unitno = "01", Unitname = "份", Remark = "", CreateTime = new DateTime(2024, 5, 6, 7, 8, 9) });
                var unit = new Unit { TId = 8, Unitno = "02", Unitname = "瓶", Remark = "r" };
                ctx.UnitTable.Add(unit);
                ctx.SaveChanges();
                // SaveChanges writes the key the database generated back onto the entity, so the
                // id can be compared after reopening.
                id = unit.Id;
                Assert.True(id > 1);
            }
            using (var ctx = new SQLiteDataContext())
            {
                // Initializing again on the existing file must not add a migration, which the
                // single history row below confirms.
                ctx.Database.Initialize(true);
                Assert.Equal(1, HistoryRows(ctx));
                var units = ctx.UnitTable.OrderBy(u => u.Id).ToList();
                Assert.Equal(new[] { "份", "瓶" }, units.Select(u => u.Unitname));
                Assert.Equal(new DateTime(2024, 5, 6, 7, 8, 9), units[0].CreateTime);
                Assert.Equal(id, units[1].Id);
                Assert.Equal(8, units[1].TId);
            }
        }

        [Fact]
        public void ContextExtendsAnOlderDatabase()
        {
            // An earlier version of the program that knew only a smaller Unit table.
            new DbMigrator(new OldVersion.OldConfiguration()).Update();
            using (var old = new OldVersion.OldContext())
            {
                old.UnitTable.Add(new OldVersion.Unit { TId = 3, Unitno = "09" });
                old.SaveChanges();
            }
            using (var ctx = new SQLiteDataContext())
            {
                ctx.Database.Initialize(true);
                // Two rows: the older model's migration plus the one the current context added
                // over it, rather than starting a new history.
                Assert.Equal(2, HistoryRows(ctx));
                var unit = ctx.UnitTable.Single();
                Assert.Equal("09", unit.Unitno);
                // The column the older schema lacked reads back as an empty string for the old
                // row, and CreateTime as null.
                Assert.Equal("", unit.Unitname);
                Assert.Null(unit.CreateTime);
                // A table the older version never had accepts rows after the migration, and the
                // decimal quantity round-trips.
                ctx.TranLogTable.Add(new TranLog { TranType = "T", TranReason = "", TranRemark = "", OperDate = "", FoodName = "鱼", Qty = 1.5m, UnitName = "", PosNo = "01",
                    TimeBand = "", DcTime = "", ShiftFlowNo = "", TranflowNo = "", UploadFlag = "N", WarehouseID = "W" });
                ctx.SaveChanges();
                Assert.Equal(1.5m, ctx.TranLogTable.Single().Qty);
            }
        }
    }
}

namespace TorveTor.Tests.OldVersion
{
    /// <summary>Unit as an earlier version of the program knew it (same names, fewer columns).</summary>
    public class Unit
    {
        public int Id { get; set; }
        public int TId { get; set; }
        [Required]
        public string Unitno { get; set; }
    }

    public class OldContext : DbContext
    {
        /// <summary>
        /// A null initializer keeps this context from creating or checking the database itself; its
        /// schema comes only from the DbMigrator.
        /// </summary>
        static OldContext() => Database.SetInitializer<OldContext>(null);
        /// <summary>
        /// Same named connection string, so it opens the same pos.db under the test's
        /// DataDirectory.
        /// </summary>
        public OldContext() : base("name = sqlite") { }
        public DbSet<Unit> UnitTable { get; set; }
        /// <summary>
        /// Maps to the table named Unit, where the current context later finds the row.
        /// </summary>
        protected override void OnModelCreating(DbModelBuilder modelBuilder) => modelBuilder.Entity<Unit>().ToTable("Unit");
    }

    internal class OldConfiguration : DbMigrationsConfiguration<OldContext>
    {
        public OldConfiguration()
        {
            AutomaticMigrationsEnabled = true;
            // History rows are kept per ContextKey; this value has to match the key the current
            // context's migrations use, or HistoryRows would not count 2.
            ContextKey = "TorveTor.DataAccess.CookbookOrder.ContextMigrationConfiguration";
            // The SQLite provider needs a migration SQL generator registered under its provider
            // name before DbMigrator can emit DDL.
            SetSqlGenerator("System.Data.SQLite", new SQLiteMigrationSqlGenerator());
        }
    }
}
