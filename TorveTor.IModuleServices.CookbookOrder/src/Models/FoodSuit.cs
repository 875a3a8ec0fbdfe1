using System;

namespace TorveTor.IModuleServices.CookbookOrder.Models
{
    /// <summary>
    /// 商品套餐
    /// </summary>
    public class FoodSuit
    {
        /// <summary>
        /// 本地Id
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// 总部ID
        /// </summary>
        public int TId { get; set; }

        /// <summary>
        /// 总部ID
        /// </summary>
        public int? TId_local { get; set; }

        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime? CreateTime { get; set; }

        /// <summary>
        /// 结账标志
        /// </summary>
        public int? Account { get; set; }

        /// <summary>
        /// 修改人
        /// </summary>
        public string ModifyMan { get; set; }

        /// <summary>
        /// 修改时间
        /// </summary>
        public DateTime? ModifyDate { get; set; }

        /// <summary>
        /// 创建人
        /// </summary>
        public string CreateMan { get; set; }

        /// <summary>
        /// 创建日期
        /// </summary>
        public DateTime? CreateDate { get; set; }

        /// <summary>
        /// 套餐编号
        /// </summary>
        public string Suitno { get; set; }

        /// <summary>
        /// 商品编号
        /// </summary>
        public string FoodNo { get; set; }

        /// <summary>
        /// Together with FoodNo, this picks which spec of the food the set meal holds, in the same
        /// form as FoodItemSize.itemsize.
        /// </summary>
        public string ItemSize { get; set; }

        /// <summary>
        /// Quantity of this food inside the set. It is nullable, so an unset quantity is null
        /// rather than 0.
        /// </summary>
        public decimal? FoodQty { get; set; }

        /// <summary>
        /// 是否强同
        /// </summary>
        public string ForceChange { get; set; }

        /// <summary>
        /// 排序
        /// </summary>
        public int? FIndex { get; set; }

        /// <summary>
        /// Same name and type as FoodInfo.YSWarehouseNo.
        /// </summary>
        public string YSWarehouseNo { get; set; }
    }
}
