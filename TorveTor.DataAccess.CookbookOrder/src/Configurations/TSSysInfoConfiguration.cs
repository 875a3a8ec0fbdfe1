/*
 * Maps the TSSysInfo entity to the TSSysInfo table, keyed by Id, with TId, Account and PName
 * required; it applies once an instance is added to a DbModelBuilder's Configurations.
 */
using System.Data.Entity.ModelConfiguration;
using TorveTor.DataAccess.CookbookOrder.Entities;

namespace TorveTor.DataAccess.CookbookOrder.Configurations
{
    /// <summary>
    /// 系统参数信息Model的配置文件
    /// </summary>
    internal class TSSysInfoConfiguration : EntityTypeConfiguration<TSSysInfo>
    {
        public TSSysInfoConfiguration()
        {
            // 配置表名和主键
            this.ToTable("TSSysInfo");
            this.HasKey(p => p.Id);
            this.Property(p => p.TId).IsRequired();       // 必填

            // 配置字段属性
            this.Property(p => p.Account).IsRequired();    // 必填
            this.Property(p => p.PName).IsRequired();      // 必填
            // PValue and Remark are only selected, so they keep Code First defaults for
            // nullability.
            this.Property(p => p.PValue);
            this.Property(p => p.Remark);
        }
    }
}
