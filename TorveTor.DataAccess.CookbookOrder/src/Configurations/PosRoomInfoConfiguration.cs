/*
 * Maps PosRoomInfo to the PosRoomInfo table, keyed on Id. All listed properties except Id_local
 * are required, and this includes both CreateDate and ModifyDate.
 */
using TorveTor.DataAccess.CookbookOrder.Entities;
using System.Data.Entity.ModelConfiguration;

namespace TorveTor.DataAccess.CookbookOrder.Configurations
{
    public class PosRoomInfoConfiguration : EntityTypeConfiguration<PosRoomInfo>
    {
        public PosRoomInfoConfiguration()
        {
            ToTable("PosRoomInfo");
            HasKey(p => p.Id);
            Property(p => p.TId).IsRequired();
            Property(p => p.Account).IsRequired();
            // Id_local has no IsRequired, so its nullability follows its CLR type.
            Property(p => p.Id_local);
            Property(p => p.PrinterName).IsRequired();
            Property(p => p.Remark).IsRequired();
            Property(p => p.RoomName).IsRequired();
            Property(p => p.WarehouseId).IsRequired();
            Property(p => p.CreateDate).IsRequired();
            Property(p => p.ModifyDate).IsRequired();
        }
    }
}
