/*
 * Maps PosInfo to the PosInfo table, keyed on Id. Every listed property except ModifyTime is
 * required, so a row needs a CreateTime from its first insert but may have no modification time
 * yet.
 */
using TorveTor.DataAccess.CookbookOrder.Entities;
using System.Data.Entity.ModelConfiguration;

namespace TorveTor.DataAccess.CookbookOrder.Configurations
{
    public class PosInfoConfiguration : EntityTypeConfiguration<PosInfo>
    {
        public PosInfoConfiguration()
        {
            ToTable("PosInfo");
            HasKey(p => p.Id);
            Property(p => p.Account).IsRequired();
            Property(p => p.BindPcName).IsRequired();
            Property(p => p.HkSvrFlag).IsRequired();
            Property(p => p.IpAddress).IsRequired();
            Property(p => p.PosNo).IsRequired();
            Property(p => p.UserID).IsRequired();
            Property(p => p.CreateTime).IsRequired();
            // Without IsRequired, ModifyTime's nullability follows its CLR type.
            Property(p => p.ModifyTime);
            Property(p => p.UserPass).IsRequired();
            Property(p => p.WarehouseID).IsRequired();
        }
    }
}
