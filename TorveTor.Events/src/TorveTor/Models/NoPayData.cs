namespace TorveTor.Models
{
    /// <summary>
    /// Carries one dish's deducted amount and its share of the bill; Qty is nullable, so a missing
    /// quantity stays distinct from zero.
    /// </summary>
    public class NoPayData
    {
        /// <summary>
        /// 菜品编码
        /// </summary>
        public string Pluno { get; set; }
        /// <summary>
        /// 品项名备注
        /// </summary>
        public string PluName { get; set; }
        /// <summary>
        /// 品项数量
        /// </summary>
        public decimal? Qty { get; set; }
        /// <summary>
        /// 核减金额
        /// </summary>
        public decimal Amt { get; set; }
        /// <summary>
        /// 核减占比
        /// </summary>
        public decimal Proportion { get; set; }
    }
}
