using Newtonsoft.Json;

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
        [JsonProperty("SaleAmts")] // as GetPosTranPayByBeginTime names the figures
        public decimal SaleAmt { get; set; }
        /// <summary>
        /// 消费合计
        /// </summary>
        [JsonProperty("SaleAmt")]
        public decimal GrosalAmt { get; set; }
        /// <summary>
        /// 已结账账单数
        /// </summary>
        [JsonProperty("SaleMan")]
        public int TranCount { get; set; }
        /// <summary>
        /// 单ICT总额
        /// </summary>
        [JsonProperty("orderPrice")]
        public decimal ItemAvgAmt {get; set;}
        /// <summary>
        /// 账单次数
        /// </summary>
        [JsonProperty("customerPrice")]
        public decimal TranAmt{get; set;}
    }
}
