/*
 * Data holder for one issued coupon: its settings object, barcode, and receive, start and end
 * dates. The JsonProperty attributes bind each property to a fixed JSON key, so Json.NET maps
 * cpBarcode to BarCode, for example.
 */
using Newtonsoft.Json;
using System;

namespace TorveTor.IModuleServices.DataSync.Models
{
    /// <summary>
    /// The three dates are non-nullable DateTime, so JSON that omits one leaves it at
    /// DateTime.MinValue rather than null.
    /// </summary>
    public class Coupon
    {
        /// <summary>
        /// 优免券设置表
        /// </summary>
        [JsonProperty("couponInfo")]
        public CouponInfo CouponInfo { get; set; }
        /// <summary>
        /// 优免券明细表
        /// </summary>
        [JsonProperty("cpBarcode")]
        public string BarCode { get; set; }
        /// <summary>
        /// 领取日期
        /// </summary>
        [JsonProperty("rcvDate")]
        public DateTime RcvDate { get; set; }
        /// <summary>
        /// 生效日期
        /// </summary>
        [JsonProperty("startDate")]
        public DateTime StartDate { get; set; }
        /// <summary>
        /// 失效日期
        /// </summary>
        [JsonProperty("endDate")]
        public DateTime EndDate { get; set; }
    }
}
