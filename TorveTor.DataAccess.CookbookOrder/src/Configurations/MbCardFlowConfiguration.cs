/*
 * Maps the MbCardFlow entity onto an Entity Framework 6 table through the fluent API. The
 * constructor names the table, sets the primary key, makes three columns non-nullable and then
 * registers the other properties, all before the model is built.
 */
using TorveTor.DataAccess.CookbookOrder.Entities;
using System.Data.Entity.ModelConfiguration;

namespace TorveTor.DataAccess.CookbookOrder.Configurations
{
    public class MbCardFlowConfiguration : EntityTypeConfiguration<MbCardFlow>
    {
        public MbCardFlowConfiguration()
            : base()
        {
            // The table name comes from nameof, so renaming the entity class also changes the
            // table it reads and writes.
            ToTable(nameof(MbCardFlow));
            HasKey(p => p.Id);

            // IsRequired turns these three into NOT NULL columns, and EF validation then rejects a
            // null value on save.
            Property(p => p.TId).IsRequired();
            Property(p => p.Account).IsRequired();
            Property(p => p.WarehouseID).IsRequired();


            // Remaining Properties
            Property(p => p.TId_local);
            Property(p => p.Accdate);
            // Property returns the same configuration object that Account got above, so this bare
            // call leaves it required.
            Property(p => p.Account);
            Property(p => p.AddAmt);
            Property(p => p.AddScore);
            Property(p => p.AddTcAmt);
            Property(p => p.AddType);
            Property(p => p.CardAmtLeft_b);
            Property(p => p.CardAmtLeft_g);
            Property(p => p.CardAmt_b);
            Property(p => p.CardAmt_g);
            Property(p => p.CardAmt_up);
            Property(p => p.CardCnt);
            Property(p => p.CardId);
            Property(p => p.DiscountAmt);
            Property(p => p.LastCardAmt);
            Property(p => p.MbExt);
            Property(p => p.MbNo);
            Property(p => p.OperDate);
            Property(p => p.OperId);
            Property(p => p.orgCardId);
            Property(p => p.OutTradeNo);
            Property(p => p.PaidAmt);
            Property(p => p.PaidFlag);
            Property(p => p.PayWay);
            Property(p => p.PhysiNo);
            Property(p => p.PosNO);
            Property(p => p.RealAmt);
            Property(p => p.RemainAmt);
            Property(p => p.Remark);
            Property(p => p.SalesMan);
            Property(p => p.ShiftAmt);
            Property(p => p.ShiftFlowNo);
            Property(p => p.TranFlowNo);
            Property(p => p.TranFlowNoHD);
            Property(p => p.TranSaleAmt);
            Property(p => p.UploadStatus);
        }
    }
}
