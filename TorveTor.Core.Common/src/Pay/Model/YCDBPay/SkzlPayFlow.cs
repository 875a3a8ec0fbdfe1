/*
 * Holds one payment flow record whose integer Status drives two derived flags: IsSuccess for codes
 * 11 to 15 and IsRefund for codes 21 to 25. The ranges do not overlap, so at most one flag is
 * true. Any other Status, including 0, makes both false. TotalFee is a decimal here, unlike the
 * integer fees of the other flow records.
 */
using System;

namespace TorveTor.Core.Common.Pay.Model.YCDBPay
{
    public class SkzlPayFlow
    {
        public int TId { get; set; }
        public string StoreName { get; set; }
        public string DogNo { get; set; }
        public string OutTradeNo { get; set; }
        public decimal TotalFee { get; set; }
        public int Status { get; set; }
        /// <summary>
        /// 1=微信 2=支付宝
        /// </summary>
        public int PayChannel { get; set; }
        public string Memo { get; set; }
        public string Domain { get; set; }
        public DateTime CreateTime { get; set; }
        public DateTime CreateDate { get; set; }

        /// <summary>
        /// 如下状态可以认为是支付成功
        ///BUYER_CREATED       = 11, //创建订单
        /// BUYER_SCAN          = 12, //用户扫码
        /// MERCHANT_QUERY      = 13, //查询订单中（上传凭条号后的查询状态）
        /// BUYER_PAYED         = 14, //支付成功
        /// WAIT_MERCHANT_QUERY = 15, //等待加载订单
        /// </summary>
        public bool IsSuccess
        {
            get
            {
                // Each accepted code is listed one by one, so a code counts only if it appears
                // here. For example, 14 gives true, while 16 or 20 give false.
                if (
                Status == 11 ||
                Status == 12 ||
                Status == 13 ||
                Status == 14 ||
                Status == 15
                )
                    return true;

                return false;
            }
        }
        /// <summary>
        /// 如下状态可以认为已退款
        ///REFUND_CREATED      = 21, //退款订单
        /// REFUND_SCAN         = 22, //退款扫码
        /// REFUND_MERCHANT_QUERY = 23, //查询退款
        /// REFUND_UNION_PAY       = 24, //退款成功
        /// REFUND_WAIT_MERCHANT_QUERY = 25, //等待加载退款订单
        /// </summary>
        public bool IsRefund
        {
            get
            {
                // Same check for codes 21 to 25; for example, 24 gives true. Only the current
                // Status is kept, so a record whose code moves from a paid code to a refund code
                // stops reporting IsSuccess.
                if (
                    Status == 21 ||
                    Status == 22 ||
                    Status == 23 ||
                    Status == 24 ||
                    Status == 25
                    )
                    return true;

                return false;
            }
        }
    }
}
