/*
 * Maps the FoodSuitExt entity for Entity Framework 6: its table takes the class name, Id is the
 * primary key, and each of the other configured properties becomes a non-nullable column.
 */
using TorveTor.DataAccess.CookbookOrder.Entities;
using System.Data.Entity.ModelConfiguration;

namespace TorveTor.DataAccess.CookbookOrder.Configurations
{
    public class FoodSuitExtConfiguration : EntityTypeConfiguration<FoodSuitExt>
    {
        public FoodSuitExtConfiguration()
        {
            ToTable(nameof(FoodSuitExt));
            HasKey(p => p.Id);
            // A null in any of these required columns is rejected when changes are saved.
            Property(p => p.Account).IsRequired();
            Property(p => p.ChangeAmt).IsRequired();
            Property(p => p.ChangeFoodNo).IsRequired();
            Property(p => p.FoodNo).IsRequired();
            Property(p => p.SuitNo).IsRequired();
            Property(p => p.TId).IsRequired();
            Property(p => p.TId_local).IsRequired();
            Property(p => p.YSWarehouseNo).IsRequired();
        }
    }
}
