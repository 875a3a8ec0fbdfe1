/*
 * Builds a separate Code First model listing the entity types, then registers a SQLite.CodeFirst
 * initializer for SQLiteDataContext. That initializer creates the database schema from this model
 * only when the database does not exist yet. SQLiteDataContext's static constructor also registers
 * an initializer for the same context type, and EF keeps only the last one registered. So whether
 * this one or the migration initializer takes effect depends on which call runs later.
 */
using System.Data.Entity;
using TorveTor.DataAccess.CookbookOrder.Entities;
using SQLite.CodeFirst;

namespace TorveTor.DataAccess.CookbookOrder
{
    public class DbInitializer
    {
        /// <summary>
        /// Registers the initializer but does not touch the database. EF runs the initializer the
        /// first time a SQLiteDataContext is used, so this must be called before then to have any
        /// effect.
        /// </summary>
        public void Initializer()
        {
            // This builder is independent of the one EF passes to
            // SQLiteDataContext.OnModelCreating. Conventions removed there, such as table
            // pluralizing, are not removed here, and an entity type missing from this list gets no
            // table when the schema is created this way.
            DbModelBuilder modelBuilder = new DbModelBuilder();
            modelBuilder.Entity<User>();
            modelBuilder.Entity<PosInfo>();
            modelBuilder.Entity<PosRoomInfo>();
            modelBuilder.Entity<PosDeskInfo>();
            modelBuilder.Entity<PosDeskCat>();
            modelBuilder.Entity<WareHouse>();
            modelBuilder.Entity<PosTranFlowHD>();
            modelBuilder.Entity<PosTranPayHD>();
            modelBuilder.Entity<BasicFlowRule>();
            modelBuilder.Entity<FoodInfo>();
            modelBuilder.Entity<FoodBCat>();
            modelBuilder.Entity<FoodSCat>();
            modelBuilder.Entity<TasteReason>();
            modelBuilder.Entity<TasteReasonCat>();
            modelBuilder.Entity<Payment>();
            modelBuilder.Entity<ScInfo>();
            modelBuilder.Entity<PosTranflow>();
            modelBuilder.Entity<PosTranpay>();
            modelBuilder.Entity<PosFoodPicDef>();
            modelBuilder.Entity<CodeInfo>();
            modelBuilder.Entity<TranLog>();
            modelBuilder.Entity<Unit>();
            modelBuilder.Entity<Shift>();
            modelBuilder.Entity<KitPrtInfo>();
            modelBuilder.Entity<PosBill>();
            modelBuilder.Entity<FoodDisable>();
            modelBuilder.Entity<HostInfo>();
            modelBuilder.Entity<SysLog>();
            modelBuilder.Entity<MbInfo>();
            modelBuilder.Entity<MbCard>();
            modelBuilder.Entity<MbType>();
            modelBuilder.Entity<MbCardFlow>();
            modelBuilder.Entity<MbInfoLog>();
            modelBuilder.Entity<SendMaster>();
            modelBuilder.Entity<SendMaster>();
            modelBuilder.Entity<OrdDetail>();
            modelBuilder.Entity<OrdPayDetail>();
            modelBuilder.Entity<OrdMaster>();
            modelBuilder.Entity<SysNotice>();
            modelBuilder.Entity<SysInfo>();
            modelBuilder.Entity<KitDetail>();
            modelBuilder.Entity<KitMaster>();
            modelBuilder.Entity<TsPosInfo>();
            modelBuilder.Entity<TorveTor.Core.Common.Pay.Model.DradaRo.TsSysInfo>();
            modelBuilder.Entity<PosTranOrder>();
            modelBuilder.Entity<SPPrice>();
            modelBuilder.Entity<SoluDetail>();
            modelBuilder.Entity<TsGroups>();
            modelBuilder.Entity<FoodSuit>();
            modelBuilder.Entity<FoodSuitExt>();
            modelBuilder.Entity<FoodTaste>();
            // The model builder is passed in unbuilt. The initializer builds the schema from it
            // when the database file is missing, and leaves an existing database alone.
            Database.SetInitializer<SQLiteDataContext>(new SqliteCreateDatabaseIfNotExists<SQLiteDataContext>(modelBuilder));
        }
    }
}
