/*
 * Maps TasteReasonCat to the TasteReasonCat table keyed by Id. The name, number, style, SelMulti
 * and TstCat fields are required, while Id_local, dates, colour, index and Account follow
 * convention.
 */
using TorveTor.DataAccess.CookbookOrder.Entities;
using System.Data.Entity.ModelConfiguration;

namespace TorveTor.DataAccess.CookbookOrder.Configurations
{
    public class TasteReasonCatConfiguration : EntityTypeConfiguration<TasteReasonCat>
    {
        public TasteReasonCatConfiguration()
        {
            ToTable("TasteReasonCat");

            HasKey(p => p.Id);
            // Marking a non-nullable value-type property as required matches what convention
            // already does, so the call changes the schema only where the property is a reference
            // or nullable type.
            Property(p => p.TId).IsRequired();
            Property(p => p.Id_local);
            Property(p => p.CreateDate);
            Property(p => p.FDefColor);
            Property(p => p.FIndex);
            Property(p => p.ModifyDate);
            Property(p => p.SelMulti).IsRequired();
            Property(p => p.Account);
            Property(p => p.TasteCatName).IsRequired();
            Property(p => p.TasteCatNo).IsRequired();
            Property(p => p.TasteCatStyle).IsRequired();
            Property(p => p.CreateTime);
            Property(p => p.TId).IsRequired();
            Property(p => p.TstCatStatus).IsRequired();
            Property(p => p.TstCatStock).IsRequired();
        }
    }
}
