using System;

namespace TorveTor.Core.Common.Pay.Model.YCDBPay
{
    /// <summary>
    /// Shared fields for payment flow records. Derived classes add their own ids and amounts.
    /// </summary>
    public class PayFlowBase
    {
        public DateTime CreateTime { get; set; }
        public DateTime CreateDate { get; set; }
        /// <summary>
        /// 业务编码
        /// </summary>
        public string Biz_no { get; set; }
        public string Memo { get; set; }
        /// <summary>
        /// 业务编码的描述信息,1001为商口之连代收流水
        /// </summary>
        public string Biz_noDesc
        {
            get
            {
                // Only "9" and "1001" get a description. Any other code, or null, gives an empty
                // string.
                if (Biz_no == "9") return "默认";
                if (Biz_no == _BIZ_SKZL) return "商口之连代收流水";
                return string.Empty;
            }
        }
        /// <summary>
        /// 0正常,1收单撤销,2收单退款
        /// </summary>
        public int IsReturn { get; set; }
        /// <summary>
        /// 0正常，1已退款
        /// </summary>
        public int Refund_Changed { get; set; }
        public string IsReturnDesc
        {
            get
            {
                // Values outside 0 to 2 fall through to an empty string rather than an error.
                if (IsReturn == 0) return "正常";
                if (IsReturn == 1) return "收单撤销";
                if (IsReturn == 2) return "收单退款";
                return string.Empty;
            }
        }
        /// <summary>
        /// 0未退款,1已完成退款
        /// </summary>

        public string Refund_ChangedDesc
        {
            get
            {
                // Values other than 0 and 1 give an empty string.
                if (Refund_Changed == 0) return "未退款";
                if (Refund_Changed == 1) return "已退款";
                return string.Empty;
            }
        }


        private const string _BIZ_DEFAULT = "9";
        private const string _BIZ_SKZL = "1001";

        /// <summary>
        /// Exposes a code that Biz_noDesc recognises, so callers can compare with Biz_no without
        /// repeating the literal.
        /// </summary>
        public static string BizDefault
        {
            get { return _BIZ_DEFAULT; }
        }
        /// <summary>
        /// Exposes the other business code. Biz_noDesc describes it as the collection flow.
        /// </summary>
        public static string BizSkzl
        {
            get { return _BIZ_SKZL; }
        }
    }
}
