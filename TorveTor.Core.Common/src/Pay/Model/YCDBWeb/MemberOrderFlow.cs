/*
 * One member order or recharge record with trade numbers, member and card, contact and delivery
 * details, an order pack string, fee, order type code, table, OpenId, Source, Status and a
 * callback flag. The computed properties turn Status and OrderType into display text and decide
 * from Status whether the order may still be sent to the store. CanSendToStore and
 * CanSendToStoreDesc test the same four statuses, so they must change together.
 */
using System;

namespace TorveTor.Core.Common.Pay.Model.YCDBWeb
{
    /// <summary>
    /// 会员充值记录
    /// </summary>
    public class MemberOrderFlow
    {
        public int TId { get; set; }

        /// <summary>
        /// 交易号
        /// </summary>
        public string TradeNo { get; set; }

        /// <summary>
        /// 关联订单号
        /// </summary>

        public string RelateTradeNo { get; set; }

        /// <summary>
        /// 会员表的会员编号
        /// </summary>
        public int MemberId { get; set; }

        /// <summary>
        /// 会员卡卡号
        /// </summary>
        public long CardNo { get; set; }

        /// <summary>
        /// 哪个账户的会员
        /// </summary>
        public int SysAccount { get; set; }

        public string DogNo { get; set; }

        /// <summary>
        /// 联系手机
        /// </summary>
        public string ContactMobile { get; set; }

        /// <summary>
        /// 收货人名称
        /// </summary>

        public string CustName { get; set; }

        /// <summary>
        /// 收货地址
        /// </summary>
        public string CustAddress { get; set; }

        /// <summary>
        /// 客户备注
        /// </summary>
        public string CusRemark { get; set; }

        /// <summary>
        /// 订单包
        /// </summary>
        public string OrderPack { get; set; }

        /// <summary>
        /// 支付金额 订单总费用
        /// </summary>

        public decimal TotalFee { get; set; }

        /// <summary>
        /// 订单类型
        /// </summary>
        public string OrderType { get; set; }

        /// <summary>
        /// 桌台号
        /// </summary>
        public string TableNo { get; set; }

        /// <summary>
        /// 微信OpenId
        /// </summary>
        public string OpenId { get; set; }

        public int Source { get; set; }

        /// <summary>
        /// 订单状态
        /// </summary>
        public int Status { get; set; }

        public int IsProcessPayCallback { get; set; }

        /// <summary>
        /// A double here, while MemberCoinFlow stores its ScoreValue as a float.
        /// </summary>
        public double ScoreValue { get; set; }

        public DateTime CreateTime { get; set; }

        /// <summary>
        /// Statuses 0 to 8 each get a label, with 3 and 5 sharing the same confirmed text; any
        /// other value, such as 9 or -1, falls through to the unknown-status text.
        /// </summary>
        public string StatusDesc
        {
            get
            {
                if (this.Status == 0)
                {
                    return "等待支付。";
                }
                else if (this.Status == 1)
                {
                    return "下单并支付成功。";
                }
                else if (this.Status == 2)
                {
                    return "已支付，下单未成功。";
                }
                else if (this.Status == 3)
                {
                    return "商家已确认。";
                }
                else if (this.Status == 4)
                {
                    return "已下单，等待商家确认。";
                }
                else if (this.Status == 5)
                {
                    return "商家已确认。";
                }
                else if (this.Status == 6)
                {
                    return "订单已作废。";
                }
                else if (this.Status == 7)
                {
                    return "已支付等待确认。";
                }
                else if (this.Status == 8)
                {
                    return "订单已退款。";
                }
                else
                {
                    return "未知状态。";
                }
            }
        }

        public string CreateTimeShortDateString
        {
            get
            {
                // Uses the current culture's short date pattern, so the text differs between
                // machines with different regional settings.
                return this.CreateTime.ToShortDateString();
            }
        }

        public string CreateTimeDateString
        {
            get
            {
                // Date and time in the current culture's default format.
                return this.CreateTime.ToString();
            }
        }

        public string OrderTypeDesc
        {
            get
            {
                // The comparisons are exact and case-sensitive, so "WXC_DC" or a null OrderType
                // falls through to an empty string.
                if (this.OrderType == "wxc_dc")
                {
                    return "在线点餐";
                }
                else if (this.OrderType == "wxc_yd")
                {
                    return "在线预定";
                }
                else if (this.OrderType == "wxc_wm")
                {
                    return "在线外卖";
                }
                else if (this.OrderType == "wxc_kc")
                {
                    return "快餐";
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// 是否允许发送到门店
        /// </summary>
        public bool CanSendToStore
        {
            get
            {
                // Statuses 3, 5, 6 and 8 block sending; every other value, including unknown ones
                // such as 9, allows it.
                if (this.Status == 3 || this.Status == 5 || this.Status == 6 || this.Status == 8)
                {
                    return false;
                }

                return true;
            }
        }

        public string CanSendToStoreDesc
        {
            get
            {
                // Non-empty exactly for the four statuses that make CanSendToStore false, e.g.
                // Status 6 gives the voided text while Status 0 gives an empty string.
                if (this.Status == 3)
                {
                    return "已支付并发送到门店";
                }
                else if (this.Status == 5)
                {
                    return "已发送到门店";
                }
                else if (this.Status == 6)
                {
                    return "订单已作废";
                }
                else if (this.Status == 8)
                {
                    return "订单已退款";
                }

                return string.Empty;
            }
        }
    }
}
