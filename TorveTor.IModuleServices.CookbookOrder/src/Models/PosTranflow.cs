/*
 * Holds one transaction line as plain auto-properties: identifiers, Flowno and Itemseq, item
 * number and name, prices, quantities, discount amounts with text counterparts, and staff strings.
 * No member computes anything, so BeforeDiscAmt, DiscAmt and AfterDiscAmt agree only if the caller
 * sets them that way.
 */
using System;

namespace TorveTor.IModuleServices.CookbookOrder.Models
{
    public class PosTranflow
    {
        public int Id { get; set; }
        public int TId { get; set; }
        public int Account { get; set; }
        public string WarehouseID { get; set; }
        public string FoodWareID { get; set; }
        public string Flowno { get; set; }
        /// <summary>
        /// Itemseq is int? and can be null, unlike the int keys above.
        /// </summary>
        public int? Itemseq { get; set; }
        public string ShiftFlowno { get; set; }
        public string Pluno { get; set; }
        public string PluName { get; set; }
        /// <summary>
        /// UnitPrice, SalePrice and SaleAmt are the only non-nullable decimals in this class, and
        /// they read 0 when unset.
        /// </summary>
        public decimal UnitPrice { get; set; }
        public decimal SalePrice { get; set; }
        public decimal? AvPrice { get; set; }
        public decimal? SaleQty { get; set; }
        public decimal? DiscAmt { get; set; }
        public decimal? BeforeDiscAmt { get; set; }
        public decimal? AfterDiscAmt { get; set; }
        public string IsDirectDisc { get; set; }
        public string DiscStr { get; set; }
        public decimal SaleAmt { get; set; }
        public string SuitNo { get; set; }
        public string FoodType { get; set; }
        public string OrgSuitDetail { get; set; }
        public string SellWay { get; set; }
        public string OperId { get; set; }
        public string SaleMan { get; set; }
        /// <summary>
        /// operDate and orgUnitPrice begin in lowercase, so any case-sensitive name mapping must
        /// use that exact spelling.
        /// </summary>
        public DateTime? operDate { get; set; }
        public string Uploadflag { get; set; }
        /// <summary>
        /// AccDate is a string, while operDate and OpenDeskDate are DateTime?.
        /// </summary>
        public string AccDate { get; set; }
        public DateTime? OpenDeskDate { get; set; }
        public string DeskProperty { get; set; }
        public string BCatno { get; set; }
        public string SCatno { get; set; }
        public decimal? orgUnitPrice { get; set; }
        public string DiscStrCn { get; set; }
        public string TXMan { get; set; }
        /// <summary>
        /// TXAmt, DCAmt and FWAmt each have a string companion ending in Cn, and each pair is set
        /// independently.
        /// </summary>
        public decimal? TXAmt { get; set; }
        public string TXAmtCn { get; set; }
        public string DCMan { get; set; }
        public decimal? DCAmt { get; set; }
        public string DCAmtCn { get; set; }
        public decimal? FWAmt { get; set; }
        public string FWAmtCn { get; set; }
        public string TCStr { get; set; }
        public decimal? StockPrice { get; set; }
        public decimal? SpMemberPrice { get; set; }
        public string TimeBand { get; set; }
        public string FlownoExt { get; set; }
        public string Deskno { get; set; }
        public decimal? SpDiscAmt { get; set; }
        public string AuthID { get; set; }
        public string SpDiscType { get; set; }
        public decimal? StockRate { get; set; }
        public string Itemsize { get; set; }
        public string JsMan { get; set; }
        public string JsManDZ { get; set; }
        public string ZlMan { get; set; }
        public string JsTcCn { get; set; }
        public decimal? JsTcAmt { get; set; }
        public decimal? JsDZAmt { get; set; }
        public decimal? ZlTcAmt { get; set; }
        public decimal? CutTcAmt { get; set; }
        public string TmpPluName { get; set; }
        public decimal? SpUnitQty { get; set; }
        /// <summary>
        /// LdRtnQty, like SaleQty and SpUnitQty, is a nullable decimal quantity.
        /// </summary>
        public decimal? LdRtnQty { get; set; }
        public decimal? TasteAmt { get; set; }
    }
}
