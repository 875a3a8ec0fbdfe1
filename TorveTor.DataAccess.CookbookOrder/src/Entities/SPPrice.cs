/*
 * Maps a row of the SPPrice table as a plain property bag. Every price, quantity and discount
 * column is nullable, while the date and time bounds are stored as strings, so any range check
 * against them compares text.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace TorveTor.DataAccess.CookbookOrder.Entities
{
    /// <summary>
    /// Special price promotion row; SpPrice and Discount are both nullable.
    /// </summary>
    [Table("SPPrice")]
    public class SPPrice
    {
        /// <summary>
        /// Identity key: the database fills Id on insert.
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }
        /// <summary>
        /// TId is a non-nullable int and is saved as 0 if never set, unlike the nullable TId_local
        /// and TAccount.
        /// </summary>
        public int TId { get; set; }
        public int? TId_local { get; set; }
        public int? TAccount { get; set; }
        public string WarehouseID { get; set; }
        public string ProductNo { get; set; }
        public string PmSheetNo { get; set; }
        public string SpType { get; set; }
        public decimal? OldPrice { get; set; }
        public decimal? SpPrice { get; set; }
        public decimal? Discount { get; set; }
        public decimal? SaleQty { get; set; }
        public decimal? SoldQty { get; set; }
        /// <summary>
        /// StartDate through EndTime are strings, so a plain text comparison orders "9:00" after
        /// "10:00".
        /// </summary>
        public string StartDate { get; set; }
        public string EndDate { get; set; }
        public string StartTime { get; set; }
        public string EndTime { get; set; }
        public string WeekStr { get; set; }
        public string SpStyle { get; set; }
        public string DtlPluNo { get; set; }
        public string GrpID { get; set; }
    }
}
