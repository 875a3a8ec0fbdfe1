/*
 * Maps the Payment entity to the Payment table with Id as the primary key, while TId is kept as an
 * ordinary column.
 */
using TorveTor.DataAccess.CookbookOrder.Entities;
using System.Data.Entity.ModelConfiguration;
namespace TorveTor.DataAccess.CookbookOrder.Configurations
{
    public class PaymentConfiguration : EntityTypeConfiguration<Payment>
    {
        public PaymentConfiguration()
        {
            ToTable("Payment");
            HasKey(p => p.Id);
            // IsRequired makes TId, NetPay, PayName, PayNo and PayStatus non-nullable columns. For
            // reference-type properties, Entity Framework validation rejects null on save; the
            // other columns follow convention.
            Property(p => p.TId).IsRequired();
            Property(p => p.CreateDate);
            Property(p => p.FlagGroup);
            Property(p => p.LQAmt);
            Property(p => p.ModifyDate);
            Property(p => p.NetPay).IsRequired();
            Property(p => p.PayName).IsRequired();
            Property(p => p.PayNo).IsRequired();
            Property(p => p.PayStatus).IsRequired();
            Property(p => p.PDiscRate);
            Property(p => p.Remark);
            Property(p => p.ScoreRate);
            Property(p => p.TAccount);
            Property(p => p.TId_local);
        }
    }
}
