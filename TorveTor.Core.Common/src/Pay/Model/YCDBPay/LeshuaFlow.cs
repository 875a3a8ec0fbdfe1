/*
 * Holds one payment flow record with order identifiers, fees as integers and status fields.
 * PaySuccess decides whether the record counts as a completed payment.
 */
using System;

namespace TorveTor.Core.Common.Pay.Model.YCDBPay
{
    public class LeshuaFlow
    {
        public int TId { get; set; }
        public string RelateInfo { get; set; }
        public string DogNo { get; set; }
        public string ShopNo { get; set; }
        public string Payway { get; set; }
        public string MerchantId { get; set; }
        public string OutTradeNo { get; set; }
        public string LeshuaOrderId { get; set; }
        public string BankType { get; set; }
        public string OpenId { get; set; }
        public string SubOpenId { get; set; }
        public string OutTransactionId { get; set; }
        public string ClientTradeNo { get; set; }
        public string Subject { get; set; }
        public string Body { get; set; }
        public string Memo { get; set; }
        /// <summary>
        /// TotalFee and ReceiptFee are ints, not decimals, and this class does no conversion on
        /// them.
        /// </summary>
        public int TotalFee { get; set; }
        public int ReceiptFee { get; set; }
        public string TradeStatus { get; set; }
        public string TradeStatusDesc { get; set; }
        public int IsReturn { get; set; }
        public int RefundChanged { get; set; }
        public string BizNo { get; set; }
        public DateTime CreateTime { get; set; }
        public DateTime CreateDate { get; set; }

        /// <summary>
        /// Returns true only when IsReturn and RefundChanged are both 0 and TradeStatus is exactly
        /// "2", so any reversal or refund marker overrides the status. For example, IsReturn 1 with
        /// TradeStatus "2" gives false, and a null or other status also gives false.
        /// </summary>
        public bool PaySuccess()
        {
            if (IsReturn != 0) return false;
            if (RefundChanged != 0) return false;
            if (TradeStatus == "2") return true;
            return false;
        }
    }
}
