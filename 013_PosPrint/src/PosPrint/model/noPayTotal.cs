namespace PosPrint.model
{
    /// <summary>
    /// Totals for open tables not yet paid. All figures are decimal; only WareHouseName and PosNo
    /// are text, and they start null because there is no constructor.
    /// </summary>
    public class noPayTotal
    {
        /// <summary>
        /// 开台数
        /// </summary>
        public decimal OpenDeskCount { get; set; }
        /// <summary>
        /// 客流量
        /// </summary>
        public decimal CustNum { get; set; }
        /// <summary>
        /// 划价金额
        /// </summary>
        public decimal NopayAmt { get; set; }
        /// <summary>
        /// 单台消费
        /// </summary>
        public decimal TranUnitPrice { get; set; }
        /// <summary>
        /// 单人消费
        /// </summary>
        public decimal CustUnitPrice{ get; set; }
        /// <summary>
        /// 门店
        /// </summary>
        public string WareHouseName { get; set; }
        /// <summary>
        /// Pos机号
        /// </summary>
        public string PosNo { get; set; }


    }
}
