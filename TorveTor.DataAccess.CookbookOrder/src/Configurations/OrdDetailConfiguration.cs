/*
 * Maps the OrdDetail entity to the OrdDetail table for Entity Framework 6, with TId as the primary
 * key. The mapping takes effect only once an instance is added to a DbModelBuilder's
 * configurations, for example from a context's OnModelCreating.
 */
using TorveTor.DataAccess.CookbookOrder.Entities;
using System.Data.Entity.ModelConfiguration;
namespace TorveTor.DataAccess.CookbookOrder.Configurations
{
    public class OrdDetailConfiguration : EntityTypeConfiguration<OrdDetail>
    {
        public OrdDetailConfiguration()
        {
            ToTable("OrdDetail");
            HasKey(p => p.TId);
            Property(p => p.TId);
            Property(p => p.FlowNo);
            Property(p => p.FoodName);
            Property(p => p.FoodNo);
            Property(p => p.FoodType);
            Property(p => p.ItemSeq);
            Property(p => p.ItemSize);
            Property(p => p.SalePrice);
            Property(p => p.SaleQty);
            Property(p => p.SkuNo);
            Property(p => p.TasteDef);
            Property(p => p.TasteManual);
            Property(p => p.WmFrom);
        }
    }
}
