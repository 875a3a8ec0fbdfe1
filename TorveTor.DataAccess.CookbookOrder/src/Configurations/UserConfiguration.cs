/*
 * Maps the User entity to the User table, keyed by Id, and makes every listed column required
 * except ModifyDate, which keeps Code First defaults.
 */
using System.Data.Entity.ModelConfiguration;
using System.Data.Entity.ModelConfiguration.Configuration;
using TorveTor.DataAccess.CookbookOrder.Entities;

namespace TorveTor.DataAccess.CookbookOrder.Configurations
{
    /// <summary>
    /// 用户信息表的配置
    /// </summary>
    public class UserConfiguration : EntityTypeConfiguration<User>
    {
        public UserConfiguration()
        {
            // 配置表名和主键
            this.ToTable("User");
            this.HasKey(p => p.Id);
            this.Property(p => p.TId).IsRequired();       // 必填

            // 配置字段属性
            this.Property(p => p.Account).IsRequired();    // 必填
            // CreateTime must have a value on insert, while ModifyDate below is left optional.
            this.Property(p => p.CreateTime).IsRequired();    // 必填
            this.Property(p => p.UserName).IsRequired();
            this.Property(p => p.Name).IsRequired();
            this.Property(p => p.Password).IsRequired();
            // No relationship is configured in this class, so PosGroupID and WareHouseID are
            // mapped here only as required scalar values.
            this.Property(p => p.PosGroupID).IsRequired();
            this.Property(p => p.WareHouseID).IsRequired();
            this.Property(p => p.ModifyDate);
        }
    }
}
