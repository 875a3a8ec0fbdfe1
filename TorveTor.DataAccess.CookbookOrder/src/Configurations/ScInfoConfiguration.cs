/*
 * Maps ScInfo to the ScInfo table under Entity Framework 6, keyed on Id. TId, PName, TAccount and
 * WarehouseId are required, while PValue and Remark keep the nullability of their types.
 */
using TorveTor.DataAccess.CookbookOrder.Entities;
using System.Data.Entity.ModelConfiguration;

namespace TorveTor.DataAccess.CookbookOrder.Configurations
{
    public class ScInfoConfiguration: EntityTypeConfiguration<ScInfo>
    {
        public ScInfoConfiguration()
        {
            ToTable("ScInfo");
            HasKey(p => p.Id);
            Property(p => p.TId).IsRequired();
            Property(p => p.PName).IsRequired();
            Property(p => p.PValue);
            Property(p => p.Remark);
            Property(p => p.TAccount).IsRequired();
            Property(p => p.WarehouseId).IsRequired();
        }
    }
}
