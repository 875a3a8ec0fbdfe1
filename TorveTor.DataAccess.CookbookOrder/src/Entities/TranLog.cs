/*
 * Maps a TranLog row as a plain property bag. It holds OperID, AuthID, Foodno and item columns,
 * with nullable Qty and Amt. Every time stamp (OperDate, DcTime) is stored as text.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace TorveTor.DataAccess.CookbookOrder.Entities
{
    /// <summary>
    /// Transaction log row (returns, transfers). OperDate is text; UploadFlag marks rows sent to head office.
    /// </summary>
    [Table("TranLog")]
    public class TranLog
    {
        /// <summary>
        /// The database generates Id on insert.
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }
        /// <summary>
        /// TId and TAccount are non-nullable and save as 0 when unset.
        /// </summary>
        public int TId { get; set; }
        public int TAccount { get; set; }
        public string WarehouseID { get; set; }
        public string TranType { get; set; }
        public string TranReason { get; set; }
        public string TranRemark { get; set; }
        /// <summary>
        /// OperDate and DcTime are text, so ordering rows by them follows string comparison rather
        /// than time.
        /// </summary>
        public string OperDate { get; set; }
        public string OperID { get; set; }
        public string AuthID { get; set; }
        public string Foodno { get; set; }
        public string FoodName { get; set; }
        public decimal? Qty { get; set; }
        public decimal? Amt { get; set; }
        public string DeskNo { get; set; }
        public string UnitName { get; set; }
        public string PosNo { get; set; }
        public string TimeBand { get; set; }
        public string DcTime { get; set; }
        public string ShiftFlowNo { get; set; }
        public string TranflowNo { get; set; }
        /// <summary>
        /// UploadFlag gets no default here, so a new row leaves it null unless set. If the
        /// context's validation marks it as required, SQLiteDataContext.SaveChanges writes "" in
        /// its place.
        /// </summary>
        public string UploadFlag { get; set; }
    }
}
