/*
 * Configures how MbInfo maps to its table with the EF6 fluent API. It follows the same sequence as
 * the other configurations here: table name, key Id, three required columns, then a plain list of
 * the rest.
 */
using TorveTor.DataAccess.CookbookOrder.Entities;
using System.Data.Entity.ModelConfiguration;

namespace TorveTor.DataAccess.CookbookOrder.Configurations
{
    public class MbInfoConfiguration : EntityTypeConfiguration<MbInfo>
    {
        public MbInfoConfiguration()
            : base()
        {

            // nameof ties the table name to the class name, so renaming MbInfo points the mapping
            // at a different table.
            ToTable(nameof(MbInfo));
            HasKey(p => p.Id);

            // These three are the only properties marked required; each other listed property
            // keeps the nullability that its CLR type gives by convention.
            Property(p => p.TId).IsRequired();
            Property(p => p.Account).IsRequired();
            Property(p => p.WarehouseID).IsRequired();

            // A bare Property call adds no length, type or column-name facet, and public
            // properties left off this list are still mapped by convention unless ignored.
            Property(p => p.CanHoldAmt);
            Property(p => p.CardState);
            Property(p => p.CreateDate);
            Property(p => p.CreateMan);
            Property(p => p.DeliveryCardFlag);
            Property(p => p.DeliveryDate);
            Property(p => p.HaveHoldAmt);
            Property(p => p.IdCardno);
            Property(p => p.MbAdd);
            Property(p => p.MbBirthday);
            Property(p => p.MbCardNo);
            Property(p => p.MbDateLimit);
            Property(p => p.MbExt);
            Property(p => p.MbMail);
            Property(p => p.MbMobile);
            Property(p => p.MbName);
            Property(p => p.MbNo);
            Property(p => p.MbNumLimit);
            Property(p => p.MbPassword);
            Property(p => p.MbPromotText);
            Property(p => p.MbRankId);
            Property(p => p.MbSex);
            Property(p => p.MbSpellName);
            Property(p => p.MbTel);
            Property(p => p.Mbtype);
            Property(p => p.MbZip);
            Property(p => p.ModifyDate);
            Property(p => p.ModifyMan);
            Property(p => p.Remark);
            Property(p => p.RespectName);
            Property(p => p.WxCardSetId);
            Property(p => p.WxCardSetMode);
            Property(p => p.WxOpenId);
            Property(p => p.WxOpenIdSelf);
            Property(p => p.UploadFlag);


        }
    }
}
