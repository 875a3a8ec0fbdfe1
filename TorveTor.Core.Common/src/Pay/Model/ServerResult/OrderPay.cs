using System.Xml.Serialization;

namespace TorveTor.Core.Common.Pay.Model.ServerResult
{
    /// <summary>
    /// 传入付款信息协议
    /// </summary>
    [XmlRoot("OrderPay", Namespace = "", IsNullable = false)]
    public class OrderPay
    {
        /// <summary>
        /// 付款方式编码
        /// </summary>
        [XmlAttribute("PayNo")]
        public string PayNo { get; set; }

        /// <summary>
        /// 该订单付款总金额
        /// </summary>
        [XmlAttribute("PayAmt")]
        public string PayAmt { get; set; }

        /// <summary>
        /// 卡内余额记录
        /// </summary>
        [XmlAttribute("PayCardNo")]
        public string PayCardNo { get; set; }

        /// <summary>
        /// 备注信息
        /// </summary>
        [XmlAttribute("PayReamrk")]
        public string PayReamrk { get; set; }

        /// <summary>
        /// 系统流水（本系统唯一）
        /// </summary>
        [XmlAttribute("OutFlowNo")]
        public string OutFlowNo { get; set; }
    }
}
