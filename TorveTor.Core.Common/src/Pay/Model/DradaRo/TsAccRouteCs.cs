/*
 * Holds one routing record: an id, a DogNo, a creation time and a payment URL.
 */
using System;

namespace TorveTor.Core.Common.Pay.Model.DradaRo
{
    //门店连接数据中心配置信息
    public class TsAccRouteCs
    {
        public int TId { get; set; }

        public string DogNo { get; set; }

        public DateTime CreateTime { get; set; }

        public string UrlPay { get; set; }
    }
}
