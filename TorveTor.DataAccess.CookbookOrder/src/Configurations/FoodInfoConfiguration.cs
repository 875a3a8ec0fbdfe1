/*
 * Maps the FoodInfo entity onto the FoodInfo table with Id as primary key. A large set of flag,
 * code, name and printer columns are marked required, while price, rate, quantity, cycle and date
 * columns are left to convention. No relationships, lengths or column types are set here, so those
 * come from EF conventions and the entity's property types.
 */
using TorveTor.DataAccess.CookbookOrder.Entities;
using System.Data.Entity.ModelConfiguration;

namespace TorveTor.DataAccess.CookbookOrder.Configurations
{
    public class FoodInfoConfiguration : EntityTypeConfiguration<FoodInfo>
    {
        public FoodInfoConfiguration()
        {
            ToTable("FoodInfo");
            // The key is Id only; FoodNo and ItemNo are required but not unique under this
            // mapping, so the model does not reject duplicates.
            HasKey(p => p.Id);
            Property(p => p.Account).IsRequired();
            // Bare Property calls like this leave nullability to the CLR type: a nullable number
            // or DateTime? stays optional, a non-nullable value type is required anyway, and a
            // string stays nullable.
            Property(p => p.ArriveCycle);
            Property(p => p.BalPluNo).IsRequired();
            Property(p => p.BatAmt);
            Property(p => p.BatchPrice);
            Property(p => p.BatStyle).IsRequired();
            Property(p => p.BrandNo).IsRequired();
            Property(p => p.BuyCycle);
            Property(p => p.CanOrderFlag).IsRequired();
            Property(p => p.CanScoreFlag).IsRequired();
            Property(p => p.CanSellDay);
            Property(p => p.CanStockFlag).IsRequired();
            Property(p => p.CatNo).IsRequired();
            Property(p => p.ChangepxFlag).IsRequired();
            Property(p => p.CostPrice);
            // CreateDate, CreateTime and ModifyDate are optional here, unlike in FoodBCat and
            // FoodSCat, where the same names are required.
            Property(p => p.CreateDate);
            Property(p => p.CreateTime);
            Property(p => p.CurrpriceFlag);
            Property(p => p.DCAmt);
            Property(p => p.DCFlag).IsRequired();
            Property(p => p.DeliveryTax);
            Property(p => p.DisableFlag).IsRequired();
            Property(p => p.DiscFlag).IsRequired();
            Property(p => p.FColor);
            Property(p => p.FIndex);
            Property(p => p.FlagGroup).IsRequired();
            Property(p => p.FoodName).IsRequired();
            Property(p => p.FoodNo).IsRequired();
            Property(p => p.FoodSubName).IsRequired();
            Property(p => p.FoodType).IsRequired();
            Property(p => p.Grade).IsRequired();
            // Id_local is optional in this table, whereas FoodBCat and FoodSCat require it.
            Property(p => p.Id_local);
            Property(p => p.ItemNo).IsRequired();
            Property(p => p.ItemSize).IsRequired();
            Property(p => p.KitSolution).IsRequired();
            Property(p => p.LyRate);
            Property(p => p.MemberPrice);
            Property(p => p.ModifyDate);
            Property(p => p.NewfoodFlag).IsRequired();
            Property(p => p.OrderUnit).IsRequired();
            Property(p => p.OrdFull);
            Property(p => p.OrdPack);
            Property(p => p.OrdPoint);
            // All three printer name columns are required, so under EF6 validation a null in any
            // of them makes SaveChanges throw; callers must set each one before saving.
            Property(p => p.PrinterName).IsRequired();
            Property(p => p.PrinterNameExt1).IsRequired();
            Property(p => p.PrinterNameExt2).IsRequired();
            Property(p => p.PrintFlag).IsRequired();
            Property(p => p.PrintKitAndKC).IsRequired();
            Property(p => p.ProductArea).IsRequired();
            Property(p => p.ProductProp).IsRequired();
            Property(p => p.PurchaseTax).IsRequired();
            Property(p => p.Remark).IsRequired();
            Property(p => p.SalePrice1);
            Property(p => p.SalePrice2);
            Property(p => p.SalePrice3);
            Property(p => p.ScoreRate);
            Property(p => p.SpellName).IsRequired();
            Property(p => p.StockSolution).IsRequired();
            Property(p => p.Supno).IsRequired();
            Property(p => p.TcFlag).IsRequired();
            Property(p => p.TcRate);
            Property(p => p.TId).IsRequired();
            Property(p => p.TXAmt);
            Property(p => p.TXFlag).IsRequired();
            Property(p => p.UnitNo).IsRequired();
            Property(p => p.WarehouseID).IsRequired();
            Property(p => p.YSWarehouseNo).IsRequired();
        }
    }
}
