/*
 * Maps the PosDeskInfo entity to the PosDeskInfo table in an Entity Framework Code First model,
 * with Id as the key. The constructor records every rule when it runs, but the rules take effect
 * only once an instance is added to a model builder's configurations before the model is built.
 * Each property marked IsRequired becomes a non-nullable column. Any reference-type property among
 * them that holds null fails validation on save.
 */
using TorveTor.DataAccess.CookbookOrder.Entities;
using System.Data.Entity;
using System.Data.Entity.ModelConfiguration;

namespace TorveTor.DataAccess.CookbookOrder.Configurations
{
    /// <summary>
    /// 类说明：PosDeskInfoConfiguration
    /// </summary>
    public class PosDeskInfoConfiguration : EntityTypeConfiguration<PosDeskInfo>
    {
        public PosDeskInfoConfiguration()
        {
            ToTable("PosDeskInfo");
            // Id is the single-column key, so the IsRequired call on Id further down adds nothing
            // the key does not already imply.
            HasKey(p => p.Id);
            Property(p => p.TId).IsRequired();
            Property(p => p.Account).IsRequired();
            Property(p => p.BookNo).IsRequired();
            Property(p => p.CheckPay).IsRequired();
            // Properties listed without IsRequired, such as CreateDate and the child and man
            // counts below it, keep the nullability their CLR type allows. Naming them here
            // changes nothing on its own.
            Property(p => p.CreateDate);
            Property(p => p.CustChildNumber);
            Property(p => p.CustManNumber);
            Property(p => p.CustNumber).IsRequired();
            Property(p => p.CustType).IsRequired();
            // CustWoManNumber is required while the related CustChildNumber and CustManNumber
            // above are not, so a row may omit those two counts but not this one.
            Property(p => p.CustWoManNumber).IsRequired();
            Property(p => p.DeskCatNo).IsRequired();
            Property(p => p.DeskName).IsRequired();
            Property(p => p.DeskNo).IsRequired();
            Property(p => p.DeskPro).IsRequired();
            Property(p => p.DeskProperty).IsRequired();
            Property(p => p.DeskRemark).IsRequired();
            Property(p => p.DisableFlag).IsRequired();
            Property(p => p.FoodCount).IsRequired();
            Property(p => p.Id).IsRequired();
            Property(p => p.Id_local);
            Property(p => p.LinkFlowNo).IsRequired();
            Property(p => p.LinkSvsAmt);
            Property(p => p.ModifyDate);
            Property(p => p.OKFoodCount);
            Property(p => p.OpenDeskTime);
            Property(p => p.OrderNo);
            Property(p => p.PayFlowno).IsRequired();
            Property(p => p.PrePayAmt);
            Property(p => p.PrePrintTime).IsRequired();
            Property(p => p.PrintTime).IsRequired();
            Property(p => p.QueueNo).IsRequired();
            Property(p => p.Remark).IsRequired();
            Property(p => p.RoomNo).IsRequired();
            Property(p => p.SalesMan).IsRequired();
            Property(p => p.TotalAmt);
            Property(p => p.TranFlowno).IsRequired();
            Property(p => p.WarehouseId).IsRequired();
            Property(p => p.WxptDeskQrCode).IsRequired();
        }
    }
}
