/*
 * Maps HostInfo to a table of the same name, keyed on Id, with port, address, status and both
 * timestamps required.
 */
using TorveTor.DataAccess.CookbookOrder.Entities;
using System.Data.Entity.ModelConfiguration;

namespace TorveTor.DataAccess.CookbookOrder.Configurations
{
    public class HostInfoConfiguration : EntityTypeConfiguration<HostInfo>
    {
        public HostInfoConfiguration()
        {
            // The table name comes from nameof, so renaming the entity class also renames the
            // mapped table.
            ToTable(nameof(HostInfo));
            HasKey(p => p.Id);
            Property(p => p.Port).IsRequired();
            Property(p => p.IpAddress).IsRequired();
            Property(p => p.Status).IsRequired();
            Property(p => p.UpdateTime).IsRequired();
            Property(p => p.CreateTime).IsRequired();
        }
    }
}
