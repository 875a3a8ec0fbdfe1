/*
 * Maps rows of the KitDetail table; each row carries text fields plus quantity and price values,
 * and the key is a database-generated long TId. The class holds data only.
 */
namespace TorveTor.DataAccess.CookbookOrder.Entities
{
    using System.Diagnostics.CodeAnalysis;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Data.SqlClient;

    [Table("KitDetail")]
    public class KitDetail
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public long TId { get; set; }
        public string WarehouseID { get; set; }
        public string flowno { get; set; }
        /// <summary>
        /// itemseq is a required long, so rows created without it carry 0.
        /// </summary>
        public long itemseq { get; set; }
        public string siteno { get; set; }
        public string foodType { get; set; }
        public string pluName { get; set; }
        /// <summary>
        /// Qty, unitPrice and CanSellDay are non-nullable decimals: an empty value cannot be
        /// represented, and unset ones read 0.
        /// </summary>
        public decimal Qty { get; set; }
        public decimal unitPrice { get; set; }
        public string tasteStr { get; set; }
        public decimal CanSellDay { get; set; }
        public string unitName { get; set; }
        public string bcatno { get; set; }
        public string scatno { get; set; }
        public string itemsize { get; set; }
        public string Remark { get; set; }
        public string pluno { get; set; }
        public string plusubName { get; set; }
        public string suitPluName { get; set; }
        public string RtnReason { get; set; }
        public string MainPrtName { get; set; }
        public string HcFlag { get; set; }
        /// <summary>
        /// HcQty is a string beside numeric fields, so any arithmetic on it needs a parse step
        /// first.
        /// </summary>
        public string HcQty { get; set; }
        public string QtyMark { get; set; }
    }
}
