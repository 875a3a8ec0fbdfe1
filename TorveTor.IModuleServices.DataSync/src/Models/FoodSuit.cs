using System;

namespace TorveTor.IModuleServices.DataSync.Models
{
    /// <summary>
    /// One component line of a set meal. suitno names the set and foodno the item, and both are
    /// plain string keys with nothing here enforcing that they exist. foodQty is a nullable
    /// decimal, so fractional quantities can be stored and null has to be handled apart from 0.
    /// Unlike the category models, TAccount here is nullable.
    /// </summary>
    public class FoodSuit
    {
        /// <summary>
        /// 流水id
        /// </summary>
        public int TId { get; set; }
        /// <summary>
        /// 自增ID
        /// </summary>
        public int? TId_local { get; set; }
        /// <summary>
        /// 表添加时间
        /// </summary>
        public DateTime? TCreateTime { get; set; }
        /// <summary>
        /// 租户
        /// </summary>
        public int? TAccount { get; set; }
        /// <summary>
        /// 修改人
        /// </summary>
        public string ModifyMan { get; set; }
        /// <summary>
        /// 修改时间
        /// </summary>
        public DateTime? ModifyDate { get; set; }
        /// <summary>
        /// 操作人
        /// </summary>
        public string CreateMan { get; set; }
        /// <summary>
        /// 操作时间
        /// </summary>
        public DateTime? CreateDate { get; set; }
        /// <summary>
        /// 套餐编号
        /// </summary>
        public string suitno { get; set; }
        /// <summary>
        /// 商品编号
        /// </summary>
        public string foodno { get; set; }
        /// <summary>
        /// 规格
        /// </summary>
        public string itemsize { get; set; }
        /// <summary>
        /// 数量
        /// </summary>
        public decimal? foodQty { get; set; }
        /// <summary>
        /// 可换标志
        /// </summary>
        public string forceChange { get; set; }
        /// <summary>
        /// 显示顺序
        /// </summary>
        public int? fIndex { get; set; }
        /// <summary>
        /// YSWarehouseNo
        /// </summary>
        public string YSWarehouseNo { get; set; }
    }
}
