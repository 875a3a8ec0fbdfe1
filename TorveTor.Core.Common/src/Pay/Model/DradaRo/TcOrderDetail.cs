using System;

namespace TorveTor.Core.Common.Pay.Model.DradaRo
{
    /// <summary>
    /// 订单明细表(TcOrderDetail)
    /// </summary>
    public class TcOrderDetail : TDEntityBase
    {
        /// <summary>
        /// 订单单号
        /// </summary>
        public String OrderID { get; set; }

        /// <summary>
        /// 行序号
        /// </summary>
        public int? OrderItem { get; set; }

        /// <summary>
        /// 商品代码
        /// </summary>
        public String ProductNo { get; set; }

        /// <summary>
        /// 订货单位
        /// </summary>
        public String OrderUnit { get; set; }

        /// <summary>
        /// 库存单位
        /// </summary>
        public String UnitNo { get; set; }

        /// <summary>
        /// 订单量
        /// </summary>
        public decimal? OrderUnitQty { get; set; }

        /// <summary>
        /// 进货价
        /// </summary>
        public decimal? InPrice { get; set; }

        /// <summary>
        /// 台账单位量
        /// </summary>
        public decimal? UnitQty { get; set; }

        /// <summary>
        /// 无税金额
        /// </summary>
        public decimal? SubAmt { get; set; }

        /// <summary>
        /// 实收数量
        /// </summary>
        public decimal? RealQty { get; set; }

        /// <summary>
        /// 税率
        /// </summary>
        public decimal? TaxRate { get; set; }

        /// <summary>
        /// 账期占比
        /// </summary>
        public decimal? PayPercent { get; set; }

        /// <summary>
        /// 赠送量
        /// </summary>
        public decimal? GiftQty { get; set; }

        /// <summary>
        /// 订货单价
        /// </summary>
        public decimal? UnitPrice { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public String DtlRemark { get; set; }

        #region 额外属性

        /// <summary>
        /// Display fields filled in by the caller. OrdPack is a string here, but decimal? in
        /// TcInOutDetail, so convert when copying between them.
        /// </summary>
        public string UnitName { get; set; }

        public string ProductName { get; set; }

        public string ItemSize { get; set; }

        public string ItemNo { get; set; }

        public string OrdPack { get; set; }
        #endregion

    }
}
