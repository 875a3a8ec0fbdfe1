/*
 * Maps the PosTranFlowHD entity onto the PosTranFlowHD table through Entity Framework 6's fluent
 * configuration API, fixing its key and which columns must hold a value. The constructor makes all
 * the calls, and the mapping takes effect only once an instance is added to a model builder's
 * configurations before the model is built. Properties marked required become NOT NULL columns and
 * are checked on save. Properties listed bare keep whatever nullability EF's conventions give
 * their CLR type.
 */
using System.Data.Entity.ModelConfiguration;
using TorveTor.DataAccess.CookbookOrder.Entities;

namespace TorveTor.DataAccess.CookbookOrder.Configurations
{
    public class PosTranFlowHDConfiguration : EntityTypeConfiguration<PosTranFlowHD>
    {
        public PosTranFlowHDConfiguration()
        {
            // Names the table explicitly so the mapping does not depend on EF's pluralising
            // table-name convention.
            ToTable("PosTranFlowHD");
            // Id is the sole primary key, so two entities with the same Id are treated by the
            // context as the same row.
            HasKey(p => p.Id);
            // On a reference type such as string, IsRequired makes the column NOT NULL and makes
            // EF validation reject a null value on SaveChanges. On a non-nullable value type it
            // changes nothing, because such a column is already NOT NULL.
            Property(p => p.TId).IsRequired();
            Property(p => p.Account).IsRequired();
            Property(p => p.WarehouseID).IsRequired();
            // A bare Property call adds no rule, so AuthID keeps its conventional nullability and
            // can be stored as null if its CLR type allows null.
            Property(p => p.AuthID);
            Property(p => p.BcatNo).IsRequired();
            Property(p => p.CanPrintBill).IsRequired();
            Property(p => p.CanSellDay);
            Property(p => p.ChangePriceFlag).IsRequired();
            Property(p => p.ChangePxFlag).IsRequired();
            Property(p => p.CustFlagGroup).IsRequired();
            Property(p => p.CustPluFlag).IsRequired();
            Property(p => p.DCMan).IsRequired();
            Property(p => p.DetailDefaultQty);
            Property(p => p.DiscAmt);
            Property(p => p.DiscFlag).IsRequired();
            Property(p => p.DiscState).IsRequired();
            Property(p => p.DiscStr).IsRequired();
            Property(p => p.DiscStrExt).IsRequired();
            Property(p => p.FlagGroup).IsRequired();
            Property(p => p.FlowNo).IsRequired();
            Property(p => p.FmText).IsRequired();
            Property(p => p.FoodType).IsRequired();
            Property(p => p.FoodWareID).IsRequired();
            Property(p => p.FromDev).IsRequired();
            Property(p => p.FromWxOpenId).IsRequired();
            // Givedqty must hold a value, while the quantity fields SaleQty and ReturnQty further
            // down are left optional.
            Property(p => p.Givedqty).IsRequired(); //IsNullable="false"
            Property(p => p.InUse).IsRequired();
            Property(p => p.IsDirectDisc).IsRequired();
            Property(p => p.IsNewItem).IsRequired();
            Property(p => p.ItemSeq);
            Property(p => p.Itemsize).IsRequired();
            Property(p => p.MainGivePluNo).IsRequired();
            Property(p => p.MemberPrice);
            Property(p => p.OperDate);
            Property(p => p.OperId).IsRequired();
            Property(p => p.OrgPrice);
            Property(p => p.OrgSiteNo);
            Property(p => p.OrgSuitDetail).IsRequired();
            Property(p => p.OrgUnitPrice);
            Property(p => p.PluName).IsRequired();
            Property(p => p.PluNo).IsRequired();
            Property(p => p.Plusubname).IsRequired();
            Property(p => p.Posno).IsRequired();
            Property(p => p.PrintFlag).IsRequired();
            Property(p => p.PrintKCFlag).IsRequired();
            Property(p => p.PrintKitAndKC).IsRequired();
            Property(p => p.PrintName).IsRequired();
            Property(p => p.PrintNameBK).IsRequired();
            Property(p => p.PrintNameKC).IsRequired();
            Property(p => p.QuickFlag).IsRequired();
            Property(p => p.ReturnQty);
            Property(p => p.SaleAmt).IsRequired(); //IsNullable="false"
            Property(p => p.SaleMan).IsRequired();
            Property(p => p.SalePrice).IsRequired(); //IsNullable="false"
            Property(p => p.SaleQty);
            Property(p => p.ScatNo).IsRequired();
            Property(p => p.ScoreRate);
            Property(p => p.SellWay).IsRequired();
            Property(p => p.SiteNo);
            Property(p => p.SpGroupID).IsRequired();
            Property(p => p.SpGroupProp).IsRequired();
            Property(p => p.SpMemberPrice);
            Property(p => p.SpPriceAmt);
            Property(p => p.StampStr).IsRequired();
            Property(p => p.StockPrice);
            Property(p => p.StockRate);
            Property(p => p.SuitIndex).IsRequired();
            Property(p => p.SuitNo).IsRequired();
            Property(p => p.TasteAmt);
            Property(p => p.TasteList).IsRequired();
            Property(p => p.TCStr).IsRequired();
            Property(p => p.TXMan).IsRequired();
            Property(p => p.TxMan1).IsRequired();
            Property(p => p.TxMan2).IsRequired();
            Property(p => p.TxManDZ).IsRequired();
            Property(p => p.UnitName).IsRequired();
            Property(p => p.UnitPrice).IsRequired(); //IsNullable="false"
            Property(p => p.Uploadflag).IsRequired(); //IsNullable="false"
            // Status is left optional here, unlike the order table's mapping, where Status is
            // required.
            Property(p => p.Status);
        }
    }
}
