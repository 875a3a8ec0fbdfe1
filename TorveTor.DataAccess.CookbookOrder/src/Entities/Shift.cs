/*
 * Maps one Shift row as a property bag. Amounts are nullable decimals and customer and transaction
 * counts are nullable ints. The shift's times are kept both as text (EndTime) and as DateTime?
 * (BTime, ETime).
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace TorveTor.DataAccess.CookbookOrder.Entities
{
    /// <summary>
    /// Shift handover record. Accdate is the accounting date as text.
    /// </summary>
    [Table("Shift")]
    public class Shift
    {
        /// <summary>
        /// The database generates Id on insert.
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }
        /// <summary>
        /// TId and Account are the only non-nullable columns besides Id, so they are saved as 0
        /// when unset. Every other column can be NULL.
        /// </summary>
        public int TId { get; set; }
        public int Account { get; set; }
        public string WarehouseID { get; set; }
        public string Flowno { get; set; }
        public string CashierId { get; set; }
        /// <summary>
        /// EndTime is a string whereas BTime and ETime are DateTime?. These are independent
        /// columns, and nothing here keeps them in step.
        /// </summary>
        public string EndTime { get; set; }
        public string OperName { get; set; }
        public string Accdate { get; set; }
        public decimal? GrosalAmt { get; set; }
        public decimal? DiscAmt { get; set; }
        public decimal? RtnAmt { get; set; }
        public decimal? SaleAmt { get; set; }
        public int? TranInCount { get; set; }
        public int? TranOutCount { get; set; }
        public int? CustNumber { get; set; }
        public int? CustManNumber { get; set; }
        public int? CustWoManNumber { get; set; }
        public int? CustChildNumber { get; set; }
        public string PayWay { get; set; }
        public decimal? PayAmt { get; set; }
        public decimal? OverAmt { get; set; }
        public decimal? ShiftAmt { get; set; }
        public decimal? PaidInAmt { get; set; }
        public decimal? PaidOutAmt { get; set; }
        public decimal? CardAddAmt { get; set; }
        public decimal? CardRealAmt { get; set; }
        public int? CardAddCnt { get; set; }
        public decimal? CardRtnAmt { get; set; }
        public decimal? CardRealRtnAmt { get; set; }
        public decimal? CardRtnCnt { get; set; }
        /// <summary>
        /// payCnt keeps its lowercase first letter; under the default mapping it binds to the
        /// column of that exact name.
        /// </summary>
        public int? payCnt { get; set; }
        public DateTime? BTime { get; set; }
        public DateTime? ETime { get; set; }
        public DateTime? OperDate { get; set; }
        public string Remark { get; set; }
        public string UploadFlag { get; set; }
        public decimal? UniqueID { get; set; }
        public decimal? GiveAmt { get; set; }
        public string TimeBand { get; set; }
        /// <summary>
        /// MinFlowNo and MaxFlowNo are strings, so a text comparison ranks "9" above "10"; range
        /// checks on them follow string order.
        /// </summary>
        public string MinFlowNo { get; set; }
        public string MaxFlowNo { get; set; }
        public decimal? RealRmbAmt { get; set; }
        public int? LkCount { get; set; }
        public int? FkCount { get; set; }
        public int? TkCount { get; set; }
        public decimal? MeCnt { get; set; }
        public decimal? AgentAmt { get; set; }
        public string ShiftUpdateFlag { get; set; }
    }
}
