/*
 * Maps KitMaster to the pos_kitMaster table, keyed on TId, with all six configured columns
 * required.
 */
using TorveTor.DataAccess.CookbookOrder.Entities;
using System.Data.Entity.ModelConfiguration;

namespace TorveTor.DataAccess.CookbookOrder.Configurations
{
    public class KitMasterConfigurations : EntityTypeConfiguration<KitMaster>
    {
        public KitMasterConfigurations()
        {
            // The table name is a literal here, so it does not follow the class name the way the
            // nameof-based mappings do.
            ToTable("pos_kitMaster");
            HasKey(p => p.TId);
            Property(p => p.WarehouseID).IsRequired();
            Property(p => p.flowno).IsRequired();
            Property(p => p.printName).IsRequired();
            Property(p => p.Caption).IsRequired();
            Property(p => p.printFlag).IsRequired();
            Property(p => p.tableManage).IsRequired();
        }
    }
}
