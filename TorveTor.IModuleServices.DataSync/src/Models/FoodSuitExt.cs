namespace TorveTor.IModuleServices.DataSync.Models
{
    /// <summary>
    /// Allowed swap inside a set meal: foodno is replaced by changeFoodNo and ChangeAmt holds the
    /// price difference. ChangeAmt is nullable, so null and 0 must be read as different cases.
    /// </summary>
    public class FoodSuitExt
    {
        /// <summary>
        /// 流水id
        /// </summary>
        public int TId { get; set; }
        /// <summary>
        /// 自增id
        /// </summary>
        public int? TId_local { get; set; }
        /// <summary>
        /// 账套
        /// </summary>
        public int? TAccount { get; set; }
        /// <summary>
        /// 套餐号
        /// </summary>
        public string suitno { get; set; }
        /// <summary>
        /// 旧商品
        /// </summary>
        public string foodno { get; set; }
        /// <summary>
        /// 新商品
        /// </summary>
        public string changeFoodNo { get; set; }
        /// <summary>
        /// 差价
        /// </summary>
        public decimal? ChangeAmt { get; set; }
        /// <summary>
        /// YSWarehouseNo
        /// </summary>
        public string YSWarehouseNo { get; set; }
    }
}
