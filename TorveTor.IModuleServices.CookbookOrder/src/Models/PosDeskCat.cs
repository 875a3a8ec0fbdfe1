using System;

namespace TorveTor.IModuleServices.CookbookOrder.Models
{
    /// <summary>
    /// Table category, which holds the minimum-spend, service-charge and seating rules shared by
    /// the tables that reference its DeskCatNo.
    /// </summary>
    public class PosDeskCat
    {
        public int Id { get; set; }
        public int TId { get; set; }
        public int? Id_local { get; set; }
        public int Account { get; set; }
        /// <summary>
        /// 仓库
        /// </summary>
        public string WarehouseId { get; set; }
        /// <summary>
        /// 台位类编号
        /// </summary>
        public string DeskCatNo { get; set; }
        /// <summary>
        /// 台位类名称
        /// </summary>
        public string DeskCatName { get; set; }
        /// <summary>
        /// The price and charge modes are held as string codes. Their meanings are set outside this
        /// class.
        /// </summary>
        public string SalePriceSet { get; set; }
        /// <summary>
        /// 消费控制类型
        /// </summary>
        public string LowType { get; set; }
        /// <summary>
        /// 消费控制金额
        /// </summary>
        public decimal? LowAmt { get; set; }
        /// <summary>
        /// 消费控制解决方案
        /// </summary>
        public string LowSolution { get; set; }
        /// <summary>
        /// Every money and minute field below is nullable. Null means the rule is not configured,
        /// which is different from a configured zero.
        /// </summary>
        public string ServiceLow { get; set; }
        /// <summary>
        /// 台位收费类型
        /// </summary>
        public string ServiceType { get; set; }
        /// <summary>
        /// 台位收费模式
        /// </summary>
        public string ServiceMode { get; set; }
        /// <summary>
        /// 台位收费金额(每XX分钟，最小到分)
        /// </summary>
        public decimal? ServiceAmt { get; set; }
        /// <summary>
        /// TimeUnit is the per-unit minute length that ServiceAmt is charged against. Null leaves
        /// the rate without a time base.
        /// </summary>
        public int? TimeUnit { get; set; }
        /// <summary>
        /// 台位开台前N分钟收费
        /// </summary>
        public int? StartMin { get; set; }
        /// <summary>
        /// 台位开台后N分钟免费
        /// </summary>
        public int? OverMin { get; set; }
        /// <summary>
        /// 台位开台前N分钟内开台收费金额
        /// </summary>
        public decimal? StartAmt { get; set; }
        /// <summary>
        /// 台位开台N分钟后正常收费金额
        /// </summary>
        public decimal? NormalAmt { get; set; }
        /// <summary>
        /// 台位超时费收费金额
        /// </summary>
        public decimal? OverAmt { get; set; }
        /// <summary>
        /// 台位超时处理类型
        /// </summary>
        public string OverType { get; set; }
        /// <summary>
        /// 超时标记
        /// </summary>
        public string QueMark { get; set; }
        /// <summary>
        /// 台位最小入座人数
        /// </summary>
        public int? MinPerson { get; set; }
        /// <summary>
        /// 台位最大入座人数
        /// </summary>
        public int? MaxPerson { get; set; }
        /// <summary>
        /// Nullable timestamps, which are unset on records that have not been persisted.
        /// </summary>
        public DateTime? CreateDate { get; set; }
        public DateTime? ModifyDate { get; set; }
        public string Remark { get; set; }
    }
}
