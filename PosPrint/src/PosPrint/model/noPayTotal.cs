using Newtonsoft.Json;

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
        [JsonProperty("tableUsed")] // as GetNoPayReportStatistics names the figures
        public decimal OpenDeskCount { get; set; }
        /// <summary>
        /// 客流量
        /// </summary>
        [JsonProperty("custNumber")]
        public decimal CustNum { get; set; }
        /// <summary>
        /// 划价金额
        /// </summary>
        [JsonProperty("totalAmt")]
        public decimal NopayAmt { get; set; }
        /// <summary>
        /// 单台消费
        /// </summary>
        [JsonProperty("averageAmt")]
        public decimal TranUnitPrice { get; set; }
        /// <summary>
        /// 单人消费
        /// </summary>
        [JsonProperty("averageTable")]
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
