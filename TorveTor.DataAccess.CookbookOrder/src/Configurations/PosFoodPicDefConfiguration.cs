/*
 * Maps PosFoodPicDef to the PosFoodPicDef table with Id as the key. Every other property
 * configured here is marked required, so none of these picture, text or path columns may be stored
 * as null.
 */
using TorveTor.DataAccess.CookbookOrder.Entities;
using System.Data.Entity.ModelConfiguration;

namespace TorveTor.DataAccess.CookbookOrder.Configurations
{
    public class PosFoodPicDefConfiguration : EntityTypeConfiguration<PosFoodPicDef>
    {
        public PosFoodPicDefConfiguration()
        {
            ToTable("PosFoodPicDef");
            // Id gets no IsRequired call of its own, because a key column is already non-nullable.
            HasKey(p => p.Id);
            Property(p => p.TId).IsRequired();
            Property(p => p.TId_local).IsRequired();
            Property(p => p.Account).IsRequired();
            Property(p => p.FoodBigPic).IsRequired();
            Property(p => p.Foodno).IsRequired();
            Property(p => p.FoodSmPic).IsRequired();
            Property(p => p.FoodText).IsRequired();
            Property(p => p.JdPic).IsRequired();
            Property(p => p.PicCrc).IsRequired();
            Property(p => p.PicPath).IsRequired();
            Property(p => p.ResType).IsRequired();
            // YSWarehouseNo is the last required column.
            Property(p => p.YSWarehouseNo).IsRequired();
        }
    }
}
