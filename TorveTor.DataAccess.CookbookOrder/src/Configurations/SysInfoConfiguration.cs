/*
 * Maps SysInfo to the SysInfo table keyed by Id, and PName and PValue are left to convention for
 * column name and nullability.
 */
using TorveTor.DataAccess.CookbookOrder.Entities;
using System.Data.Entity.ModelConfiguration;

namespace TorveTor.DataAccess.CookbookOrder.Configurations
{
    public class SysInfoConfiguration : EntityTypeConfiguration<SysInfo>
    {
        public SysInfoConfiguration()
        {
            ToTable("SysInfo");

            HasKey(p => p.Id);
            Property(p => p.PName);
            Property(p => p.PValue);
        }
    }
}
