/*
 * Plain record of per-DogNo WeChat Pay settings: app and merchant identifiers with their sub-level
 * counterparts, signing and API keys, a certificate path and password, callback and proxy
 * addresses, and status. StoreType and StoreRateType are nullable ints, so a record may carry
 * neither code. The class only holds these values and checks none of them.
 */
using System;

namespace TorveTor.Core.Common.Pay.Model.YCDBPay
{
    public class WxpayConfig
    {
        public int TId { get; set; }
        public string DogNo { get; set; }
        public string GroupID { get; set; }
        public string SignKey { get; set; }
        public string AppID { get; set; }
        public string SubAppID { get; set; }
        public string AppSecret { get; set; }
        public string MCHId { get; set; }
        public string SubMCHId { get; set; }
        public string ApiKey { get; set; }
        public string SSLCertPath { get; set; }
        public string SSLCertPassword { get; set; }
        public string NotifyUrlUnifiedOrder { get; set; }
        public string ServerIp { get; set; }
        public string ProxyUrl { get; set; }
        public string ReportLevel { get; set; }
        public int Status { get; set; }
        public string StoreName { get; set; }
        public string StatusMsg { get; set; }
        public string Memo { get; set; }
        public DateTime CreateTime { get; set; }
        /// <summary>
        /// 商户类型 0=个体 1=企业 2=政府 3=媒体 4=其他
        /// </summary>
        public int? StoreType { get; set; }
        /// <summary>
        /// 商户手续费类型 1=0.37 2=0.38 3=0.69 4=0.78 10=其他
        /// </summary>
        public int? StoreRateType { get; set; }
        /// <summary>
        /// RateRemark is free text beside the numeric StoreRateType code, and nothing here keeps
        /// the two consistent.
        /// </summary>
        public string RateRemark { get; set; }
    }
}
