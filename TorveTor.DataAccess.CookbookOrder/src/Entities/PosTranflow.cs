/*
 * Maps one row of the PosTranflow table to a plain property bag with no behaviour of its own; Id
 * is the only key the code declares, and the database generates it. Money and quantity columns mix
 * non-nullable decimals, which read 0 when never set, with nullable ones that stay NULL. A reader
 * must therefore treat both 0 and null as possible "no value". Dates appear both as DateTime?
 * (operDate, OpenDeskDate) and as text (AccDate).
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace TorveTor.DataAccess.CookbookOrder.Entities
{
    /// <summary>
    /// Settled sale line, keyed by Flowno plus Itemseq.
    /// </summary>
    [Table("PosTranflow")]
    public class PosTranflow
    {
        /// <summary>
        /// The database assigns Id on insert, so a value set beforehand is not used; after saving,
        /// the generated number is on the entity.
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }
        public int TId { get; set; }
        public int Account { get; set; }
        public string WarehouseID { get; set; }
        public string FoodWareID { get; set; }
        public string Flowno { get; set; }
        public int? Itemseq { get; set; }
        public string ShiftFlowno { get; set; }
        public string Pluno { get; set; }
        public string PluName { get; set; }
        /// <summary>
        /// UnitPrice, SalePrice and SaleAmt are non-nullable, so a line built without them is saved
        /// with 0. For example, a new PosTranflow with only Pluno set stores SaleAmt as 0, not
        /// NULL.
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
        /// operDate and orgUnitPrice keep a lowercase first letter. Under the default mapping the
        /// property name is the column name, so renaming either property changes the column it maps
        /// to.
        /// </summary>
        public DateTime? operDate { get; set; }
        public string Uploadflag { get; set; }
        /// <summary>
        /// AccDate is text while operDate is a DateTime?, so comparing or sorting accounting dates
        /// works on the string form.
        /// </summary>
        public string AccDate { get; set; }
        public DateTime? OpenDeskDate { get; set; }
        public string DeskProperty { get; set; }
        public string BCatno { get; set; }
        public string SCatno { get; set; }
        public decimal? orgUnitPrice { get; set; }
        public string DiscStrCn { get; set; }
        public string TXMan { get; set; }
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
        public decimal? LdRtnQty { get; set; }
        public decimal? TasteAmt { get; set; }
    }
}
