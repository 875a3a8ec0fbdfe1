/*
 * Maps the FoodBCat entity to a table of the same name, with Id as primary key and every other
 * listed column marked non-nullable. The mapping only takes effect once an instance is added to a
 * DbModelBuilder's configurations.
 */
using TorveTor.DataAccess.CookbookOrder.Entities;
using System.Data.Entity.ModelConfiguration;

namespace TorveTor.DataAccess.CookbookOrder.Configurations
{
    public class FoodBCatConfiguration : EntityTypeConfiguration<FoodBCat>
    {
        public FoodBCatConfiguration()
        {
            ToTable("FoodBCat");
            // Id alone is the key, so TId and Id_local, though required, get no uniqueness
            // constraint from this mapping.
            HasKey(p => p.Id);
            Property(p => p.Account).IsRequired();
            Property(p => p.BCatName).IsRequired();
            Property(p => p.BCatNo).IsRequired();
            Property(p => p.CanViewFlag).IsRequired();
            Property(p => p.CpViewFlag).IsRequired();
            Property(p => p.CreateDate).IsRequired();
            Property(p => p.CreateTime).IsRequired();
            Property(p => p.DisableFlag).IsRequired();
            Property(p => p.FIndex).IsRequired();
            Property(p => p.Id_local).IsRequired();
            Property(p => p.ModifyDate).IsRequired();
            Property(p => p.Remark).IsRequired();
            Property(p => p.TId).IsRequired();
        }
    }
}
