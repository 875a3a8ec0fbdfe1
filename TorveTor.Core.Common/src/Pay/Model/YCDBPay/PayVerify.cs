/*
 * Plain record of one verification entry: trade numbers, a total and a rate fee as decimals,
 * status and type codes, two account strings and an operator. It holds no logic.
 */
using System;

namespace TorveTor.Core.Common.Pay.Model.YCDBPay
{
    public class PayVerify
    {
        public int TId { get; set; }
        public string OutTradeNo { get; set; }
        public string TradeNo { get; set; }
        public decimal TotalFee { get; set; }
        public decimal RateFee { get; set; }
        public string Remark { get; set; }
        public int Status { get; set; }
        public int Type { get; set; }
        public string ToAccount { get; set; }
        public string FromAccount { get; set; }
        public string Operator { get; set; }
        public DateTime CreateTime { get; set; }
    }
}
