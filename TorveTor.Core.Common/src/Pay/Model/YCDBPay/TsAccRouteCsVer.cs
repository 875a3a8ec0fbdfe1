/*
 * Adds a Ver string beside DogNo and UrlPay, with a creation time; it holds no logic.
 */
using System;

namespace TorveTor.Core.Common.Pay.Model.YCDBPay
{
    public class TsAccRouteCsVer
    {
        public int TId { get; set; }
        public string DogNo { get; set; }
        public string Ver { get; set; }
        public string UrlPay { get; set; }
        public DateTime CreateTime { get; set; }
    }
}
