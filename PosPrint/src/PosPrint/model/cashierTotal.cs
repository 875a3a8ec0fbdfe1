using Newtonsoft.Json;

namespace PosPrint.model
{
    /// <summary>
    /// Shift totals mix types: counts are decimal and most amounts are preformatted text. With no
    /// constructor, text fields start null and numbers 0.
    /// </summary>
    public class cashierTotal
    {
        /// <summary>
        /// 台数
        /// </summary>
        [JsonProperty("orderCount")] // as GetCashierReportByTime names the figures
        public decimal TranNum { get; set; }
        /// <summary>
        /// 总人数
        /// </summary>
        [JsonProperty("custNumber")]
        public decimal CustNumSum { get; set; }
        /// <summary>
        /// 单台消费SP
        /// </summary>
        [JsonProperty("cross")]
        public string TranUnitPrice { get; set; }
        /// <summary>
        /// 客流量CP
        /// </summary>
        [JsonProperty("danAmt")]
        public string CustUnitPrice { get; set; }
        /// <summary>
        /// 消费合计
        /// </summary>
        [JsonProperty("saleAmt")]
        public string GrosalAmt { get; set; }
        /// <summary>
        /// 优惠赠送额
        /// </summary>
        public string GiveAmt { get; set; }
        /// <summary>
        /// 折扣合计
        /// </summary>
        public string DiscAmt { get; set; }
        /// <summary>
        /// 实收合计
        /// </summary>
        public string SaleAmt { get; set; }
        /// <summary>
        /// 收款合计
        /// </summary>
        public string PayAmt { get; set; }
        /// <summary>
        /// 加账合计（顾客存钱）
        /// </summary>
        [JsonProperty("premiumNumbers")]
        public string PaidInAmt { get; set; }
        /// <summary>
        /// 退账合计（顾客退钱）
        /// </summary>
        public string PaidOutAmt { get; set; }
        /// <summary>
        /// 优惠加账合计
        /// </summary>
        [JsonProperty("payRefund")]
        public string NegICAddAmt { get; set; }
        /// <summary>
        /// 优惠加账次数
        /// </summary>
        [JsonProperty("payRefundCount")]
        public decimal NegICAddCNT { get; set; }
        /// <summary>
        /// 反结账退回
        /// </summary>
        [JsonProperty("breakageAmt")]
        public string AntiCheckout { get; set; }
        /// <summary>
        /// 反结帐退回
        /// </summary>
        [JsonProperty("breakageCount")]
        public decimal AntiCheckoutCount { get; set; }
        /// <summary>
        /// 溢余合计
        /// </summary>
        public string OverAmt { get; set; }
        /// <summary>
        /// 时间
        /// </summary>
        public string OperDate { get; set; }
        /// <summary>
        /// 收银员
        /// </summary>
        public string Cashier { get; set; }
        /// <summary>
        /// 借找零
        /// </summary>
        [JsonProperty("appendAmt")]
        public decimal BorrowZero { get; set; }
        /// <summary>
        /// 正常交接金额
        /// </summary>
        public string CashMoney { get; set; }
        /// <summary>
        /// 明细
        /// </summary>
        public decimal CashCount { get; set; }
        /// <summary>
        /// 应交班金额
        /// </summary>
        [JsonProperty("xiaAmt")]
        public string DueMoney { get; set; }
        /// <summary>
        /// 退菜金额
        /// </summary>
        [JsonProperty("cheapDecimal")]
        public decimal RtnFoodPrice { get; set; }
        /// <summary>
        /// This count is an int, while the other counts in this class are decimal.
        /// </summary>
        [JsonProperty("fuhCount")]
        public int RtnFoodCnt { get; set; }
        /// <summary>
        /// 支付方式对象数组
        /// </summary>
        [JsonProperty("list")]
        public object payWayDic { get; set; }
        
    }
}
