/*
 * Maps MbCard to a table of the same name, keyed on Id. Only TId, Account, WarehouseID and AmtFlag
 * are marked required. Every other configured field is listed without further settings.
 */
using TorveTor.DataAccess.CookbookOrder.Entities;
using System.Data.Entity.ModelConfiguration;

namespace TorveTor.DataAccess.CookbookOrder.Configurations
{
    public class MbCardConfiguration : EntityTypeConfiguration<MbCard>
    {
        public MbCardConfiguration()
        {
            ToTable(nameof(MbCard));
            HasKey(p => p.Id);
            // As in KitPrtInfo, TId is required but separate from the Id key, so this mapping does
            // not make it unique.
            Property(p => p.TId).IsRequired();
            Property(p => p.Account).IsRequired();
            Property(p => p.WarehouseID).IsRequired();
            Property(p => p.AmtFlag).IsRequired();
            // Listing a property without IsRequired adds no constraint. Whether each of these
            // columns accepts null depends on whether its CLR type is nullable, so value-typed
            // fields stay non-nullable.
            Property(p => p.CardAddAmt);
            Property(p => p.CardAmt_b);
            Property(p => p.CardAmt_blst);
            Property(p => p.CardAmt_g);
            Property(p => p.CardAmt_glst);
            Property(p => p.CardAmt_up);
            Property(p => p.CardCurrAmt);
            Property(p => p.CardCurrScore);
            Property(p => p.CardDeliveryDate);
            Property(p => p.CardEndDate);
            Property(p => p.CardGrowUp);
            Property(p => p.CardID);
            Property(p => p.CardIDFlow);
            Property(p => p.CardPwd);
            Property(p => p.CardRePwd);
            Property(p => p.CardStartDate);
            Property(p => p.CardStatus);
            Property(p => p.CardSubAmt);
            Property(p => p.CardSubScore);
            Property(p => p.CardTAmt);
            Property(p => p.CardTScore);
            Property(p => p.CardTypeID);
            Property(p => p.CardUpFlag);
            Property(p => p.CardUseedTime);
            Property(p => p.CardUseTime);
            Property(p => p.CreateDate);
            Property(p => p.CreateMan);
            Property(p => p.Discount);
            Property(p => p.lstAddDate);
            Property(p => p.lstSaleDate);
            Property(p => p.MarkNo);
            Property(p => p.MbExt);
            Property(p => p.mbno);
            Property(p => p.ModifyDate);
            Property(p => p.ModifyMan);
            Property(p => p.OrgCardId);
            Property(p => p.PhysiNo);
            Property(p => p.Remark);
            Property(p => p.ScoreFlag);
            Property(p => p.SellWay);
            // A new public property added to MbCard is mapped by convention even without a line
            // here. A line is only needed to change its settings.
            Property(p => p.WriteCardFlag);
        }
    }
}
