/*
 * Maps the SendDetail entity to the SendDetail table for Entity Framework 6 Code First, with Id as
 * its key and TId, AuthID and TAccount as required columns. All of the mapping is in the
 * constructor. An instance has effect only after it is added to a DbContext's model builder, where
 * EF reads it while building the model. Changes here therefore change the database schema that EF
 * expects.
 */
using TorveTor.DataAccess.CookbookOrder.Entities;
using System.Data.Entity.ModelConfiguration;

namespace TorveTor.DataAccess.CookbookOrder.Configurations
{
    public class SendDetailConfiguration : EntityTypeConfiguration<SendDetail>
    {
        public SendDetailConfiguration()
        {
            // The explicit name keeps the table as SendDetail rather than the pluralized name that
            // EF's default table-naming convention would otherwise produce.
            ToTable("SendDetail");
            // Id is the only primary key. EF tracks entities by it, so two SendDetail instances
            // with equal Id cannot be attached to one context at the same time.
            HasKey(t => t.Id);
            // IsRequired makes the column non-nullable. For a reference-type property, EF
            // validation also rejects a null value when SaveChanges runs.
            Property(t => t.TId).IsRequired();
            Property(t => t.AuthID).IsRequired();
            // From here, most Property calls add no facet, so these properties take their column
            // name, type and nullability from Code First conventions. Without a facet, a call
            // changes nothing beyond those defaults.
            Property(t => t.BCatNo);
            Property(t => t.CanPrintBill);
            Property(t => t.CanSellDay);
            Property(t => t.ChangePriceFlag);
            Property(t => t.ChangePxFlag);
            Property(t => t.CustFlagGroup);
            Property(t => t.CustPluFlag);
            Property(t => t.DCMan);
            Property(t => t.DetailDefaultQty);
            Property(t => t.DiscAmt);
            Property(t => t.DiscFlag);
            Property(t => t.DiscState);
            Property(t => t.DiscStr);
            Property(t => t.DiscStrExt);
            Property(t => t.FlagGroup);
            Property(t => t.Flowno);
            Property(t => t.FmText);
            Property(t => t.FoodType);
            Property(t => t.FromDev);
            Property(t => t.FromWxOpenId);
            Property(t => t.GetSpType);
            Property(t => t.Givedqty);
            Property(t => t.InUse);
            Property(t => t.isDirectDisc);
            Property(t => t.Itemseq);
            Property(t => t.Itemsize);
            Property(t => t.MainGivePluNo);
            Property(t => t.MemberPrice);
            Property(t => t.OperDate);
            Property(t => t.OperId);
            Property(t => t.OrgPrice);
            Property(t => t.OrgSiteNo);
            Property(t => t.orgSuitDetail);
            Property(t => t.OrgUnitPrice);
            Property(t => t.PluName);
            Property(t => t.Pluno);
            Property(t => t.plusubname);
            Property(t => t.PosNo);
            Property(t => t.PrintFlag);
            Property(t => t.PrintKCFlag);
            Property(t => t.PrintKitAndKC);
            Property(t => t.PrintName);
            Property(t => t.PrintNameBK);
            Property(t => t.PrintNameKC);
            Property(t => t.QuickFlag);
            Property(t => t.ReturnQty);
            Property(t => t.SaleAmt);
            Property(t => t.SaleMan);
            Property(t => t.SalePrice);
            Property(t => t.SaleQty);
            Property(t => t.SCatNo);
            Property(t => t.ScoreRate);
            Property(t => t.SellWay);
            Property(t => t.Siteno);
            Property(t => t.SpGroupID);
            Property(t => t.SpGroupProp);
            Property(t => t.SpMemberPrice);
            Property(t => t.SpPriceAmt);
            Property(t => t.StampStr);
            Property(t => t.StockPrice);
            Property(t => t.SuitIndex);
            Property(t => t.SuitNo);
            // TAccount interrupts the run of unconfigured properties: like TId and AuthID, it must
            // hold a value.
            Property(t => t.TAccount).IsRequired();
            Property(t => t.TasteAmt);
            Property(t => t.TasteList);
            Property(t => t.TCStr);
            Property(t => t.TXMan);
            Property(t => t.TxMan1);
            Property(t => t.TxMan2);
            Property(t => t.TxManDZ);
            Property(t => t.UnitName);
            Property(t => t.UnitPrice);
            Property(t => t.Uploadflag);
            Property(t => t.WarehouseID);

        }
    }
}
