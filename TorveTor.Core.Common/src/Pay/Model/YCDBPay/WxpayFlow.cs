/*
 * Holds one WeChat Pay flow record, with underscore-style property names, on top of the shared
 * fields from PayFlowBase. PaySuccess combines Result_code and Trade_state from this class with
 * IsReturn and Refund_Changed, which are inherited from the base. Together they decide whether the
 * record is a completed payment.
 */
using TorveTor.Core.Common.Pay.CommonTool.Extension;

namespace TorveTor.Core.Common.Pay.Model.YCDBPay
{
    /// <summary>
    /// Inherits CreateTime, CreateDate, Biz_no, Memo, IsReturn and Refund_Changed, along with their
    /// description properties, from PayFlowBase.
    /// </summary>
    public class WxpayFlow : TorveTor.Core.Common.Pay.Model.YCDBPay.PayFlowBase
    {
        public int TId { get; set; }
        public string RelateInfo { get; set; }
        public string DogNo { get; set; }
        public string Out_trade_no { get; set; }
        public string ClientTradeNo { get; set; }
        public string Prepay_id { get; set; }
        public string Transaction_id { get; set; }
        public string Code_url { get; set; }

        public string AppId { get; set; }
        public string Mch_Id { get; set; }
        public string Device_info { get; set; }
        public string OpenId { get; set; }
        public string Is_Subscribe { get; set; }
        public string Trade_type { get; set; }
        public string Bank_type { get; set; }
        /// <summary>
        /// Total_fee, Cash_fee and Coupon_fee are ints. The Coupon_*_n values are single strings,
        /// and nothing here splits them.
        /// </summary>
        public int Total_fee { get; set; }
        public string Fee_type { get; set; }
        public int Cash_fee { get; set; }
        public string Cash_fee_type { get; set; }
        public int Coupon_fee { get; set; }
        public int Coupon_count { get; set; }
        public string Coupon_batch_id_n { get; set; }
        public string Coupon_id_n { get; set; }
        public string Coupon_fee_n { get; set; }
        public string Attach { get; set; }
        public string Err_code { get; set; }
        public string Err_code_des { get; set; }
        public string Result_code { get; set; }
        public string Time_end { get; set; }
        public string Product_id { get; set; }
        public string Product_subject { get; set; }
        public string Product_body { get; set; }
        public string Goods_tag { get; set; }
        public string Trade_state { get; set; }
        public string Trade_state_desc { get; set; }

        /// <summary>
        /// Unlike the other flow classes, this first rejects any Result_code that
        /// StringExt.IsNullOrTrimEmpty flags. It then applies the same reversal, refund and
        /// Trade_state "SUCCESS" checks. Result_code is only tested for presence, so any value that
        /// passes is accepted whatever its text.
        /// </summary>
        public bool PaySuccess()
        {
            if (StringExt.IsNullOrTrimEmpty(Result_code)) return false;
            if (IsReturn != 0) return false;
            if (Refund_Changed != 0) return false;
            if (Trade_state == "SUCCESS") return true;
            return false;
        }
    }
}
