/*
 * Maps one row of the SendDetail table, an item line with nearly the same columns as
 * PosTranFlowHD: item number and name, prices, quantities, discounts, print, operator and source
 * fields. Id is the database key. Several names and types differ from PosTranFlowHD, so values
 * cannot be copied by matching names alone.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace TorveTor.DataAccess.CookbookOrder.Entities
{
    [Table("SendDetail")]
    public class SendDetail
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }
        public int TId { get; set; }
        /// <summary>
        /// TAccount is a required int here, where PosTranFlowHD names the column Account.
        /// </summary>
        public int TAccount { get; set; }
        public string WarehouseID { get; set; }
        public string Flowno { get; set; }
        /// <summary>
        /// Itemseq is a non-nullable decimal while PosTranFlowHD.ItemSeq is int?, so a null there
        /// has no direct equivalent here.
        /// </summary>
        public decimal Itemseq { get; set; }
        public decimal? Siteno { get; set; }
        public string Pluno { get; set; }
        public string PluName { get; set; }
        /// <summary>
        /// UnitPrice, SalePrice and SaleAmt are the required amounts and start at 0, and every
        /// other money field may be null.
        /// </summary>
        public decimal UnitPrice { get; set; }
        public decimal SalePrice { get; set; }
        public decimal? MemberPrice { get; set; }
        public decimal? SaleQty { get; set; }
        public decimal? DiscAmt { get; set; }
        /// <summary>
        /// Flowno, Siteno, Pluno, isDirectDisc, orgSuitDetail, plusubname, BCatNo and SCatNo differ
        /// only in letter case from the PosTranFlowHD names.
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
        public decimal? OrgPrice { get; set; }
        public string SellWay { get; set; }
        public string OperId { get; set; }
        public string SaleMan { get; set; }
        public DateTime? OperDate { get; set; }
        public string TasteList { get; set; }
        public string plusubname { get; set; }
        public string Uploadflag { get; set; }
        public string ChangePxFlag { get; set; }
        public decimal? OrgUnitPrice { get; set; }
        public string CanPrintBill { get; set; }
        public string FlagGroup { get; set; }
        public string BCatNo { get; set; }
        public string SCatNo { get; set; }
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
        public decimal? StockPrice { get; set; }
        public decimal? SpMemberPrice { get; set; }
        public decimal? OrgSiteNo { get; set; }
        public string StampStr { get; set; }
        public decimal? Givedqty { get; set; }
        public string CustPluFlag { get; set; }
        public string ChangePriceFlag { get; set; }
        /// <summary>
        /// PosNo is spelled Posno in PosTranFlowHD. This class also has no IsNewItem or Status
        /// property.
        /// </summary>
        public string PosNo { get; set; }
        public string AuthID { get; set; }
        public string SpGroupID { get; set; }
        public string SpGroupProp { get; set; }
        public string MainGivePluNo { get; set; }
        public string DiscState { get; set; }
        public decimal? TasteAmt { get; set; }
        public decimal? SpPriceAmt { get; set; }
        public decimal? StockRate { get; set; }
        public string CustFlagGroup { get; set; }
        public string TxMan1 { get; set; }
        public string TxMan2 { get; set; }
        public string TxManDZ { get; set; }
        public decimal? ScoreRate { get; set; }
        /// <summary>
        /// QuickFlag, InUse, FromDev, FromWxOpenId and FmText are plain strings, and this class
        /// does not check their allowed values.
        /// </summary>
        public string QuickFlag { get; set; }
        public string InUse { get; set; }
        public string FromDev { get; set; }
        public string FromWxOpenId { get; set; }
        public string FmText { get; set; }
    }
}
