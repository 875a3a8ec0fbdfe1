/*
 * Maps PosTranflow line records to the PosTranflow table with Id as the key and sets which columns
 * must hold a value. Properties listed without IsRequired keep their CLR type's nullability. These
 * are AccDate, AuthID, DCAmtCn, DCMan, JsDZAmt, JsTcAmt, JsTcCn, OpenDeskDate, operDate,
 * OrgSuitDetail, SpMemberPrice, SuitNo, TCStr, TimeBand, TXAmt and ZlTcAmt. Every other listed
 * property becomes a non-nullable column.
 */
using TorveTor.DataAccess.CookbookOrder.Entities;
using System.Data.Entity.ModelConfiguration;

namespace TorveTor.DataAccess.CookbookOrder.Configurations
{
    public class PosTranflowConfiguration : EntityTypeConfiguration<PosTranflow>
    {
        public PosTranflowConfiguration()
        {
            ToTable("PosTranflow");
            // TId, Account and WarehouseID are configured twice below, and Id is also marked
            // required. Property returns the same per-property configuration on each call, so a
            // repeated IsRequired has the same effect as a single one.
            HasKey(p => p.Id);
            Property(p => p.TId).IsRequired();
            Property(p => p.Account).IsRequired();
            Property(p => p.WarehouseID).IsRequired();
            Property(p => p.AccDate);
            Property(p => p.Account).IsRequired();
            Property(p => p.AfterDiscAmt).IsRequired();
            Property(p => p.AuthID);
            Property(p => p.AvPrice).IsRequired();
            Property(p => p.BCatno).IsRequired();
            Property(p => p.BeforeDiscAmt).IsRequired();
            Property(p => p.CutTcAmt).IsRequired();
            Property(p => p.DCAmt).IsRequired();
            // DCAmt above is required, but DCAmtCn and DCMan are not, so a row may hold the amount
            // without these two values.
            Property(p => p.DCAmtCn);
            Property(p => p.DCMan);
            Property(p => p.Deskno).IsRequired();
            Property(p => p.DeskProperty).IsRequired();
            Property(p => p.DiscAmt).IsRequired();
            Property(p => p.DiscStr).IsRequired();
            Property(p => p.DiscStrCn).IsRequired();
            Property(p => p.Flowno).IsRequired();
            Property(p => p.FlownoExt).IsRequired();
            Property(p => p.FoodType).IsRequired();
            Property(p => p.FoodWareID).IsRequired();
            Property(p => p.FWAmt).IsRequired();
            Property(p => p.FWAmtCn).IsRequired();
            Property(p => p.Id).IsRequired();
            Property(p => p.IsDirectDisc).IsRequired();
            Property(p => p.Itemseq).IsRequired();
            Property(p => p.Itemsize).IsRequired();
            // JsDZAmt, JsTcAmt and JsTcCn are optional, while JsMan and JsManDZ beside them are
            // required.
            Property(p => p.JsDZAmt);
            Property(p => p.JsMan).IsRequired();
            Property(p => p.JsManDZ).IsRequired();
            Property(p => p.JsTcAmt);
            Property(p => p.JsTcCn);
            Property(p => p.LdRtnQty).IsRequired();
            // Both date columns here, like AccDate, are left at their type's nullability.
            Property(p => p.OpenDeskDate);
            Property(p => p.operDate);
            Property(p => p.OperId).IsRequired();
            Property(p => p.OrgSuitDetail);
            Property(p => p.orgUnitPrice).IsRequired();
            Property(p => p.Pluno).IsRequired();
            Property(p => p.SaleAmt).IsRequired();
            Property(p => p.SaleMan).IsRequired();
            Property(p => p.SalePrice).IsRequired();
            Property(p => p.SaleQty).IsRequired();
            Property(p => p.SCatno).IsRequired();
            Property(p => p.SellWay).IsRequired();
            Property(p => p.ShiftFlowno).IsRequired();
            Property(p => p.SpDiscAmt).IsRequired();
            Property(p => p.SpDiscType).IsRequired();
            Property(p => p.SpMemberPrice);
            Property(p => p.SpUnitQty).IsRequired();
            Property(p => p.StockPrice).IsRequired();
            Property(p => p.StockRate).IsRequired();
            Property(p => p.SuitNo);
            Property(p => p.TasteAmt).IsRequired();
            Property(p => p.TCStr);
            Property(p => p.TId).IsRequired();
            Property(p => p.TimeBand);
            Property(p => p.TmpPluName).IsRequired();
            // TXAmt is optional while TXAmtCn and TXMan are required. FWAmt and FWAmtCn are both
            // required. The amount and Cn pairs therefore do not share one rule, so check each
            // side before changing the other.
            Property(p => p.TXAmt);
            Property(p => p.TXAmtCn).IsRequired();
            Property(p => p.TXMan).IsRequired();
            Property(p => p.UnitPrice).IsRequired();
            Property(p => p.Uploadflag).IsRequired();
            Property(p => p.WarehouseID).IsRequired();
            Property(p => p.ZlMan).IsRequired();
            // ZlTcAmt, the last mapping, is optional, while ZlMan above it is required.
            Property(p => p.ZlTcAmt);
        }
    }
}
