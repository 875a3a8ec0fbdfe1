namespace TorveTor.IModuleServices.DataSync.Models
{
    /// <summary>
    /// One row of a service scheme, in order by soluItem within soluNo. bTime and eTime are
    /// strings, so time ranges are compared only as the reader parses them. startAmt and endAmt are
    /// nullable bounds, so null needs its own reading as an open end. The KitPrt fields name
    /// printers by string only and must match KitPrtInfo.KitName to resolve.
    /// </summary>
    public class SoluDetail
    {
        /// <summary>
        /// iD
        /// </summary>
        public int TId { get; set; }
        /// <summary>
        /// 流水uid
        /// </summary>
        public int? TId_local { get; set; }
        /// <summary>
        /// 租户号
        /// </summary>
        public int TAccount { get; set; }
        /// <summary>
        /// 仓库编号
        /// </summary>
        public string warehouseId { get; set; }
        /// <summary>
        /// 方案类型
        /// </summary>
        public string soluType { get; set; }
        /// <summary>
        /// 服务编号
        /// </summary>
        public string soluNo { get; set; }
        /// <summary>
        /// 序号
        /// </summary>
        public int soluItem { get; set; }
        /// <summary>
        /// 关联号
        /// </summary>
        public string keyNo { get; set; }
        /// <summary>
        /// 时间点（开始时间）
        /// </summary>
        public string bTime { get; set; }
        /// <summary>
        /// 时间点（结束时间）
        /// </summary>
        public string eTime { get; set; }
        /// <summary>
        /// 金额
        /// </summary>
        public decimal? soluAmt { get; set; }
        /// <summary>
        /// 方案打印机
        /// </summary>
        public string KitPrt1 { get; set; }
        /// <summary>
        /// 方案打印机附加1
        /// </summary>
        public string KitPrt2 { get; set; }
        /// <summary>
        /// 方案打印机附加1
        /// </summary>
        public string KitPrt3 { get; set; }
        /// <summary>
        /// 预付单打印机
        /// </summary>
        public string KitPrtKc { get; set; }
        /// <summary>
        /// 起始金额
        /// </summary>
        public decimal? startAmt { get; set; }
        /// <summary>
        /// 截止金额
        /// </summary>
        public decimal? endAmt { get; set; }
        /// <summary>
        /// 是否赠送
        /// </summary>
        public string giftType { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        public string Remark { get; set; }
    }
}
