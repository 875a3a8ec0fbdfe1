/*
 * Sets up the EF6 mapping for MbInfoLog: the table is named after the class, the key is Id, TId,
 * Account and WarehouseID are required, and the remaining log columns are registered without extra
 * facets.
 */
using TorveTor.DataAccess.CookbookOrder.Entities;
using System.Data.Entity.ModelConfiguration;

namespace TorveTor.DataAccess.CookbookOrder.Configurations
{
    public class MbInfoLogConfiguration : EntityTypeConfiguration<MbInfoLog>
    {
        public MbInfoLogConfiguration()
            : base()
        {
            // Renaming MbInfoLog renames the mapped table too, since nameof supplies the name.
            ToTable(nameof(MbInfoLog));
            HasKey(p => p.Id);

            Property(p => p.TId).IsRequired();
            Property(p => p.Account).IsRequired();
            Property(p => p.WarehouseID).IsRequired();

            // Remaining Properties
            Property(p => p.MbExt);
            Property(p => p.MbNo);
            Property(p => p.MbRemark);
            Property(p => p.MbState);
            Property(p => p.Operdate);
            Property(p => p.OperID);
            Property(p => p.UploadStatus);
            Property(p => p.TId_local);
        }
    }
}
