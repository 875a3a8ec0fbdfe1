namespace TorveTor.Core.Common.Pay.Model.DradaRo
{
    /// <summary>
    /// Payment method definition. PayStatus, FlagGroup and NetPay are free strings with no fixed
    /// set of values declared here.
    /// </summary>
    public class TblPayment : TDEntityBase
    {
        /// <summary>
        /// 付款编码
        /// </summary>
        public string PayNo { get; set; }

        /// <summary>
        /// 付款名称
        /// </summary>
        public string PayName { get; set; }

        /// <summary>
        /// 付款方式状态
        /// </summary>
        public string PayStatus { get; set; }

        /// <summary>
        /// 付款方式分组
        /// </summary>
        public string FlagGroup { get; set; }

        /// <summary>
        /// 是否纳入净收
        /// </summary>
        public string NetPay { get; set; }

        /// <summary>
        /// 找零限额
        /// </summary>
        public decimal FLQAmt { get; set; }

        /// <summary>
        /// 可兑换积分比率
        /// </summary>
        public decimal ScoreRate { get; set; }

        /// <summary>
        /// 付款折扣比率
        /// </summary>
        public decimal PDiscRate { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string Remark { get; set; }
    }
}
