/*
 * Maps the OrdPayDetail entity to the OrdPayDetail table keyed on TId. The properties are declared
 * without extra facets, so each column's nullability and type come from Entity Framework
 * conventions for the property's CLR type.
 */
using TorveTor.DataAccess.CookbookOrder.Entities;
using System.Data.Entity.ModelConfiguration;
namespace TorveTor.DataAccess.CookbookOrder.Configurations
{
    public class OrdPayDetailConfiguration : EntityTypeConfiguration<OrdPayDetail>
    {
        public OrdPayDetailConfiguration()
        {
            ToTable("OrdPayDetail");
            HasKey(p => p.TId);
            Property(p => p.TId);
            Property(p => p.FlowNo);
            Property(p => p.ItemSeq);
            Property(p => p.OutFlowNo);
            Property(p => p.PayAmt);
            Property(p => p.PayCardNo);
            Property(p => p.PayNo);
            Property(p => p.PayReamrk);
            Property(p => p.WmFrom);
        }
    }
}
