/*
 * Maps FoodSuit to its table keyed on Id, with all fifteen other listed columns required. Every
 * row must therefore carry Suitno, FoodNo, ItemSize, FoodQty and the create and modify fields
 * before SaveChanges.
 */
using TorveTor.DataAccess.CookbookOrder.Entities;
using System.Data.Entity.ModelConfiguration;

namespace TorveTor.DataAccess.CookbookOrder.Configurations
{
    public class FoodSuitConfiguration : EntityTypeConfiguration<FoodSuit>
    {
        public FoodSuitConfiguration()
        {
            ToTable("FoodSuit");
            HasKey(p => p.Id);
            Property(p => p.Account).IsRequired();
            Property(p => p.CreateDate).IsRequired();
            Property(p => p.CreateMan).IsRequired();
            Property(p => p.FIndex).IsRequired();
            Property(p => p.FoodNo).IsRequired();
            Property(p => p.FoodQty).IsRequired();
            Property(p => p.ForceChange).IsRequired();
            Property(p => p.ItemSize).IsRequired();
            Property(p => p.ModifyDate).IsRequired();
            Property(p => p.ModifyMan).IsRequired();
            // Suitno and FoodNo form no composite key and have no link to FoodInfo, so the model
            // does not stop duplicate or dangling entries.
            Property(p => p.Suitno).IsRequired();
            Property(p => p.CreateTime).IsRequired();
            Property(p => p.TId).IsRequired();
            Property(p => p.TId_local).IsRequired();
            Property(p => p.YSWarehouseNo).IsRequired();
        }
    }
}
