/*
 * Maps the WareHouse entity to the tbl_warehouse table, keyed by Id; unlike the other mappings,
 * its table name does not match the entity name. Only TId, BindPcName and EndDate are required.
 * Every other listed property is merely selected, which applies no setting and leaves its type,
 * length and nullability to Code First conventions. Adding or removing such bare Property calls
 * therefore does not change the schema.
 */
using System.Data.Entity.ModelConfiguration;
using System.Data.Entity.ModelConfiguration.Configuration;
using TorveTor.DataAccess.CookbookOrder.Entities;

namespace TorveTor.DataAccess.CookbookOrder.Configurations
{
    /// <summary>
    /// 仓库信息Model的映射配置
    /// </summary>
    public class WareHouseConfiguration : EntityTypeConfiguration<WareHouse>
    {
        public WareHouseConfiguration()
        {
            // 配置表名和主键
            this.ToTable("tbl_warehouse");
            this.HasKey(p => p.Id);
            this.Property(p => p.TId).IsRequired();       // 必填

            // 配置字段属性
            this.Property(p => p.Account);
            this.Property(p => p.CreateTime);
            this.Property(p => p.BindPcName).IsRequired();
            this.Property(p => p.EndDate).IsRequired();
            this.Property(p => p.Id_local);
            this.Property(p => p.MenuNo);
            this.Property(p => p.ModifyDate);
            this.Property(p => p.OrdPayFlag);
            this.Property(p => p.PWareID);
            this.Property(p => p.RegState);
            this.Property(p => p.Remark);
            this.Property(p => p.StartDate);
            this.Property(p => p.UpFlag);
            this.Property(p => p.WareArea);
            this.Property(p => p.WareBonus);
            this.Property(p => p.WareCat);
            this.Property(p => p.WareCity);
            this.Property(p => p.WareCtrlCmd);
            this.Property(p => p.WareHouseAddr);
            this.Property(p => p.WarehouseAppVersion);
            this.Property(p => p.WarehouseBank);
            this.Property(p => p.WarehouseBankNo);
            this.Property(p => p.WareHouseEmail);
            this.Property(p => p.WareHouseFax);
            // WareHouseID is a column separate from the key Id and has no constraint in this
            // mapping, so nothing here enforces its uniqueness.
            this.Property(p => p.WareHouseID);
            this.Property(p => p.WareHouseMan);
            this.Property(p => p.WareHouseTel);
            this.Property(p => p.WarehouseTaxNo);
            this.Property(p => p.WarehouseType);
            this.Property(p => p.WareHouseZip);
            this.Property(p => p.WareProp);
            this.Property(p => p.WareProv);
            this.Property(p => p.WareShipAddr);
            this.Property(p => p.WareState);
            this.Property(p => p.XfPrice);
        }
    }
}
