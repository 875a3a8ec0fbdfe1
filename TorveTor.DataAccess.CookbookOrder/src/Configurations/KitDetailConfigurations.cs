/*
 * Maps KitDetail to its same-named table, keyed on TId, and marks the WarehouseID, flowno, itemseq
 * and tasteStr columns as non-nullable.
 */
using TorveTor.DataAccess.CookbookOrder.Entities;
using System.Data.Entity.ModelConfiguration;

namespace TorveTor.DataAccess.CookbookOrder.Configurations
{
    public class KitDetailConfigurations : EntityTypeConfiguration<KitDetail>
    {
        public KitDetailConfigurations()
        {
            ToTable(nameof(KitDetail));
            HasKey(p => p.TId);
            Property(p => p.WarehouseID).IsRequired();
            Property(p => p.flowno).IsRequired();
            Property(p => p.itemseq).IsRequired();
            // tasteStr must be non-null on every saved row.
            Property(p => p.tasteStr).IsRequired();
        }
    }
}
