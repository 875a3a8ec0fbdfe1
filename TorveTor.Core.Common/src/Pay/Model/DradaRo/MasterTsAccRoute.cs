/*
 * Plain property bag for one account's route record: data, port, web and pay URLs, database name
 * and host, node and security ids, and two timestamps; it has no logic.
 */
using System;

namespace TorveTor.Core.Common.Pay.Model.DradaRo
{
    /// <summary> 主账户外网路由
    /// </summary>
    public class MasterTsAccRoute
    {
        public int TId { get; set; }
        public int TAccount { get; set; }
        public DateTime CreateTime { get; set; }
        public string UrlData { get; set; }
        public string UrlDataPort { get; set; }
        public string UrlWeb { get; set; }
        public string UrlPay { get; set; }
        public string DbName { get; set; }
        public string NodeIdentity { get; set; }
        public string SecurityId { get; set; }
        public DateTime LastRtTime { get; set; }
        public string WxPtAccOrgId { get; set; }
        public string DbHost { get; set; }
    }
}
