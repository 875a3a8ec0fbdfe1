namespace TorveTor.IModuleServices.CookbookOrder.Models
{
    /// <summary>
    /// 关联口味
    /// </summary>
    public class FoodTaste
    {
        /// <summary>
        /// Id
        /// </summary>
        public int TId { get; set; }

        /// <summary>
        /// Non-nullable int, unlike the nullable Account on FoodSuit. It reads 0 when not set.
        /// </summary>
        public int TAccount { get; set; }

        /// <summary>
        /// 关联商品编号
        /// </summary>
        public string foodno { get; set; }

        /// <summary>
        /// 口味编号
        /// </summary>
        public string TasteNo { get; set; }

        /// <summary>
        /// 口味金额
        /// </summary>
        public decimal? TasteAmt { get; set; }

        /// <summary>
        /// Nullable headquarters-side key, as on the other synced models.
        /// </summary>
        public int? TId_local { get; set; }

        /// <summary>
        /// Warehouse key, named the same as in FoodInfo and FoodSuitExt.
        /// </summary>
        public string YSWarehouseNo { get; set; }
    }
}
