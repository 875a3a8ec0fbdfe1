/*
 * Plain record pairing a DogNo with a payment URL and a creation time; it holds no logic.
 */
using System;

namespace TorveTor.Core.Common.Pay.Model.YCDBPay
{
    public class TsAccRouteCs
    {
        public int TId { get; set; }
        public string DogNo { get; set; }
        public DateTime CreateTime { get; set; }
        public string UrlPay { get; set; }
    }
}
