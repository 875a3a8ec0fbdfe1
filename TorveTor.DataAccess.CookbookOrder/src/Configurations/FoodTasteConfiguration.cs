/*
 * Maps FoodTaste to a table of the same name, keyed on TId rather than on an Id column.
 */
using TorveTor.DataAccess.CookbookOrder.Entities;
using System.Data.Entity.ModelConfiguration;

namespace TorveTor.DataAccess.CookbookOrder.Configurations
{
    public class FoodTasteConfiguration : EntityTypeConfiguration<FoodTaste>
    {
        public FoodTasteConfiguration()
        {
            ToTable(nameof(FoodTaste));
            HasKey(p => p.TId);
            Property(p => p.TAccount).IsRequired();
            Property(p => p.foodno).IsRequired();
            Property(p => p.TasteNo).IsRequired();
            // TasteAmt and TId_local are listed without IsRequired, so their nullability follows
            // their CLR types.
            Property(p => p.TasteAmt);
            Property(p => p.TId_local);
            Property(p => p.YSWarehouseNo).IsRequired();
        }
    }
}
