/*
 * Carries one payment record as string-valued XML attributes for XmlSerializer. Amounts are kept
 * as text, so nothing here parses or checks them.
 */
using System.Xml.Serialization;

namespace SocketClient.Message
{
    /// <summary>
    /// PayRemark is written under the attribute name PayReamrk, so that string fixes the wire
    /// format, not the property name.
    /// </summary>
    public class OrderPay
    {
        /// <summary>
        /// 付款方式编号		
        /// </summary>		
        [XmlAttribute("PayNo")]
        public string PayNo { get; set; }

        /// <summary>
        /// 付款实收		
        /// </summary>		
        [XmlAttribute("PayAmt")]
        public string PayAmt { get; set; }

        /// <summary>
        /// 找零		
        /// </summary>		
        [XmlAttribute("ChangeAmt")]
        public string ChangeAmt { get; set; }

        /// <summary>
        /// 优惠金额		
        /// </summary>		
        [XmlAttribute("DiscAmt")]
        public string DiscAmt { get; set; }

        /// <summary>
        /// 卡号		
        /// </summary>		
        [XmlAttribute("PayCardNo")]
        public string PayCardNo { get; set; }

        /// <summary>
        /// 备注		
        /// </summary>		
        [XmlAttribute("PayReamrk")]
        public string PayRemark { get; set; }

        /// <summary>
        /// 出纳序号		
        /// </summary>		
        [XmlAttribute("OutFlowNo")]
        public string OutFlowNo { get; set; }

        /// <summary>
        /// Every property starts as an empty string rather than null. XmlSerializer leaves out
        /// attributes whose value is null, so a freshly built OrderPay writes all seven attributes,
        /// each empty until set.
        /// </summary>
        public OrderPay()
        {
            PayNo = string.Empty;
            PayAmt = string.Empty;
            ChangeAmt = string.Empty;
            DiscAmt = string.Empty;
            PayCardNo = string.Empty;
            PayRemark = string.Empty;
            OutFlowNo = string.Empty;
        }
    }
}
