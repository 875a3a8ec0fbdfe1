using System;

namespace TorveTor.Core.Common.Pay.Model.DradaRo
{
    /// <summary>
    /// 出入库明细(TcInOutDetail)
    /// </summary>
    public class TcInOutDetail : TDEntityBase
    {
        /// <summary>
        /// 出入库单号
        /// </summary>
        public String InOutNo { get; set; }

        /// <summary>
        /// 行序号
        /// </summary>
        public int? OrderItem { get; set; }

        /// <summary>
        /// 商品编码
        /// </summary>
        public String ProductNo { get; set; }

        /// <summary>
        /// 单位编码
        /// </summary>
        public String UnitNo { get; set; }

        /// <summary>
        /// 订货数量
        /// </summary>
        public decimal? OrderUnitQty { get; set; }

        /// <summary>
        /// 计价数量
        /// </summary>
        public decimal? UnitQty { get; set; }

        /// <summary>
        /// 赠品数量
        /// </summary>
        public decimal? GiftQty { get; set; }

        /// <summary>
        /// 原售价
        /// </summary>
        public decimal? SalePrice { get; set; }

        /// <summary>
        /// 有效价
        /// </summary>
        public decimal? ValidPrice { get; set; }

        /// <summary>
        /// 杂志价
        /// </summary>
        public decimal? BigPrice { get; set; }

        /// <summary>
        /// 金额
        /// </summary>
        public decimal? SubAmt { get; set; }

        /// <summary>
        /// 无税金额
        /// </summary>
        public decimal? NetSubAmt { get; set; }

        /// <summary>
        /// 税率
        /// </summary>
        public decimal? Tax { get; set; }

        /// <summary>
        /// 税额
        /// </summary>
        public decimal? TaxAmt { get; set; }

        /// <summary>
        /// 是否缴税
        /// </summary>
        public String IsTax { get; set; }

        /// <summary>
        /// 有效日期
        /// </summary>
        public DateTime? ValidDate { get; set; }

        /// <summary>
        /// 新价格
        /// </summary>
        public decimal? NewPrice { get; set; }

        /// <summary>
        /// 单位单价
        /// </summary>
        public decimal? UnitPrice { get; set; }

        /// <summary>
        /// 订单数量
        /// </summary>
        public decimal? OrderQty { get; set; }

        /// <summary>
        /// 订单价格
        /// </summary>
        public decimal? OrderPrice { get; set; }

        /// <summary>
        /// 销售提成形式
        /// </summary>
        public String SaleTcStyle { get; set; }

        /// <summary>
        /// 销售提成额
        /// </summary>
        public decimal? SaleTcAmt { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public String DtlRemark { get; set; }

        /// <summary>
        /// 行号
        /// </summary>
        public String ItemNo { get; set; }

        /// <summary>
        /// 执行人
        /// </summary>
        public String ExeUser { get; set; }

        /// <summary>
        /// 销售金额
        /// </summary>
        public decimal? SaleAmt { get; set; }

        #region extra json data

        /// <summary>
        /// 商品名称
        /// </summary>
        public String ProductName { get; set; }

        /// <summary>
        /// 商品规格
        /// </summary>
        public String ItemSize { get; set; }

        /// <summary>
        /// 商品包装规格
        /// </summary>
        public decimal? OrdPack { get; set; }

        #endregion

        /// <summary>
        /// 单边流水相关联一条单边流水
        /// </summary>
        public TcInOutDetail DiffDetail { get; set; }
    }
}
