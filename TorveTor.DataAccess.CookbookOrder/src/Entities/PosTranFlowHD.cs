/*
 * Maps one row of the PosTranFlowHD table. Each row is an item line carrying FlowNo and ItemSeq,
 * item number and name, prices, quantities, discounts, print settings, operator fields and a
 * Status. Id is the database key. Its columns largely match SendDetail, so copying values between
 * the two needs care over the type and spelling differences noted below. No relation to other
 * tables is declared.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace TorveTor.DataAccess.CookbookOrder.Entities
{
    [Table("PosTranFlowHD")]
    public class PosTranFlowHD
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }
        public int TId { get; set; }
        public int Account { get; set; }
        public string WarehouseID { get; set; }
        public string FoodWareID { get; set; }
        public string FlowNo { get; set; }
        /// <summary>
        /// ItemSeq is int? here, while SendDetail.Itemseq is a non-nullable decimal, so converting
        /// between them needs a cast and a rule for null.
        /// </summary>
        public int? ItemSeq { get; set; }
        /// <summary>
        /// SiteNo and OrgSiteNo are nullable decimals, not integers.
        /// </summary>
        public decimal? SiteNo { get; set; }
        public string PluNo { get; set; }
        public string PluName { get; set; }
        /// <summary>
        /// UnitPrice, SalePrice and SaleAmt are the only required decimal amounts and start at 0.
        /// MemberPrice, SaleQty, DiscAmt, OrgPrice and the other money fields may be null.
        /// </summary>
        public decimal UnitPrice { get; set; }
        public decimal SalePrice { get; set; }
        public Decimal? MemberPrice { get; set; }
        public decimal? SaleQty { get; set; }
        public decimal? DiscAmt { get; set; }
        public string IsDirectDisc { get; set; }
        public string DiscStr { get; set; }
        public string DiscStrExt { get; set; }
        /// <summary>
        /// SaleAmt is a stored value, and nothing in this class derives it from SalePrice, SaleQty
        /// or DiscAmt.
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
        /// <summary>
        /// OperDate is nullable, so a row may have no operation time.
        /// </summary>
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
        /// <summary>
        /// IsNewItem exists only in this class, not in SendDetail.
        /// </summary>
        public string IsNewItem { get; set; }
        public string StampStr { get; set; }
        /// <summary>
        /// The property is spelled Posno here and PosNo in SendDetail, so code that copies fields
        /// by name will not pair these two.
        /// </summary>
        public string Posno { get; set; }
        public decimal? Givedqty { get; set; }
        public string CustPluFlag { get; set; }
        public string ChangePriceFlag { get; set; }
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
        public string FromDev { get; set; }
        public string FromWxOpenId { get; set; }
        public string FmText { get; set; }

        /// <summary>
        /// DefaultValue(0) is descriptive metadata and assigns nothing. Status starts at 0 only
        /// because that is the default for Int16. SendDetail has no Status column.
        /// </summary>
        [DefaultValue(0)]
        public Int16 Status { get; set; }
    }
}
