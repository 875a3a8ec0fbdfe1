/*
 * Maps the OrdMaster entity to the OrdMaster table with TId as its primary key, in the same way as
 * the order detail mapping.
 */
using TorveTor.DataAccess.CookbookOrder.Entities;
using System.Data.Entity.ModelConfiguration;
namespace TorveTor.DataAccess.CookbookOrder.Configurations
{
    public class OrdMasterConfiguration : EntityTypeConfiguration<OrdMaster>
    {
        public OrdMasterConfiguration()
        {
            ToTable("OrdMaster");
            HasKey(p => p.TId);
            // None of these Property calls adds a facet such as IsRequired or a length. Each
            // column therefore keeps the nullability and type that Entity Framework's conventions
            // derive from the CLR property, and the list only names the mapped columns.
            Property(p => p.TId);
            Property(p => p.FlowNo);
            Property(p => p.BillAmt);
            Property(p => p.BillState);
            Property(p => p.CustAddr);
            Property(p => p.CustName);
            Property(p => p.CustRemark);
            Property(p => p.CustTel);
            Property(p => p.DeliveryTime);
            Property(p => p.FlowNo);
            Property(p => p.FlowNoExt);
            Property(p => p.IncomeAmt);
            Property(p => p.InvoiceTitle);
            Property(p => p.InvoiceType);
            Property(p => p.NoticeFlag);
            Property(p => p.OrgTime);
            Property(p => p.StateFlag);
            Property(p => p.TaxpayerId);
            Property(p => p.TranFlowNo);
            Property(p => p.WmFrom);
            Property(p => p.WxOpenId);
            Property(p => p.WmFrom);
        }
    }
}
