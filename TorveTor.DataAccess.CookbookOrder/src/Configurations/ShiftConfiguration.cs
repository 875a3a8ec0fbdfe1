/*
 * Maps the Shift entity to the Shift table in Entity Framework 6 Code First. Id is the primary
 * key, and TId, Accdate and Account are required. Every other listed property is left to
 * convention defaults for column name, type and nullability.
 */
using TorveTor.DataAccess.CookbookOrder.Entities;
using System.Data.Entity.ModelConfiguration;

namespace TorveTor.DataAccess.CookbookOrder.Configurations
{
    public class ShiftConfiguration : EntityTypeConfiguration<Shift>
    {
        public ShiftConfiguration()
        {
            // Naming the table explicitly stops EF's pluralizing convention from choosing the
            // table name.
            ToTable("Shift");
            HasKey(t => t.Id);
            Property(t => t.TId).IsRequired();
            // Accdate and Account join TId as required, so their columns are created non-nullable.
            // If either is a reference type, a null in it fails validation on save.
            Property(t => t.Accdate).IsRequired();
            Property(t => t.Remark);
            Property(t => t.Account).IsRequired();
            Property(t => t.AgentAmt);
            Property(t => t.BTime);
            Property(t => t.CardAddAmt);
            Property(t => t.CardAddCnt);
            Property(t => t.CardRealAmt);
            Property(t => t.CardRealRtnAmt);
            Property(t => t.CardRtnAmt);
            Property(t => t.CashierId);
            Property(t => t.CustChildNumber);
            Property(t => t.CustManNumber);
            Property(t => t.CustNumber);
            Property(t => t.CustWoManNumber);
            Property(t => t.DiscAmt);
            Property(t => t.ETime);
            Property(t => t.FkCount);
            Property(t => t.Flowno);
            Property(t => t.GiveAmt);
            Property(t => t.GrosalAmt);
            Property(t => t.LkCount);
            Property(t => t.MaxFlowNo);
            Property(t => t.MeCnt);
            Property(t => t.MinFlowNo);
            Property(t => t.OperDate);
            Property(t => t.OverAmt);
            Property(t => t.PaidInAmt);
            Property(t => t.PaidOutAmt);
            Property(t => t.PayAmt);
            Property(t => t.payCnt);
            Property(t => t.PayWay);
            Property(t => t.RealRmbAmt);
            Property(t => t.Remark);
            Property(t => t.RtnAmt);
            Property(t => t.SaleAmt);
            Property(t => t.ShiftAmt);
            Property(t => t.ShiftUpdateFlag);
            Property(t => t.TimeBand);
            Property(t => t.TkCount);
            Property(t => t.TranInCount);
            Property(t => t.TranOutCount);
            // UniqueID is configured without a unique index or key; Id is the only key this
            // mapping declares.
            Property(t => t.UniqueID);
            Property(t => t.UploadFlag);
            Property(t => t.WarehouseID);

        }
    }
}
