namespace TorveTor.Models
{
    /// <summary>
    /// Holds what the second screen shows during checkout. Every amount is nullable, so a field
    /// left null stays distinct from one set to zero, such as a member with no balance or a sale
    /// with no change.
    /// </summary>
    public class SecondaryScreenData
    {
        /// <summary>
        /// 展示界面标题结算单
        /// </summary>
        public string Title { get; set; }
        /// <summary>
        /// 会员姓名
        /// </summary>
        public string MemberName { get; set; }
        /// <summary>
        /// 会员余额
        /// </summary>
        public decimal? StoredValue { get; set; }
        /// <summary>
        /// 会员积分
        /// </summary>
        public decimal? Integral { get; set; }
        /// <summary>
        /// 品项名称
        /// </summary>
        public string PluName { get; set; }
        /// <summary>
        /// 数量
        /// </summary>
        public decimal? Qty { get; set; }
        /// <summary>
        /// 单价
        /// </summary>
        public decimal? UnitPrice { get; set; }
        /// <summary>
        /// 总价
        /// </summary>
        public decimal? Total { get; set; }
        /// <summary>
        /// 应收金额
        /// </summary>
        public decimal? Receivables { get; set; }
        /// <summary>
        /// 找零
        /// </summary>
        public decimal? Change { get; set; }
    }
}
