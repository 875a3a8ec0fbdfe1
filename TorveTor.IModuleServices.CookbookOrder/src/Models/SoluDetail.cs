namespace TorveTor.IModuleServices.CookbookOrder.Models
{
    /// <summary>
    /// One entry of a combination plan, identified by SoluNo together with SoluItem.
    /// </summary>
    public class SoluDetail
    {
        public int Id { get; set; }
        public int TId { get; set; }
        /// <summary>
        /// Nullable local counterpart of TId.
        /// </summary>
        public int? TId_local { get; set; }
        public int Account { get; set; }
        public string WarehouseId { get; set; }
        /// <summary>
        /// 组合类型
        /// </summary>
        public string SoluType { get; set; }
        /// <summary>
        /// 组合号
        /// </summary>
        public string SoluNo { get; set; }
        /// <summary>
        /// 组合明细号
        /// </summary>
        public int SoluItem { get; set; }
        /// <summary>
        /// 按键号
        /// </summary>
        public string KeyNo { get; set; }
        /// <summary>
        /// 开始日期
        /// </summary>
        public string BTime { get; set; }
        /// <summary>
        /// 结束日期
        /// </summary>
        public string ETime { get; set; }
        /// <summary>
        /// 组合金额
        /// </summary>
        public decimal? SoluAmt { get; set; }
        /// <summary>
        /// 厨打1
        /// </summary>
        public string KitPrt1 { get; set; }
        /// <summary>
        /// 厨打2
        /// </summary>
        public string KitPrt2 { get; set; }
        /// <summary>
        /// 厨打3
        /// </summary>
        public string KitPrt3 { get; set; }
        /// <summary>
        /// 厨打卡纸
        /// </summary>
        public string KitPrtKc { get; set; }
        /// <summary>
        /// StartAmt and EndAmt are nullable, so either end of the range can be missing.
        /// </summary>
        public decimal? StartAmt { get; set; }
        public decimal? EndAmt { get; set; }
        /// <summary>
        /// GiftType is stored as a string.
        /// </summary>
        public string GiftType { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        public string Remark { get; set; }
    }
}
