/*
 * Maps TasteReason to the TasteReason table keyed by Id.
 */
using TorveTor.DataAccess.CookbookOrder.Entities;
using System.Data.Entity.ModelConfiguration;

namespace TorveTor.DataAccess.CookbookOrder.Configurations
{
    public class TasteReasonConfiguration : EntityTypeConfiguration<TasteReason>
    {
        public TasteReasonConfiguration()
        {
            ToTable("TasteReason");

            HasKey(p => p.Id);
            Property(p => p.TId).IsRequired();
            Property(p => p.Id_local);
            Property(p => p.CreateDate);
            // AmtStyle, QtyStyle, Remark, TasteCatno, TasteName and TasteNo are required, so a
            // save fails validation if any of them is a null reference-typed value. ReasonAmt,
            // Account and the date fields follow convention.
            Property(p => p.AmtStyle).IsRequired();
            Property(p => p.ModifyDate);
            Property(p => p.QtyStyle).IsRequired();
            Property(p => p.ReasonAmt);
            Property(p => p.Remark).IsRequired();
            Property(p => p.Account);
            Property(p => p.TasteCatno).IsRequired();
            Property(p => p.TasteName).IsRequired();
            Property(p => p.TasteNo).IsRequired();
            Property(p => p.CreateTime);
        }
    }
}
