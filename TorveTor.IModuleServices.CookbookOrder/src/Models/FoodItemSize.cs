using System;

namespace TorveTor.IModuleServices.CookbookOrder.Models
{
    /// <summary>
    /// 商品规格
    /// </summary>
    public class FoodItemSize
    {
        /// <summary>
        /// Headquarters key. No local Id exists on this model, so a spec row is told apart by
        /// foodno together with itemsize.
        /// </summary>
        public int TId { get; set; }

        /// <summary>
        /// Nullable. It is named with a T prefix, unlike CreateTime on the other food models.
        /// </summary>
        public DateTime? TCreateTime { get; set; }

        /// <summary>
        /// Nullable int, while FoodInfo.Account is non-nullable.
        /// </summary>
        public int? TAccount { get; set; }

        /// <summary>
        /// Nullable. Null means no modification time was recorded.
        /// </summary>
        public DateTime? ModifyDate { get; set; }

        /// <summary>
        /// 商品编号
        /// </summary>
        public string foodno { get; set; }

        /// <summary>
        /// 规格
        /// </summary>
        public string itemsize { get; set; }

        /// <summary>
        /// 售价1
        /// </summary>
        public decimal? salePrice1 { get; set; }

        /// <summary>
        /// 售价2
        /// </summary>
        public decimal? salePrice2 { get; set; }

        /// <summary>
        /// 售价3
        /// </summary>
        public decimal? salePrice3 { get; set; }

        /// <summary>
        /// 会员价
        /// </summary>
        public decimal? MemberPrice { get; set; }

        /// <summary>
        /// 批发价
        /// </summary>
        public decimal? batchPrice { get; set; }

        /// <summary>
        /// 库存系数
        /// </summary>
        public decimal? StockRate { get; set; }
    }
}
