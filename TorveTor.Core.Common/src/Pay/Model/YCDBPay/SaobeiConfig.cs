/*
 * Plain record of per-DogNo channel settings: merchant and terminal identifiers, a signing key, an
 * access token, a notify address and a status. Rate and FanYongAmount are nullable decimals, so
 * readers must handle a missing value.
 */
using System;

namespace TorveTor.Core.Common.Pay.Model.YCDBPay
{
    public class SaobeiConfig
    {
        public int TId { get; set; }
        public string DogNo { get; set; }
        public string GroupID { get; set; }
        public string SignKey { get; set; }
        public string AccessToken { get; set; }
        public string MerchantNo { get; set; }
        public string TerminalId { get; set; }
        public string NotifyUrl { get; set; }
        public int Status { get; set; }
        public string StatusMsg { get; set; }
        public string StoreName { get; set; }
        public decimal? Rate { get; set; }
        public string Memo { get; set; }
        public DateTime CreateTime { get; set; }
        public decimal? FanYongAmount { get; set; }
        public string RateRemark { get; set; }
    }
}
