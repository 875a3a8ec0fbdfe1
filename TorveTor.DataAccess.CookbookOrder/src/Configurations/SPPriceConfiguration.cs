/*
 * Maps the SPPrice entity to the SPPrice table through the Entity Framework fluent API, and the
 * rules set in the constructor take effect once an instance is added to a model builder's
 * configurations. Id is the primary key, and TId, Discount and EndDate are marked required.
 */
using TorveTor.DataAccess.CookbookOrder.Entities;
using System.Data.Entity.ModelConfiguration;

namespace TorveTor.DataAccess.CookbookOrder.Configurations
{
    public class SPPriceConfiguration : EntityTypeConfiguration<SPPrice>
    {
        public SPPriceConfiguration()
        {
            ToTable("SPPrice");

            HasKey(p => p.Id);
            Property(p => p.TId).IsRequired();
            Property(p => p.Discount).IsRequired();
            Property(p => p.DtlPluNo);
            Property(p => p.EndDate).IsRequired();
            Property(p => p.EndTime);
            // Calls without IsRequired add no facet, so these columns keep their conventional
            // names, and their nullability follows each property's CLR type.
            Property(p => p.GrpID);
            Property(p => p.OldPrice);
            Property(p => p.PmSheetNo);
            Property(p => p.ProductNo);
            Property(p => p.SaleQty);
            Property(p => p.SoldQty);
            Property(p => p.SpPrice);
            Property(p => p.SpStyle);
            Property(p => p.SpType);
            Property(p => p.StartDate);
            Property(p => p.StartTime);
            Property(p => p.TAccount);
            Property(p => p.TId_local);
            Property(p => p.WarehouseID);
            Property(p => p.WeekStr);
        }
    }
}
