/*
 * Maps KitPrtInfo to the KitPrtInfo table, keyed on Id. Most columns are marked required.
 * BillCount, HavePrintCnt, KitOption, OperDate, PaperHeight, PaperSize, PluLineCnt and TId_local
 * are only listed, so their nullability follows their CLR types.
 */
using TorveTor.DataAccess.CookbookOrder.Entities;
using System.Data.Entity.ModelConfiguration;

namespace TorveTor.DataAccess.CookbookOrder.Configurations
{
    public class KitPrtInfoConfiguration : EntityTypeConfiguration<KitPrtInfo>
    {
        public KitPrtInfoConfiguration()
        {
            // The name is a literal string, so renaming the entity class leaves this table name
            // unchanged.
            ToTable("KitPrtInfo");
            HasKey(p => p.Id);
            // TId is required but is not the key. Id alone identifies a row, so this mapping does
            // nothing to stop duplicate TId values.
            Property(p => p.TId).IsRequired();
            Property(p => p.Account).IsRequired();
            Property(p => p.AutoCut).IsRequired();
            Property(p => p.BeepFlag).IsRequired();
            Property(p => p.BillCount);
            Property(p => p.BkKitName).IsRequired();
            Property(p => p.CnStatus).IsRequired();
            Property(p => p.DrvName).IsRequired();
            Property(p => p.HavePrintCnt);
            Property(p => p.KitBillName).IsRequired();
            Property(p => p.KitInter).IsRequired();
            Property(p => p.KitKcBillName).IsRequired();
            Property(p => p.KitName).IsRequired();
            Property(p => p.KitOption);
            Property(p => p.KitStatus).IsRequired();
            Property(p => p.OperDate);
            Property(p => p.OrdField).IsRequired();
            Property(p => p.PaperHeight);
            Property(p => p.PaperHeightStyle).IsRequired();
            Property(p => p.PaperSize);
            Property(p => p.PaperStyle).IsRequired();
            Property(p => p.PluLineCnt);
            Property(p => p.PortRate).IsRequired();
            Property(p => p.PrtIpAddr).IsRequired();
            Property(p => p.PrtPort).IsRequired();
            Property(p => p.PrtType).IsRequired();
            Property(p => p.TId_local);
            Property(p => p.WarehouseID).IsRequired();
        }
    }
}
