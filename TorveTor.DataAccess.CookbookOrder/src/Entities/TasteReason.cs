/*
 * Maps a TasteReason row as a plain property bag. The category column is spelled TasteCatno here
 * but TasteCatNo in TasteReasonCat; the two are matched only by comparing their string values.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace TorveTor.DataAccess.CookbookOrder.Entities
{
    [Table("TasteReason")]
    public class TasteReason
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }
        /// <summary>
        /// Only Id and TId are non-nullable. Every other column may be NULL, including CreateTime,
        /// ModifyDate and CreateDate.
        /// </summary>
        public int TId { get; set; }
        public int? Id_local { get; set; }
        public DateTime? CreateTime { get; set; }
        public int? Account { get; set; }
        public DateTime? ModifyDate { get; set; }
        public DateTime? CreateDate { get; set; }
        public string TasteNo { get; set; }
        public string TasteCatno { get; set; }
        public string TasteName { get; set; }
        /// <summary>
        /// ReasonAmt may be NULL, so summing it needs a fallback such as GetValueOrDefault(), which
        /// gives 0.
        /// </summary>
        public decimal? ReasonAmt { get; set; }
        public string Remark { get; set; }
        public string AmtStyle { get; set; }
        public string QtyStyle { get; set; }
    }
}
