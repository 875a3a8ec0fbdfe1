/*
 * Holds one payment flow record with order numbers at several levels, a PayType letter, integer
 * fees, trade status text and reversal and refund markers. PaySuccess reduces these to a single
 * yes or no.
 */
using System;

namespace TorveTor.Core.Common.Pay.Model.YCDBPay
{
    /// <summary>
    /// 扫呗流水Model
    /// </summary>
    public class SaobeiFlow
    {
        public int TId { get; set; }
        public string RelateInfo { get; set; }
        public string DogNo { get; set; }
        /// <summary>
        /// A:支付宝 W:微信 B:百度 
        /// </summary>
        public string PayType { get; set; }
        public string MerchantNo { get; set; }
        public string MerchantName { get; set; }
        public string TerminalId { get; set; }
        public string OrderNum { get; set; }
        public string ChannelTradeNo { get; set; }
        public string OutTradeNo { get; set; }
        public string ClientTradeNo { get; set; }
        public string UserId { get; set; }
        public string Subject { get; set; }
        public string Body { get; set; }
        public string Memo { get; set; }
        /// <summary>
        /// Fees are integers here, unlike the decimal TotalFee in SkzlPayFlow and PayVerify; no
        /// conversion is done.
        /// </summary>
        public int TotalFee { get; set; }
        public int ReceiptFee { get; set; }
        public string TradeStatus { get; set; }
        public string TradeStatusDesc { get; set; }
        /// <summary>
        /// 0正常,1收单撤销,2收单退款
        /// </summary>
        public int IsReturn { get; set; }
        /// <summary>
        /// 0正常，1已退款
        /// </summary>
        public int RefundChanged { get; set; }
        public string BizNo { get; set; }
        public DateTime CreateTime { get; set; }
        public DateTime CreateDate { get; set; }

        /// <summary>
        /// True only when IsReturn is 0, RefundChanged is 0 and TradeStatus equals "SUCCESS"
        /// exactly, case included. For example, "success", or a record with IsReturn 2, gives
        /// false. It has the same shape as LeshuaFlow.PaySuccess and differs only in the status
        /// string it accepts.
        /// </summary>
        public bool PaySuccess()
        {
            if (IsReturn != 0) return false;
            if (RefundChanged != 0) return false;
            if (TradeStatus == "SUCCESS") return true;
            return false;
        }
    }
}
