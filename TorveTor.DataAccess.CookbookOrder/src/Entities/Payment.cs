/*
 * Maps one row of the Payment table. Id is the database-generated key, and TId is an ordinary
 * required column kept next to it.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace TorveTor.DataAccess.CookbookOrder.Entities
{
    [Table("Payment")]
    public class Payment
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }
        public int TId { get; set; }
        /// <summary>
        /// Each Int32?, decimal? and DateTime? column here can hold null, and a new instance starts
        /// with all of them null, while TId starts at 0.
        /// </summary>
        public Int32? TId_local { get; set; }
        public Int32? TAccount { get; set; }
        public string PayNo { get; set; }
        public string PayName { get; set; }
        public string PayStatus { get; set; }
        public string FlagGroup { get; set; }
        public string NetPay { get; set; }
        /// <summary>
        /// LQAmt, ScoreRate and PDiscRate are nullable decimals, so any code that sums or
        /// multiplies them has to handle null.
        /// </summary>
        public decimal? LQAmt { get; set; }
        public decimal? ScoreRate { get; set; }
        public decimal? PDiscRate { get; set; }
        public DateTime? CreateDate { get; set; }
        public DateTime? ModifyDate { get; set; }
        public string Remark { get; set; }
    }
}
