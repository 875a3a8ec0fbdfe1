/*
 * Maps TsGroups to the TsGroups table keyed by Id, with no required columns. Group name, status,
 * type, authority flags and discount amounts therefore take their nullability from their CLR
 * types.
 */
using TorveTor.DataAccess.CookbookOrder.Entities;
using System.Data.Entity.ModelConfiguration;

namespace TorveTor.DataAccess.CookbookOrder.Configurations
{
    public class TsGroupsConfiguration : EntityTypeConfiguration<TsGroups>
    {
        public TsGroupsConfiguration()
        {
            ToTable("TsGroups");

            HasKey(p => p.Id);
            Property(p => p.TId);
            Property(p => p.Account);
            Property(p => p.TId);
            Property(p => p.CostAuth);
            Property(p => p.CreateTime);
            Property(p => p.GroupID);
            Property(p => p.GroupName);
            Property(p => p.GroupStatus);
            Property(p => p.GroupType);
            Property(p => p.GrpTcStyle);
            // No precision or scale is set for the discount amounts here, so their column types
            // come from EF defaults for each property's type.
            Property(p => p.PosDiscAmt);
            Property(p => p.PosGrpAuth);
            Property(p => p.PosSpDiscAmt);
            Property(p => p.PromotFlag);
            Property(p => p.ScGrpAuth);
            Property(p => p.ServiceFlag);
        }
    }
}
