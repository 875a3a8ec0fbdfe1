using System;

namespace TorveTor.Core.Common.Pay.Model.YCDBWeb
{
    /// <summary>
    /// 微商城订单
    /// </summary>
    public class McPlatOrderFlow
    {
        /// <summary>
        /// Account that owns the order.
        /// </summary>
        public int TId { get; set; }

        /// <summary>
        /// 支付Rmb总额
        /// </summary>

        public decimal TotalAmount { get; set; }

        /// <summary>
        /// 总支付金额
        /// </summary>

        public decimal PayAmount { get; set; }

        /// <summary>
        /// Discount taken off this order.
        /// </summary>
        public decimal DiscountAmount { get; set; }

        /// <summary>
        /// 消耗的积分
        /// </summary>

        public decimal CostScore { get; set; }

        /// <summary>
        /// 添加的积分
        /// </summary>

        public decimal AddScore { get; set; }

        /// <summary>
        /// Flow number shared with McPlatOrderProducts.FlowNo to link the order to its products.
        /// </summary>
        public string FlowNo { get; set; }

        public string WxOpenId { get; set; }

        /// <summary>
        /// 收货人的名称
        /// </summary>

        public string UserName { get; set; }

        /// <summary>
        /// 收货时的邮编
        /// </summary>
        public string PostalCode { get; set; }

        /// <summary>
        /// 收货时的手机
        /// </summary>

        public string UserPhone { get; set; }

        /// <summary>
        /// 收货地址的省
        /// </summary>

        public string UserProvince { get; set; }

        /// <summary>
        /// 收货地址的市
        /// </summary>

        public string UserCity { get; set; }

        /// <summary>
        /// 客户订单备注
        /// </summary>

        public string OrderMemo { get; set; }

        /// <summary>
        /// 商户订单备注
        /// </summary>

        public string Remark { get; set; }

        /// <summary>
        /// 配送地址
        /// </summary>

        public string SendAddress { get; set; }

        /// <summary>
        /// 发货日期
        /// </summary>

        public DateTime? SendDate { get; set; }

        /// <summary>
        /// 0已保存 未付款
        /// 1已下单 已付款
        /// 2等待发货 已打印
        /// 3 已发货
        /// </summary>

        public int Step { get; set; }

        public DateTime CreateTime { get; set; }

        /// <summary>
        /// Text for Step 0 to 3; any other value gives an empty string, not an error text.
        /// </summary>
        public string StepDesc
        {
            get
            {
                if (this.Step == 0)
                {
                    return "已保存";
                }
                else if (this.Step == 1)
                {
                    return "已下单";
                }
                else if (this.Step == 2)
                {
                    return "等待发货";
                }
                else if (this.Step == 3)
                {
                    return "已发货";
                }
                else
                {
                    return string.Empty;
                }
            }
        }
    }
}
