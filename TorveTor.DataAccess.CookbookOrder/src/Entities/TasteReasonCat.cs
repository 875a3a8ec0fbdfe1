/*
 * Maps a TasteReasonCat row as a plain property bag. Apart from Id and TId every column is
 * nullable. SelMulti, TstCatStatus and TstCatStock are strings rather than booleans, so tests on
 * them compare text.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace TorveTor.DataAccess.CookbookOrder.Entities
{
    /// <summary>
    /// Taste category; its options refer to it by TasteCatNo.
    /// </summary>
    [Table("TasteReasonCat")]
    public class TasteReasonCat
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }
        public int TId { get; set; }
        public int? Id_local { get; set; }
        public DateTime? CreateTime { get; set; }
        public int? Account { get; set; }
        public DateTime? ModifyDate { get; set; }
        public DateTime? CreateDate { get; set; }
        /// <summary>
        /// TasteCatNo is plain text with no uniqueness declared in this class. A lookup by it can
        /// return more than one row unless the database forbids duplicates.
        /// </summary>
        public string TasteCatNo { get; set; }
        public string TasteCatName { get; set; }
        public string TasteCatStyle { get; set; }
        /// <summary>
        /// FDefColor and FIndex are int? and read as NULL when a row leaves them unset, so ordering
        /// by FIndex must decide where nulls go.
        /// </summary>
        public int? FDefColor { get; set; }
        public string SelMulti { get; set; }
        public int? FIndex { get; set; }
        public string TstCatStatus { get; set; }
        public string TstCatStock { get; set; }
    }
}
