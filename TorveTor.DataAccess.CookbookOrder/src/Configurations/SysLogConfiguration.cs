/*
 * Maps SysLog to the SysLog table keyed by Id.
 */
using TorveTor.DataAccess.CookbookOrder.Entities;
using System.Data.Entity.ModelConfiguration;

namespace TorveTor.DataAccess.CookbookOrder.Configurations
{
    public class SysLogConfiguration : EntityTypeConfiguration<SysLog>
    {
        public SysLogConfiguration()
        {
            ToTable("SysLog");

            HasKey(p => p.Id);
            // IsRequired makes each of these four columns non-nullable, and EF validation rejects
            // a null reference-typed value for any of them on save.
            Property(p => p.Levevel).IsRequired();
            Property(p => p.Message).IsRequired();
            Property(p => p.TraceInfo).IsRequired();
            Property(p => p.Type).IsRequired();
        }
    }
}
