/*
 * Maps the PosTranPayHD entity to a table of the same name under Entity Framework 6, with Id as
 * the primary key and most columns marked non-nullable. The constructor only records these rules.
 * They take effect once an instance is registered with a model builder, and the model is then
 * built from them the first time the context is used.
 */
using TorveTor.DataAccess.CookbookOrder.Entities;
using System.Data.Entity.ModelConfiguration;

namespace TorveTor.DataAccess.CookbookOrder.Configurations
{
    public class PosTranPayHDConfiguration: EntityTypeConfiguration<PosTranPayHD>
    {
        public PosTranPayHDConfiguration()
        {
            // The table name is given explicitly so that Entity Framework does not apply its
            // pluralising naming convention.
            ToTable("PosTranPayHD");
            HasKey(p => p.Id);
            Property(p => p.TId).IsRequired();
            Property(p => p.Account).IsRequired();
            // A bare Property call sets no rule, so ADiscAuthId, AfterDiscAmt, CoinRate and
            // IsScanCode keep the nullability that their CLR types give them by convention.
            Property(p => p.ADiscAuthId);
            Property(p => p.AfterDiscAmt);
            Property(p => p.CanModify).IsRequired();
            Property(p => p.CardNo).IsRequired();
            Property(p => p.CoinName).IsRequired();
            Property(p => p.CoinNo).IsRequired();
            Property(p => p.CoinRate);
            Property(p => p.DiscSolution).IsRequired();
            Property(p => p.DiscStr).IsRequired();
            Property(p => p.DiscStrCn).IsRequired();
            Property(p => p.Flowno).IsRequired();
            Property(p => p.FromDev).IsRequired();
            Property(p => p.HaveServiceAmt).IsRequired();
            Property(p => p.IsDirectDisc).IsRequired();
            Property(p => p.ItemSeq).IsRequired();
            Property(p => p.OperDate).IsRequired();
            Property(p => p.OperId).IsRequired();
            Property(p => p.OutTradeNo).IsRequired();
            Property(p => p.OverAmt).IsRequired();
            Property(p => p.PayAmt).IsRequired();
            Property(p => p.PayWay).IsRequired();
            Property(p => p.PrePayFlag).IsRequired();
            Property(p => p.Remark).IsRequired();
            Property(p => p.RemarkCn).IsRequired();
            Property(p => p.SellWay).IsRequired();
            Property(p => p.ServiceAmt).IsRequired();
            Property(p => p.ServiceDiscStr).IsRequired();
            Property(p => p.SpDiscAmt).IsRequired();
            Property(p => p.VipNo).IsRequired();
            Property(p => p.VoucherNo).IsRequired();
            Property(p => p.WarehouseID).IsRequired();
            Property(p => p.IsScanCode);
        }
    }
}
