/*
 * Plain record of one payment flow entry, with amounts as decimals, dates as DateTime and trade
 * numbers as strings. It has no behaviour and only carries values between whatever stores and
 * reads it.
 */
using System;

namespace TorveTor.Core.Common.Pay.Model.YCDBFile
{
    public class SsCustXfPayFlow
    {
        public int TId { get; set; }
        public int TAccount { get; set; }
        public string WarehouseId { get; set; }
        public string OperId { get; set; }
        public DateTime OperDate { get; set; }
        public decimal XfPrice { get; set; }
        public int XfYear { get; set; }
        public decimal XfAmt { get; set; }
        public string NetPayStr { get; set; }
        public DateTime EndDate { get; set; }
        public string TranFlowNo { get; set; }
        public string OutTradeNo { get; set; }
        public int AppType { get; set; }
        public int PaidState { get; set; }
        public DateTime XfStartDate { get; set; }
        public DateTime XfEndDate { get; set; }
    }
}
