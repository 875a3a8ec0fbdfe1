/*
 * Maps the PosTranpay entity to its own table under Entity Framework 6, keyed on Id, and marks
 * most of its columns as required. Unlike PosTranPayHD, this configuration leaves CardNo, OperId,
 * OutTradeNo and VoucherNo without a required rule, while it requires AfterDiscAmt and CoinRate.
 * Like the other configurations, it applies only after being added to a model builder.
 */
using TorveTor.DataAccess.CookbookOrder.Entities;
using System.Data.Entity.ModelConfiguration;

namespace TorveTor.DataAccess.CookbookOrder.Configurations
{
    public class PosTranpayConfiguration : EntityTypeConfiguration<PosTranpay>
    {
        public PosTranpayConfiguration()
        {
            // Naming the table explicitly keeps Entity Framework from pluralising the class name.
            ToTable("PosTranpay");
            HasKey(p => p.Id);
            // IsRequired makes a column NOT NULL in a generated schema. For reference or nullable
            // types, Entity Framework also rejects a null value when saving changes.
            Property(p => p.TId).IsRequired();
            Property(p => p.AccDate).IsRequired();
            Property(p => p.WarehouseID).IsRequired();
            // Properties listed without a rule, such as ADiscAuthId, CustNumber, PaidID,
            // ShiftFlowNo, UploadFlag and WmIncomeAmt, are only named here and keep whatever
            // nullability their types give them.
            Property(p => p.ADiscAuthId);
            Property(p => p.AfterDiscAmt).IsRequired();
            Property(p => p.AuthId).IsRequired();
            Property(p => p.CardNo);
            Property(p => p.CoinNo).IsRequired();
            Property(p => p.CoinRate).IsRequired();
            Property(p => p.CounterNo).IsRequired();
            Property(p => p.CustChildNumber).IsRequired();
            Property(p => p.CustManNumber).IsRequired();
            Property(p => p.CustNumber);
            Property(p => p.CustType);
            Property(p => p.CustWoManNumber).IsRequired();
            Property(p => p.DeskNo).IsRequired();
            Property(p => p.DeskProperty).IsRequired();
            Property(p => p.DeskRemark).IsRequired();
            Property(p => p.DiscAmt).IsRequired();
            Property(p => p.DiscStr).IsRequired();
            Property(p => p.DiscStrCn).IsRequired();
            Property(p => p.Flowno).IsRequired();
            // The column name defaults to the property name, so flownoExt maps to a column spelled
            // the same way, lowercase first letter included.
            Property(p => p.flownoExt).IsRequired();
            Property(p => p.GiveAmt).IsRequired();
            Property(p => p.GiveQty).IsRequired();
            Property(p => p.GrosalAmt).IsRequired();
            Property(p => p.InvoiceFlag).IsRequired();
            Property(p => p.IsDirectDisc).IsRequired();
            Property(p => p.IsInRoom).IsRequired();
            Property(p => p.Itemseq);
            Property(p => p.OpenDeskDate).IsRequired();
            Property(p => p.OperDate).IsRequired();
            Property(p => p.OperId);
            Property(p => p.OutTradeNo);
            Property(p => p.OverAmt).IsRequired();
            Property(p => p.PaidID);
            Property(p => p.PaiHao);
            Property(p => p.PayAmt).IsRequired();
            Property(p => p.PayNoExt);
            Property(p => p.PayOperId).IsRequired();
            Property(p => p.PayRemark).IsRequired();
            Property(p => p.PayWay).IsRequired();
            Property(p => p.PrePayFlag).IsRequired();
            Property(p => p.Remark).IsRequired();
            Property(p => p.RoomNo).IsRequired();
            Property(p => p.RtnFlowNo).IsRequired();
            Property(p => p.SaleAmt).IsRequired();
            Property(p => p.SaleMan).IsRequired();
            Property(p => p.SaleQty).IsRequired();
            Property(p => p.SellWay).IsRequired();
            Property(p => p.ShiftFlowNo);
            Property(p => p.SpDiscAmt).IsRequired();
            Property(p => p.Account).IsRequired();
            Property(p => p.TimeBand).IsRequired();
            Property(p => p.UploadFlag);
            Property(p => p.VipNo).IsRequired();
            Property(p => p.VoucherNo);
            Property(p => p.WarehouseID).IsRequired();
            Property(p => p.WmIncomeAmt);
        }
    }
}
