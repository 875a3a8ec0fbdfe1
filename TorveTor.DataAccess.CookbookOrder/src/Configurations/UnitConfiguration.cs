/*
 * Maps the Unit entity to the Unit table, keyed by Id; TId, Remark, Unitname and Unitno are
 * required, while the other listed properties keep Code First defaults.
 */
using System.Data.Entity.ModelConfiguration;
using TorveTor.DataAccess.CookbookOrder.Entities;

namespace TorveTor.DataAccess.CookbookOrder.Configurations
{
    /// <summary>
    /// 单位Model的配置
    /// </summary>
    public class UnitConfiguration : EntityTypeConfiguration<Unit>
    {
        public UnitConfiguration()
        {
            // 配置表名和主键
            this.ToTable("Unit");
            this.HasKey(p => p.Id);
            this.Property(p => p.TId).IsRequired();       // 必填

            // 配置字段属性
            this.Property(p => p.Account);
            this.Property(p => p.TId_local);
            this.Property(p => p.CreateDate);
            this.Property(p => p.CreateTime);
            this.Property(p => p.ModifyDate);
            // Remark is required here, unlike in the TSSysInfo and WareHouse mappings, so a Unit
            // cannot be saved without a Remark value.
            this.Property(p => p.Remark).IsRequired();
            this.Property(p => p.Unitname).IsRequired();
            this.Property(p => p.Unitno).IsRequired();
        }
    }
}
