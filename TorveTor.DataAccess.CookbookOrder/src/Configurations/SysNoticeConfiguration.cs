/*
 * Maps SysNotice to the SysNotice table keyed by Id, with IsRead, Type and CreateTime required and
 * any other properties left to EF conventions.
 */
using TorveTor.DataAccess.CookbookOrder.Entities;
using System.Data.Entity.ModelConfiguration;

namespace TorveTor.DataAccess.CookbookOrder.Configurations
{
    public class SysNoticeConfiguration : EntityTypeConfiguration<SysNotice>
    {
        public SysNoticeConfiguration()
        {
            ToTable("SysNotice");

            HasKey(p => p.Id);

            Property(p => p.IsRead).IsRequired();
            Property(p => p.Type).IsRequired();
            Property(p => p.CreateTime).IsRequired();
        }
    }
}
