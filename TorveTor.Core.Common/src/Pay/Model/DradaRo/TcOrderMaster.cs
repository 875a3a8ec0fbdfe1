/*
 * Holds one order header: plain properties carry its fields and display names, and two read-only
 * getters turn the OrderProperty and OrderStatus codes into Chinese labels. Both getters compare
 * strings exactly and case-sensitively, recompute on every read and write nothing back.
 * Unrecognised codes, null included, fall through to the same 其他订单 text in both, unlike the
 * empty-string fallback TcInOutMaster uses for its descriptions.
 */
using System;

namespace TorveTor.Core.Common.Pay.Model.DradaRo
{
    /// <summary>
    /// 订单主表(TcOrderMaster)
    /// </summary>
    public class TcOrderMaster:TDEntityBase
    {
        public string YSWarehouseNo { get; set; }
        /// <summary>
        /// 自动编码
        /// </summary>
        public String OrderID { get; set; }

        /// <summary>
        /// 父订单单号
        /// </summary>
        public String POrderID { get; set; }

        /// <summary>
        /// 供应商代码
        /// </summary>
        public String SupNo { get; set; }

        /// <summary>
        /// 订单员
        /// </summary>
        public String OrderMan { get; set; }

        /// <summary>
        /// 采购门店代码
        /// </summary>
        public String WarehouseID { get; set; }

        /// <summary>
        /// 订单日期
        /// </summary>
        public DateTime OrderDate { get; set; }

        /// <summary>
        /// 有效日期
        /// </summary>
        public DateTime ValidDate { get; set; }

        /// <summary>
        /// 总额
        /// </summary>
        public decimal? TotalAmt { get; set; }
        /// <summary>
        /// 已付金额
        /// </summary>
        public decimal? PaidAmt { get; set; }

        /// <summary>
        /// 税额
        /// </summary>
        public decimal? TaxAmt { get; set; }

        /// <summary>
        /// 订货业务类型
        /// </summary>
        public String OrderProperty { get; set; }

        /// <summary>
        /// 订单状态
        /// </summary>
        public String OrderStatus { get; set; }

        /// <summary>
        /// 审核状态
        /// </summary>
        public String CheckStatus { get; set; }

        /// <summary>
        /// 约定交货日
        /// </summary>
        public String AgreeInhand { get; set; }

        /// <summary>
        /// 币种
        /// </summary>
        public String CoinCode { get; set; }

        /// <summary>
        /// 订单来源的设备
        /// </summary>
        public int FromDev { get; set; }

        /// <summary>
        /// 销售方式
        /// </summary>
        public String SaleWay { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public String Remark { get; set; }

        /// <summary>
        /// 审核人
        /// </summary>
        public String Assessor { get; set; }

        /// <summary>
        /// 审核时间
        /// </summary>
        public DateTime? AssesTime { get; set; }

        /// <summary>
        /// 处理状态
        /// </summary>
        public string OrgStatus { get; set; }

        /// <summary>
        /// 创建门店ID
        /// </summary>
        public string CreateWareID { get; set; }

        /// <summary>
        /// 处理备注
        /// </summary>
        public string DealRemark { get; set; }

        public string ExtPicPath { get; set; }

        /// <summary>
        /// 送货时付的手续费比例
        /// </summary>
        public string OnlinePayFee { get; set; }

        #region 额外属性

        public string OrderManName { get; set; }

        public string WarehouseIDName { get; set; }

        public string AssessorName { get; set; }

        public string CreateWareIDName { get; set; }

        /// <summary>
        /// 订单业务类型描述
        /// </summary>
        public string OrderPropertyDesc
        {
            // "P", "I" and "Y" each map to their own label; anything else, such as lowercase "p",
            // null or an empty string, yields 其他订单.
            get
            {
                if (OrderProperty == "P")
                {
                    return "采购订单";
                }
                else if (OrderProperty == "I")
                {
                    return "批发订单";
                }
                else if (OrderProperty == "Y")
                {
                    return "分店要货单";
                }
                else
                {
                    return "其他订单";
                }
            }
        }

        /// <summary>
        /// 订单状态描述
        /// </summary>
        public string OrderStatusDesc
        {
            // OrderStatus is a string, so only the literal digits match: "0" and "3" both read as
            // 待发货, "1" as 部分收货, "2" as 已结单 and "4" as 待收货. A padded " 0" or a null status matches
            // none of them.
            get
            {
                if (OrderStatus == "0")
                {
                    return "待发货";
                }
                else if (OrderStatus == "1")
                {
                    return "部分收货";
                }
                else if (OrderStatus == "2")
                {
                    return "已结单";
                }
                else if (OrderStatus == "3")
                {
                    return "待发货";
                }
                else if (OrderStatus == "4")
                {
                    return "待收货";
                }
                else
                {
                    // Unknown statuses reuse the order-type fallback 其他订单 rather than a
                    // status-specific text, so the label alone does not distinguish an unknown
                    // status; check OrderStatus itself when that matters.
                    return "其他订单";
                }
            }
        }

        #endregion
    }
}
