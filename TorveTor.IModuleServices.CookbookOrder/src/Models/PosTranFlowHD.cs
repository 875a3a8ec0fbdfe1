/*
 * Holds one row of a transaction flow as flat auto-properties: identifiers, item number and name,
 * prices, quantities, discount fields, print strings, staff strings and free text. No member
 * calculates anything, so any relation between SaleAmt, SalePrice, SaleQty and DiscAmt comes only
 * from what the caller sets. UnitPrice, SalePrice and SaleAmt are non-nullable and default to 0.
 * Most other amounts and quantities are nullable, and their null stays distinct from zero.
 */
using System;

namespace TorveTor.IModuleServices.CookbookOrder.Models
{
    /// <summary>
    /// 交易流水表
    /// </summary>
    public class PosTranFlowHD
    {
        public int Id { get; set; }
        public int TId { get; set; }
        public int Account { get; set; }
        public string WarehouseID { get; set; }
        public string FoodWareID { get; set; }
        public string FlowNo { get; set; }
        /// <summary>
        /// ItemSeq is int? while SiteNo is decimal?, and either may be null.
        /// </summary>
        public int? ItemSeq { get; set; }
        public decimal? SiteNo { get; set; }
        public string PluNo { get; set; }
        public string PluName { get; set; }
        /// <summary>
        /// UnitPrice and SalePrice are non-nullable, so an unset price reads as 0 rather than null.
        /// </summary>
        public decimal UnitPrice { get; set; }
        public decimal SalePrice { get; set; }
        /// <summary>
        /// MemberPrice, OrgPrice and OrgUnitPrice are nullable and stay null unless assigned.
        /// </summary>
        public decimal? MemberPrice { get; set; }
        /// <summary>
        /// SaleQty is a nullable decimal, so it can hold fractional quantities.
        /// </summary>
        public decimal? SaleQty { get; set; }
        public decimal? DiscAmt { get; set; }
        public string IsDirectDisc { get; set; }
        public string DiscStr { get; set; }
        public string DiscStrExt { get; set; }
        /// <summary>
        /// Non-nullable like the prices, and not computed here from SalePrice, SaleQty or DiscAmt.
        /// </summary>
        public decimal SaleAmt { get; set; }
        public string SuitIndex { get; set; }
        public string SuitNo { get; set; }
        public string FoodType { get; set; }
        public string OrgSuitDetail { get; set; }
        public string DiscFlag { get; set; }
        public string PrintFlag { get; set; }
        public string PrintName { get; set; }
        public decimal? OrgPrice { get; set; }
        public string SellWay { get; set; }
        public string OperId { get; set; }
        public string SaleMan { get; set; }
        public DateTime? OperDate { get; set; }
        public string TasteList { get; set; }
        public string Plusubname { get; set; }
        public string Uploadflag { get; set; }
        public string ChangePxFlag { get; set; }
        public decimal? OrgUnitPrice { get; set; }
        public string CanPrintBill { get; set; }
        public string FlagGroup { get; set; }
        public string BcatNo { get; set; }
        public string ScatNo { get; set; }
        public decimal? DetailDefaultQty { get; set; }
        public decimal? CanSellDay { get; set; }
        public string PrintNameKC { get; set; }
        public string PrintNameBK { get; set; }
        public string PrintKCFlag { get; set; }
        public string PrintKitAndKC { get; set; }
        public string UnitName { get; set; }
        /// <summary>
        /// ReturnQty is kept apart from SaleQty, and nothing here subtracts one from the other.
        /// </summary>
        public decimal? ReturnQty { get; set; }
        public string TXMan { get; set; }
        public string DCMan { get; set; }
        public string TCStr { get; set; }
        public string Itemsize { get; set; }
        public string GetSpType { get; set; }
        public decimal? StockPrice { get; set; }
        public decimal? SpMemberPrice { get; set; }
        public decimal? OrgSiteNo { get; set; }
        public string QuickFlag { get; set; }
        public string InUse { get; set; }
        public string IsNewItem { get; set; }
        public string StampStr { get; set; }
        public string Posno { get; set; }
        /// <summary>
        /// Givedqty is another nullable decimal quantity, independent of SaleQty.
        /// </summary>
        public decimal? Givedqty { get; set; }
        public string CustPluFlag { get; set; }
        public string ChangePriceFlag { get; set; }
        public string AuthID { get; set; }
        public string SpGroupID { get; set; }
        public string SpGroupProp { get; set; }
        public string MainGivePluNo { get; set; }
        public string DiscState { get; set; }
        /// <summary>
        /// TasteAmt and SpPriceAmt are nullable, so summing them needs a null check or the
        /// null-coalescing operator.
        /// </summary>
        public decimal? TasteAmt { get; set; }
        public decimal? SpPriceAmt { get; set; }
        public decimal? StockRate { get; set; }
        public string CustFlagGroup { get; set; }
        public string TxMan1 { get; set; }
        public string TxMan2 { get; set; }
        public string TxManDZ { get; set; }
        public decimal? ScoreRate { get; set; }
        public string FromDev { get; set; }
        public string FromWxOpenId { get; set; }
        /// <summary>
        /// 赠送信息
        /// </summary>
        public string FmText { get; set; }
        /// <summary>
        /// 训示类型（早上好\午市快捷餐\晚宵夜）
        /// </summary>
        public string Remark { get; set; }
        public string RemarkText { get; set; }
        public string RemarkText1 { get; set; }
        public string FeedText { get; set; }
        public string Feeds { get; set; }
        public string TempText { get; set; }
        public string Temps { get; set; }
        /// <summary>
        /// Status is a short that defaults to 0 when unset, and this class defines no values for
        /// it.
        /// </summary>
        public short Status { get; set; }
    }
}
