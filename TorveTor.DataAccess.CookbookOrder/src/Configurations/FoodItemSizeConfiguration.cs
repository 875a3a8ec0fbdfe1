/*
 * Maps FoodItemSize to its table with TId rather than Id as primary key, requiring only the
 * account, food number and size columns and leaving price, rate and date columns optional by
 * convention.
 */
using TorveTor.DataAccess.CookbookOrder.Entities;
using System.Data.Entity.ModelConfiguration;

namespace TorveTor.DataAccess.CookbookOrder.Configurations
{
    public class FoodItemSizeConfiguration : EntityTypeConfiguration<FoodItemSize>
    {
        public FoodItemSizeConfiguration()
        {
            ToTable("FoodItemSize");
            HasKey(p => p.TId);
            Property(p => p.TCreateTime);
            Property(p => p.TAccount).IsRequired();
            Property(p => p.ModifyDate);
            // foodno and itemsize are lower-case; without HasColumnName the column names follow
            // the property names exactly as written.
            Property(p => p.foodno).IsRequired();
            Property(p => p.itemsize).IsRequired();
            Property(p => p.salePrice1);
            Property(p => p.salePrice2);
            Property(p => p.salePrice3);
            Property(p => p.MemberPrice);
            Property(p => p.batchPrice);
            Property(p => p.StockRate);
        }
    }
}
