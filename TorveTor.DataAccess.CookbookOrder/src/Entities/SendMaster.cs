/*
 * Maps a row of the SendMaster table as a plain property bag. It has no navigation property, so
 * the detail lines must be fetched by a separate query on the shared columns. Only Id, TId,
 * TAccount and PayAmt are non-nullable.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace TorveTor.DataAccess.CookbookOrder.Entities
{
    /// <summary>
    /// Delivery order header, joined to its SendDetail lines by WarehouseID and Flowno.
    /// </summary>
    [Table("SendMaster")]
    public class SendMaster
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }
        public int TId { get; set; }
        public int TAccount { get; set; }
        public string WarehouseID { get; set; }
        public string Flowno { get; set; }
        public string Tel { get; set; }
        /// <summary>
        /// PayAmt is a non-nullable decimal and is stored as 0 when unset. FGrosalAmt, FDiscAmt,
        /// GiveAmt and SendPreAmt can be NULL instead.
        /// </summary>
        public decimal PayAmt { get; set; }
        public string Remark { get; set; }
        public string CustName { get; set; }
        public string SenderID { get; set; }
        public string SenderName { get; set; }
        /// <summary>
        /// OperDate and SendDate are DateTime?, unlike the text dates of several other tables, so
        /// they compare as dates and may be NULL.
        /// </summary>
        public DateTime? OperDate { get; set; }
        public string OperId { get; set; }
        public string Address { get; set; }
        public string SendFlag { get; set; }
        public decimal? FGrosalAmt { get; set; }
        public decimal? FDiscAmt { get; set; }
        public decimal? GiveAmt { get; set; }
        public string PayFlag { get; set; }
        public DateTime? SendDate { get; set; }
        public decimal? SendPreAmt { get; set; }
        public string TranFlowNo { get; set; }
    }
}
