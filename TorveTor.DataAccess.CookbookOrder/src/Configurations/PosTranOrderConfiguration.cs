/*
 * Maps the PosTranOrder entity to the PosTranOrder table with Id as its key, and marks every
 * configured column except TotalAmt as required, so those columns cannot hold null.
 */
using System.Data.Entity.ModelConfiguration;
using TorveTor.DataAccess.CookbookOrder.Entities;

namespace TorveTor.DataAccess.CookbookOrder.Configurations
{
    public class PosTranOrderConfiguration:EntityTypeConfiguration<PosTranOrder>
    {
        public PosTranOrderConfiguration()
        {
            ToTable("PosTranOrder");
            HasKey(p => p.Id);
            Property(p => p.TId).IsRequired();
            Property(p => p.Account).IsRequired();
            // Without IsRequired, TotalAmt follows EF's default nullability for its type.
            Property(p => p.TotalAmt);
            Property(p => p.WarehouseID).IsRequired();
            Property(p => p.TranFlowNo).IsRequired();
            Property(p => p.Remark).IsRequired();
            Property(p => p.Status).IsRequired();
            Property(p => p.CreateTime).IsRequired();
        }
    }
}
