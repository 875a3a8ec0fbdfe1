/*
 * Describes one payment on a bill as attributes of a root element with no namespace. Every amount
 * and number in it is a string.
 */
using System.Xml.Serialization;

namespace TorveTor.Core.Common.Pay.Client.PosServer.Entity
{
    /// <summary>
    /// The subclass OrderPackPayData gives these same attributes the root name Data, so a payment
    /// can be read or written under either element name.
    /// </summary>
    [XmlRoot("OrderPay", Namespace = "", IsNullable = false)]
    public class OrderPackPayInfo
    {
        /// <summary>
        /// 账单停车的时间 
        /// </summary>
        [XmlAttribute("PayNo")]
        public string PayNo { get; set; }

        /// <summary>
        /// 付款金额 
        /// </summary>
        [XmlAttribute("PayAmt")]
        public string PayAmt { get; set; }

        /// <summary>
        /// 找零金额 
        /// </summary>
        [XmlAttribute("ChangeAmt")]
        public string ChangeAmt { get; set; }

        /// <summary>
        /// POS支付卡号
        /// </summary>
        [XmlAttribute("PayCardNo")]
        public string PayCardNo { get; set; }

        /// <summary>
        /// 付款方式备注 
        /// </summary>
        [XmlAttribute("PayReamrk")]
        public string PayRemark { get; set; }

        /// <summary>
        /// 外部流水号
        /// </summary>
        [XmlAttribute("OutFlowNo")]
        public string OutFlowNo { get; set; }
    }
}
