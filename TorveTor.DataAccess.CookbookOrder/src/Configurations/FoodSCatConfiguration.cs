/*
 * Maps FoodSCat to its table keyed on Id, with every other listed column required. It mirrors
 * FoodBCat and adds the discount flag, the view row and column, and the SCat name and number.
 */
using TorveTor.DataAccess.CookbookOrder.Entities;
using System.Data.Entity.ModelConfiguration;

namespace TorveTor.DataAccess.CookbookOrder.Configurations
{
    public class FoodSCatConfiguration : EntityTypeConfiguration<FoodSCat>
    {
        public FoodSCatConfiguration()
        {
            ToTable("FoodSCat");
            HasKey(p => p.Id);
            Property(p => p.Account).IsRequired();
            // BCatNo is a plain required column with no foreign key to FoodBCat configured, so EF
            // does not check that the referenced category exists.
            Property(p => p.BCatNo).IsRequired();
            Property(p => p.CanViewFlag).IsRequired();
            Property(p => p.CpViewCol).IsRequired();
            Property(p => p.CpViewFlag).IsRequired();
            Property(p => p.CpViewRow).IsRequired();
            Property(p => p.CreateDate).IsRequired();
            Property(p => p.CreateTime).IsRequired();
            Property(p => p.DisableFlag).IsRequired();
            Property(p => p.DiscFlag).IsRequired();
            Property(p => p.FIndex).IsRequired();
            Property(p => p.Id_local).IsRequired();
            Property(p => p.ModifyDate).IsRequired();
            Property(p => p.Remark).IsRequired();
            Property(p => p.SCatName).IsRequired();
            Property(p => p.SCatNo).IsRequired();
            Property(p => p.TId).IsRequired();
        }
    }
}
