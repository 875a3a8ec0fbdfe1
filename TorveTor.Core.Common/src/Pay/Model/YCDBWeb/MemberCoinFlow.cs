/*
 * One movement of member card funds, with its amount, extra fee, score, card and account numbers,
 * trade numbers, text fields, an integer Source code, and payment and status flags. The computed
 * properties classify the row from Source and PaySuccess alone: whether it is outgoing, whether it
 * is a refund, whether it may be refunded, and which display label it gets.
 */
using System;

namespace TorveTor.Core.Common.Pay.Model.YCDBWeb
{
    /// <summary>
    /// 会员资金流水明细表
    /// </summary>
    public class MemberCoinFlow
    {
        public int TId { get; set; }

        /// <summary>
        /// 实际支付费用
        /// </summary> 

        public decimal Total_fee { get; set; }

        /// <summary>
        /// 附加费用
        /// </summary>

        public decimal Ext_fee { get; set; }

        /// <summary>
        /// 积分
        /// </summary>

        public float ScoreValue { get; set; }

        /// <summary>
        /// 会员卡卡号
        /// </summary>

        public long CardNo { get; set; }

        /// <summary>
        /// 系统账号供辆
        /// </summary>

        public int SysAccount { get; set; }

        public string DogNo { get; set; }

        /// <summary>
        /// 客户生成的订单号
        /// 例如 会员卡充值
        /// </summary>
        public string ClientTradeNo { get; set; }

        /// <summary>
        /// 关联订单号
        /// 例如关联的会员卡订单号
        /// </summary>

        public string RelateTradeNo { get; set; }

        /// <summary>
        /// 交易简短描叙
        /// </summary>

        public string Subject { get; set; }

        /// <summary>
        /// 交易详细描叙
        /// </summary>

        public string Body { get; set; }

        /// <summary>
        /// 备注
        /// </summary>

        public string Memo { get; set; }

        /// <summary>
        /// 订单来源
        /// 1：会员卡充值（支付宝）
        /// 2：会员卡充值（微信支付）
        /// 3：消费
        /// 4：会员卡充值（微信直接买卡支付）
        /// </summary>

        public int Source { get; set; }

        /// <summary>
        /// 是否支付成功
        /// </summary>

        public int PaySuccess { get; set; }

        /// <summary>
        /// 状态
        /// </summary>

        public int Status { get; set; }

        public DateTime CreateTime { get; set; }

        /// <summary>
        /// Sources 3, 6, 7, 9, 10 and 11 count as outgoing; PaySuccess is not consulted, so an
        /// unpaid row with Source 3 is still outgoing.
        /// </summary>
        public bool IsOut
        {
            get
            {
                if (this.Source == 3 || this.Source == 6 || this.Source == 7 || this.Source == 9 ||
                    this.Source == 10 || this.Source == 11)
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// True only for Source 5 with PaySuccess exactly 1; Source 5 with PaySuccess 0 is not
        /// treated as a refund.
        /// </summary>
        public bool IsRefund
        {
            get
            {
                if (this.PaySuccess == 1 && this.Source == 5)
                {
                    return true;
                }

                return false;
            }
        }

        public bool AllowRefund
        {
            get
            {
                // Only zero blocks here, so any other PaySuccess value, even one that IsPaySuccess
                // treats as false such as 2, passes on to the Source test.
                if (this.PaySuccess == 0)
                    return false;

                // Only Sources 1 and 4 are refundable, e.g. PaySuccess 1 with Source 3 returns
                // false.
                return (this.Source == 1 || this.Source == 4);
            }
        }

        public bool IsPaySuccess
        {
            get
            {
                // PaySuccess is an integer flag; only the value 1 counts as paid here.
                return this.PaySuccess == 1;
            }
        }

        /// <summary>
        /// Maps thirteen Source codes (1, 3 to 11, 18, 19 and 20) to labels; every other value,
        /// including 2, 12 to 17 and negatives, gets the unknown label.
        /// </summary>
        public string SourceDesc
        {
            get
            {
                if (this.Source == 1)
                {
                    return "会员卡充值（支付宝）";
                }
                else if (this.Source == 4)
                {
                    return "会员卡充值（微信支付）";
                }
                else if (this.Source == 5)
                {
                    return "门店反结账退款";
                }
                else if (this.Source == 8)
                {
                    return "会员卡充值（门店）";
                }
                else if (this.Source == 11)
                {
                    return "会员卡扣款（门店）";
                }
                else if (this.Source == 3)
                {
                    return "余额消费（门店）";
                }
                else if (this.Source == 6)
                {
                    return "余额消费（条码）";
                }
                else if (this.Source == 7)
                {
                    return "在线外卖";
                }
                else if (this.Source == 9)
                {
                    return "在线预订";
                }
                else if (this.Source == 10)
                {
                    return "在线点餐";
                }
                else if (this.Source == 18)
                {
                    return "积分兑换余额";
                }
                else if (this.Source == 19)
                {
                    return "订单退款";
                }
                else if (this.Source == 20)
                {
                    return "会员卡充值（第三方支付）";
                }
                else
                {
                    return "未知";
                }
            }
        }
    }
}
