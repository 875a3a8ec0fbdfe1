/*
 * Links a coupon barcode to an account number, promotion and coupon numbers, and the current and
 * previously recorded WeChat OpenId.
 */
namespace TorveTor.Core.Common.Pay.Model.YCDBWeb
{
    public class CouponBarcode
    {
        public int TAccount { get; set; }

        public string CpBarcode { get; set; }

        public int PromNo { get; set; }

        public int CpNo { get; set; }

        public string WxOpenId { get; set; }

        /// <summary>
        /// 上次修改的微信号
        /// </summary>
        public string WxOpenIdUp { get; set; }
    }
}
