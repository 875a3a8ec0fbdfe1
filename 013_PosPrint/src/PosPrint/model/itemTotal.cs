namespace PosPrint.model
{
    /// <summary>
    /// No constructor; every total starts at 0. TranCount is an int while the other figures are
    /// decimal, and an average over it must handle zero bills.
    /// </summary>
    public class itemTotal
    {
        /// <summary>
        /// 赠送额
        /// </summary>
        public decimal GiveAmt { get; set; }
        /// <summary>
        /// 折扣额
        /// </summary>
        public decimal DiscAmt { get; set; }
        /// <summary>
        /// 实收额
        /// </summary>
        public decimal SaleAmt { get; set; }
        /// <summary>
        /// 消费合计
        /// </summary>
        public decimal GrosalAmt { get; set; }
        /// <summary>
        /// 已结账账单数
        /// </summary>
        public int TranCount { get; set; }
        /// <summary>
        /// 单ICT总额
        /// </summary>
        public decimal ItemAvgAmt {get; set;}
        /// <summary>
        /// 账单次数
        /// </summary>
        public decimal TranAmt{get; set;}
    }
}
