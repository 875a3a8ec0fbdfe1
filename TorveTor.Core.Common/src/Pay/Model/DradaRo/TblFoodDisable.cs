using System;

namespace TorveTor.Core.Common.Pay.Model.DradaRo
{
    /// <summary>
    /// Stock snapshot for one item. It does not inherit TDEntityBase. OperDate is text, not
    /// DateTime, so it sorts and compares as a string.
    /// </summary>
    public class TblFoodDisable
    {
        /// <summary>
        /// 自增ID
        /// </summary>
        public int TId { get; set; }

        /// <summary>
        /// 用户ID
        /// </summary>
        public int TAccount { get; set; }

        /// <summary>
        /// 门店ID
        /// </summary>
        public String WarehouseId { get; set; }

        /// <summary>
        /// 操作日期
        /// </summary>
        public String OperDate { get; set; }

        /// <summary>
        /// 商品编码
        /// </summary>
        public String FoodNo { get; set; }

        /// <summary>
        /// 商品名称
        /// </summary>
        public String FoodName { get; set; }

        /// <summary>
        /// 登录工号
        /// </summary>
        public String OperId { get; set; }

        /// <summary>
        /// 单位名称
        /// </summary>
        public String UnitName { get; set; }

        /// <summary>
        /// 规格
        /// </summary>
        public String Itemsize { get; set; }

        /// <summary>
        /// 期初商品数量
        /// </summary>
        public Decimal InitQty { get; set; }

        /// <summary>
        /// 期末商品数量
        /// </summary>
        public Decimal SaleQty { get; set; }

        /// <summary>
        /// 库存变更数量
        /// </summary>
        public Decimal LeftQty { get; set; }

        /// <summary>
        /// 添加的商品数量
        /// </summary>
        public Decimal AlterQty { get; set; }
    }
}
