/*
 * Maps one row of the OrdPayDetail table: a database-assigned TId key, text columns, an ItemSeq
 * integer and one decimal PayAmt, with no behavior.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace TorveTor.DataAccess.CookbookOrder.Entities
{
    [Table("OrdPayDetail")]
    public class OrdPayDetail
    {
        /// <summary>
        /// The database fills TId on insert, so callers leave it at 0 when they add a row.
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int TId { get; set; }
        public string WmFrom { get; set; }
        public string FlowNo { get; set; }
        public int ItemSeq { get; set; }
        public string PayNo { get; set; }
        public decimal PayAmt { get; set; }
        public string PayCardNo { get; set; }
        public string PayReamrk { get; set; }
        public string OutFlowNo { get; set; }
    }
}
