namespace TorveTor.IModuleServices.DataSync.Models
{
    /// <summary>
    /// Special price rule for one product. Dates, times and weekdays are all strings with the
    /// format set by the sender. soldQty counts against saleQty per day, but nothing here resets it
    /// or checks that it stays at or below saleQty. spPrice and discount are both nullable, so
    /// spType decides which applies, and both may be null. TAccount is nullable.
    /// </summary>
    public class SpPrice
    {
        /// <summary>
        /// iD
        /// </summary>
        public int TId { get; set; }
        /// <summary>
        /// 流水
        /// </summary>
        public int? TId_local { get; set; }
        /// <summary>
        /// 系统机构编号
        /// </summary>
        public int? TAccount { get; set; }
        /// <summary>
        /// 仓库编号
        /// </summary>
        public string WarehouseID { get; set; }
        /// <summary>
        /// 商品编号
        /// </summary>
        public string productno { get; set; }
        /// <summary>
        /// 促销单号
        /// </summary>
        public string pmSheetNo { get; set; }
        /// <summary>
        /// 促销方式
        /// </summary>
        public string spType { get; set; }
        /// <summary>
        /// 原价
        /// </summary>
        public decimal? oldPrice { get; set; }
        /// <summary>
        /// 特价
        /// </summary>
        public decimal? spPrice { get; set; }
        /// <summary>
        /// 折扣
        /// </summary>
        public decimal? discount { get; set; }
        /// <summary>
        /// 每日促销数
        /// </summary>
        public decimal? saleQty { get; set; }
        /// <summary>
        /// 每日已售数
        /// </summary>
        public decimal? soldQty { get; set; }
        /// <summary>
        /// 开始日期
        /// </summary>
        public string startDate { get; set; }
        /// <summary>
        /// 结束日期
        /// </summary>
        public string endDate { get; set; }
        /// <summary>
        /// 每天开始时间
        /// </summary>
        public string startTime { get; set; }
        /// <summary>
        /// 每天结束时间
        /// </summary>
        public string endTime { get; set; }
        /// <summary>
        /// 指定星期
        /// </summary>
        public string weekStr { get; set; }
        /// <summary>
        /// 客户方式
        /// </summary>
        public string SpStyle { get; set; }
        /// <summary>
        /// 客户机构
        /// </summary>
        public string dtlPluNo { get; set; }
        /// <summary>
        /// 客户编号
        /// </summary>
        public string grpID { get; set; }
    }
}
