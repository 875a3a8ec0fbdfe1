/*
 * Maps TsPosInfo to the TsPosInfo table keyed by Id. Most columns, including PosNo, ParaName,
 * ParaValue and ValueNames, are required, while ParaBcat, ParaScat, ValueKeys, UploadFlag and
 * WareHouseId follow convention.
 */
using TorveTor.DataAccess.CookbookOrder.Entities;
using System.Data.Entity.ModelConfiguration;

namespace TorveTor.DataAccess.CookbookOrder.Configurations
{
    public class TsPosInfoConfiguration : EntityTypeConfiguration<TsPosInfo>
    {
        public TsPosInfoConfiguration()
        {
            ToTable("TsPosInfo");

            HasKey(p => p.Id);
            Property(p => p.TId).IsRequired();
            Property(p => p.Account).IsRequired();
            Property(p => p.DataType).IsRequired();
            Property(p => p.EditFlag).IsRequired();
            Property(p => p.ParaBcat);
            Property(p => p.ParaIndex).IsRequired();
            Property(p => p.ParaName).IsRequired();
            Property(p => p.ParaNameCn).IsRequired();
            Property(p => p.ParaScat);
            Property(p => p.ParaSys).IsRequired();
            Property(p => p.ParaValue).IsRequired();
            // Each IsRequired sets the column as non-nullable, so a schema created from this model
            // also rejects NULL for these fields at the database level, not only in EF validation.
            Property(p => p.PosNo).IsRequired();
            Property(p => p.Remark).IsRequired();
            Property(p => p.ValueKeys);
            Property(p => p.UploadFlag);
            Property(p => p.ValueNames).IsRequired();
            Property(p => p.WareHouseId);
        }
    }
}
