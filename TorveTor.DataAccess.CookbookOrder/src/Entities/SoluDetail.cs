/*
 * Maps a SoluDetail row as a plain property bag. SoluItem is a non-nullable int beside the text
 * SoluNo. The time window BTime/ETime is text, while the amount bounds StartAmt/EndAmt are
 * nullable decimals.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace TorveTor.DataAccess.CookbookOrder.Entities
{
    [Table("SoluDetail")]
    public class SoluDetail
    {
        /// <summary>
        /// The database generates Id on insert.
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }
        public int TId { get; set; }
        public int? TId_local { get; set; }
        public int Account { get; set; }
        public string WarehouseId { get; set; }
        public string SoluType { get; set; }
        public string SoluNo { get; set; }
        /// <summary>
        /// SoluItem has no null state, so an unset item is stored as 0.
        /// </summary>
        public int SoluItem { get; set; }
        public string KeyNo { get; set; }
        public string BTime { get; set; }
        public string ETime { get; set; }
        public decimal? SoluAmt { get; set; }
        public string KitPrt1 { get; set; }
        public string KitPrt2 { get; set; }
        public string KitPrt3 { get; set; }
        public string KitPrtKc { get; set; }
        /// <summary>
        /// Either amount bound may be NULL, so code comparing SoluAmt against them must handle a
        /// missing bound.
        /// </summary>
        public decimal? StartAmt { get; set; }
        public decimal? EndAmt { get; set; }
        public string GiftType { get; set; }
        public string Remark { get; set; }
    }
}
