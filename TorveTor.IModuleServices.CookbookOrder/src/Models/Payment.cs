/*
 * Carries a payment record's identifiers, name, status text, optional amounts and rates, and dates
 * as plain auto-properties with no logic, so any value, null included, is accepted as set.
 */
using System;

namespace TorveTor.IModuleServices.CookbookOrder.Models
{
    public class Payment
    {
        public int Id { get; set; }
        public int TId { get; set; }
        public int? TId_local { get; set; }
        /// <summary>
        /// 本地门店
        /// </summary>
        public int? TAccount { get; set; }

        /// <summary>
        /// 支付编号
        /// </summary>
        public string PayNo { get; set; }
        /// <summary>
        /// 支付名称
        /// </summary>
        public string PayName { get; set; }
        /// <summary>
        /// 启用状态
        /// </summary>
        public string PayStatus { get; set; }
        public string FlagGroup { get; set; }
        public string NetPay { get; set; }
        /// <summary>
        /// LQAmt, ScoreRate and PDiscRate are nullable decimals, so arithmetic on them needs a null
        /// check first.
        /// </summary>
        public decimal? LQAmt { get; set; }
        public decimal? ScoreRate { get; set; }
        public decimal? PDiscRate { get; set; }
        public DateTime? CreateDate { get; set; }
        public DateTime? ModifyDate { get; set; }
        public string Remark { get; set; }
    }
}
