using System;

namespace TorveTor.Core.Common.Pay.Model.DradaRo
{
    /// <summary>
    /// Per-store price row. The store key is MenuNo, even though other classes name it WarehouseId.
    /// DiscFlag reads inverted: Y blocks discounts.
    /// </summary>
    public class TblFoodBranch : TDEntityBase
    {
        /// <summary> 门店编码 </summary>
        public string MenuNo { get; set; }

        /// <summary> 商品编码 </summary>
        public string FoodNo { get; set; }

        /// <summary> 门店成本价 </summary>
        public decimal CostPrice { get; set; }

        /// <summary> 门店售价 </summary>
        public decimal SalePrice1 { get; set; }

        /// <summary> 备用售价 </summary>
        public decimal SalePrice2 { get; set; }

        /// <summary> 备用售价 </summary>
        public decimal SalePrice3 { get; set; }

        /// <summary> 会员价 </summary>
        public decimal MemberPrice { get; set; }

        /// <summary> 批发价 </summary>
        public decimal BatchPrice { get; set; }

        /// <summary> 商品折扣标志 N:允许参与折扣；Y:不允许参与折扣 </summary>
        public string DiscFlag { get; set; }

        /// <summary> 样式表改变标记 N:初始状态；Y:标志改变 </summary>
        public string ChangePxFlag { get; set; }

        /// <summary>
        /// 订货起点
        /// </summary>
        public Decimal OrdPoint { get; set; }

        /// <summary>
        /// 订货整包量
        /// </summary>
        public Decimal OrdFull { get; set; }
    }
}
