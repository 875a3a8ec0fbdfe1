/*
 * Maps the PosDeskCat entity to the PosDeskCat table, keyed on Id, with TId as a separate required
 * column. Account, the name and number, WarehouseId, Remark and the Low, Over, Service, QueMark
 * and SalePriceSet settings are required. The amounts, person counts, StartMin, OverMin, TimeUnit,
 * the dates and Id_local are left to convention, so they may be null when their types allow it.
 */
using TorveTor.DataAccess.CookbookOrder.Entities;
using System.Data.Entity.ModelConfiguration;

namespace TorveTor.DataAccess.CookbookOrder.Configurations
{
    public class PosDeskCatConfiguration : EntityTypeConfiguration<PosDeskCat>
    {
        public PosDeskCatConfiguration()
        {
            ToTable("PosDeskCat");
            HasKey(p => p.Id);
            Property(p => p.TId).IsRequired();
            Property(p => p.Account).IsRequired();
            Property(p => p.CreateDate);
            Property(p => p.DeskCatName).IsRequired();
            Property(p => p.DeskCatNo).IsRequired();
            Property(p => p.Id_local);
            Property(p => p.LowAmt);
            Property(p => p.LowSolution).IsRequired();
            Property(p => p.LowType).IsRequired();
            Property(p => p.MaxPerson);
            Property(p => p.MinPerson);
            Property(p => p.ModifyDate);
            Property(p => p.NormalAmt);
            Property(p => p.OverAmt);
            Property(p => p.OverMin);
            Property(p => p.OverType).IsRequired();
            Property(p => p.QueMark).IsRequired();
            // Remark is required here, unlike Payment's Remark, so a desk category needs a value
            // whenever the property can hold null.
            Property(p => p.Remark).IsRequired();
            Property(p => p.SalePriceSet).IsRequired();
            Property(p => p.ServiceAmt);
            Property(p => p.ServiceLow).IsRequired();
            Property(p => p.ServiceMode).IsRequired();
            Property(p => p.ServiceType).IsRequired();
            Property(p => p.StartAmt);
            Property(p => p.StartMin);
            Property(p => p.TimeUnit);
            Property(p => p.WarehouseId).IsRequired();

        }
    }
}
