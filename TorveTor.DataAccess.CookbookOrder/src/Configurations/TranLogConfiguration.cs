/*
 * Maps TranLog to the TranLog table keyed by Id. Most columns are required, and only TAccount,
 * Amt, AuthID, DeskNo, Foodno and OperID are left to convention.
 */
using TorveTor.DataAccess.CookbookOrder.Entities;
using System.Data.Entity.ModelConfiguration;

namespace TorveTor.DataAccess.CookbookOrder.Configurations
{
    /// <summary>
    /// Declared internal, so only code inside this assembly can create it and add it to a model
    /// builder, unlike the public configurations in the same namespace.
    /// </summary>
    internal class TranLogConfiguration : EntityTypeConfiguration<TranLog>
    {
        public TranLogConfiguration()
        {
            ToTable("TranLog");

            HasKey(p => p.Id);
            Property(p => p.TId).IsRequired();
            Property(p => p.TAccount);
            Property(p => p.TId).IsRequired();
            Property(p => p.Amt);
            Property(p => p.AuthID);
            Property(p => p.DcTime).IsRequired();
            Property(p => p.DeskNo);
            Property(p => p.FoodName).IsRequired();
            Property(p => p.Foodno);
            Property(p => p.OperDate).IsRequired();
            Property(p => p.OperID);
            Property(p => p.PosNo).IsRequired();
            Property(p => p.Qty).IsRequired();
            Property(p => p.ShiftFlowNo).IsRequired();
            Property(p => p.TimeBand).IsRequired();
            Property(p => p.TranflowNo).IsRequired();
            Property(p => p.TranReason).IsRequired();
            Property(p => p.TranRemark).IsRequired();
            Property(p => p.TranType).IsRequired();
            // Like the other required columns, UploadFlag must hold a value on every insert, and
            // if a required reference-typed value is null, EF validation throws before any SQL is
            // sent.
            Property(p => p.UploadFlag).IsRequired();
            Property(p => p.UnitName).IsRequired();
            Property(p => p.WarehouseID).IsRequired();
        }
    }
}
