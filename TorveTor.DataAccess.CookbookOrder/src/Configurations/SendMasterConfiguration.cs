/*
 * Maps the SendMaster entity to the SendMaster table in Entity Framework 6 Code First, with Id as
 * the primary key and TId, Address, PayAmt and TAccount required. Every other listed property
 * keeps its convention defaults.
 */
using TorveTor.DataAccess.CookbookOrder.Entities;
using System.Data.Entity.ModelConfiguration;

namespace TorveTor.DataAccess.CookbookOrder.Configurations
{
    public class SendMasterConfiguration : EntityTypeConfiguration<SendMaster>
    {
        public SendMasterConfiguration()
        {
            ToTable("SendMaster");
            HasKey(t => t.Id);
            Property(t => t.TId).IsRequired();
            // A SendMaster with a null Address fails EF validation on save and never reaches the
            // database.
            Property(t => t.Address).IsRequired();
            Property(t => t.CustName);
            Property(t => t.FDiscAmt);
            Property(t => t.FGrosalAmt);
            Property(t => t.Flowno);
            Property(t => t.GiveAmt);
            Property(t => t.OperDate);
            Property(t => t.OperId);
            // If PayAmt is a value type, IsRequired only confirms the non-nullable column it would
            // get anyway.
            Property(t => t.PayAmt).IsRequired();
            Property(t => t.PayFlag);
            Property(t => t.Remark);
            Property(t => t.SendDate);
            Property(t => t.SenderID);
            Property(t => t.SenderName);
            Property(t => t.SendFlag);
            Property(t => t.SendPreAmt);
            Property(t => t.TAccount).IsRequired();
            Property(t => t.Tel);
            Property(t => t.TranFlowNo);
            Property(t => t.WarehouseID);
        }
    }
}
