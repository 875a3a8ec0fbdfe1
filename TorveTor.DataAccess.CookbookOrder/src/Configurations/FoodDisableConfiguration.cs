/*
 * Maps FoodDisable to its table keyed on Id, requiring the name, number, size and operator columns
 * while leaving the quantity and unit columns to EF's default nullability.
 */
using TorveTor.DataAccess.CookbookOrder.Entities;
using System.Data.Entity.ModelConfiguration;

namespace TorveTor.DataAccess.CookbookOrder.Configurations
{
    public class FoodDisableConfiguration : EntityTypeConfiguration<FoodDisable>
    {
        public FoodDisableConfiguration()
        {
            ToTable("FoodDisable");
            HasKey(p => p.Id);
            // A Property call without IsRequired adds no constraint, so nullability follows the
            // property's CLR type.
            Property(p => p.AlterQty);
            Property(p => p.FoodName).IsRequired();
            Property(p => p.FoodNo).IsRequired();
            Property(p => p.InitQty);
            Property(p => p.Itemsize).IsRequired();
            Property(p => p.LeftQty);
            Property(p => p.OperDate).IsRequired();
            Property(p => p.OperId).IsRequired();
            Property(p => p.SaleQty);
            Property(p => p.UnitName);
        }
    }
}
