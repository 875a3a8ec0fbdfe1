/*
 * Maps SoluDetail onto the SoluDetail table with Id as the primary key. No property here is marked
 * required, so each column's nullability comes from its CLR type alone.
 */
using TorveTor.DataAccess.CookbookOrder.Entities;
using System.Data.Entity.ModelConfiguration;

namespace TorveTor.DataAccess.CookbookOrder.Configurations
{
    public class SoluDetailConfiguration : EntityTypeConfiguration<SoluDetail>
    {
        public SoluDetailConfiguration()
        {
            ToTable("SoluDetail");

            HasKey(p => p.Id);
            // Naming a property with no further call changes none of the conventions, so taking
            // out such a line leaves the model unchanged.
            Property(p => p.TId);
            Property(p => p.Account);
            Property(p => p.Remark);
            Property(p => p.BTime);
            Property(p => p.EndAmt);
            Property(p => p.ETime);
            Property(p => p.GiftType);
            Property(p => p.KeyNo);
            Property(p => p.KitPrt1);
            Property(p => p.KitPrt2);
            Property(p => p.KitPrt3);
            Property(p => p.KitPrtKc);
            Property(p => p.Remark);
            Property(p => p.SoluAmt);
            Property(p => p.SoluItem);
            Property(p => p.SoluNo);
            Property(p => p.SoluType);
            Property(p => p.StartAmt);
            Property(p => p.WarehouseId);
        }
    }
}
