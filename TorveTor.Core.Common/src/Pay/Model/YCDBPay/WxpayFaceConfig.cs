/*
 * Plain record of an AuthInfo value under an AuthInfoKey, with ExpiresIn and a creation time;
 * expiry is not checked here.
 */
using System;

namespace TorveTor.Core.Common.Pay.Model.YCDBPay
{
    public class WxpayFaceConfig
    {
        public int TId { get; set; }
        public string AuthInfoKey { get; set; }
        public string AuthInfo { get; set; }
        public int ExpiresIn { get; set; }
        public DateTime CreateTime { get; set; }
    }
}
