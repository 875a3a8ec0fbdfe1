/*
 * Holds one line of a send order: item sequence, food number and name, unit, prices, quantities,
 * discount strings, suit fields, print routing fields and staff. It shares Flowno, TId, TAccount
 * and WarehouseID field names with SendMaster. Non-nullable numbers read 0 when unset, while
 * nullable ones stay null.
 */
using System;

namespace TorveTor.IModuleServices.CookbookOrder.Models
{
    public class SendDetail
    {
        /// <summary>
        /// Id, TId and TAccount are plain ints, so an unset value reads 0, not null.
        /// </summary>
        public int Id { get; set; }
        public int TId { get; set; }
        public int TAccount { get; set; }
        public string WarehouseID { get; set; }
        public string Flowno { get; set; }
        /// <summary>
        /// Itemseq is a decimal, not an int, so a fractional sequence value is kept as sent.
        /// </summary>
        public decimal Itemseq { get; set; }
        /// <summary>
        /// Siteno is nullable, unlike Itemseq; OrgSiteNo below is the same type.
        /// </summary>
        public decimal? Siteno { get; set; }
        public string Pluno { get; set; }
        public string PluName { get; set; }
        /// <summary>
        /// UnitPrice, SalePrice and SaleAmt read 0 when never set, while MemberPrice, SaleQty and
        /// DiscAmt are nullable, so callers must tell null apart from 0.
        /// </summary>
        public decimal UnitPrice { get; set; }
        public decimal SalePrice { get; set; }
        public decimal? MemberPrice { get; set; }
        public decimal? SaleQty { get; set; }
        public decimal? DiscAmt { get; set; }
        /// <summary>
        /// isDirectDisc and the other flag fields are strings, not bools, so this type does not
        /// limit which values they hold.
        /// </summary>
        public string isDirectDisc { get; set; }
        public string DiscStr { get; set; }
        public string DiscStrExt { get; set; }
        public decimal SaleAmt { get; set; }
        public string SuitIndex { get; set; }
        public string SuitNo { get; set; }
        public string FoodType { get; set; }
        public string orgSuitDetail { get; set; }
        public string DiscFlag { get; set; }
        public string PrintFlag { get; set; }
        public string PrintName { get; set; }
        /// <summary>
        /// OrgPrice and OrgUnitPrice are nullable, so a line with no original price carries null
        /// rather than 0.
        /// </summary>
        public decimal? OrgPrice { get; set; }
        public string SellWay { get; set; }
        public string OperId { get; set; }
        public string SaleMan { get; set; }
        /// <summary>
        /// OperDate is the only date field on the line and is nullable.
        /// </summary>
        public DateTime? OperDate { get; set; }
        /// <summary>
        /// TasteList, DiscStr and TCStr are kept as single strings, not lists.
        /// </summary>
        public string TasteList { get; set; }
        public string plusubname { get; set; }
        public string Uploadflag { get; set; }
        public string ChangePxFlag { get; set; }
        public decimal? OrgUnitPrice { get; set; }
        public string CanPrintBill { get; set; }
        public string FlagGroup { get; set; }
        public string BCatNo { get; set; }
        public string SCatNo { get; set; }
        /// <summary>
        /// DetailDefaultQty and CanSellDay are nullable decimals, so either may be absent.
        /// </summary>
        public decimal? DetailDefaultQty { get; set; }
        public decimal? CanSellDay { get; set; }
        public string PrintNameKC { get; set; }
        public string PrintNameBK { get; set; }
        public string PrintKCFlag { get; set; }
        public string PrintKitAndKC { get; set; }
        public string UnitName { get; set; }
        public decimal? ReturnQty { get; set; }
        public string TXMan { get; set; }
        public string DCMan { get; set; }
        public string TCStr { get; set; }
        public string Itemsize { get; set; }
        public string GetSpType { get; set; }
        /// <summary>
        /// StockPrice, SpMemberPrice and StockRate are nullable decimals, independent of SalePrice.
        /// </summary>
        public decimal? StockPrice { get; set; }
        public decimal? SpMemberPrice { get; set; }
        public decimal? OrgSiteNo { get; set; }
        public string StampStr { get; set; }
        public decimal? Givedqty { get; set; }
        public string CustPluFlag { get; set; }
        public string ChangePriceFlag { get; set; }
        public string PosNo { get; set; }
        public string AuthID { get; set; }
        public string SpGroupID { get; set; }
        public string SpGroupProp { get; set; }
        public string MainGivePluNo { get; set; }
        public string DiscState { get; set; }
        /// <summary>
        /// TasteAmt and SpPriceAmt are nullable, kept apart from SaleAmt.
        /// </summary>
        public decimal? TasteAmt { get; set; }
        public decimal? SpPriceAmt { get; set; }
        public decimal? StockRate { get; set; }
        public string CustFlagGroup { get; set; }
        public string TxMan1 { get; set; }
        public string TxMan2 { get; set; }
        public string TxManDZ { get; set; }
        public decimal? ScoreRate { get; set; }
        public string QuickFlag { get; set; }
        public string InUse { get; set; }
        public string FromDev { get; set; }
        public string FromWxOpenId { get; set; }
        public string FmText { get; set; }
    }
}
