/*
 * Maps a ServerResult XML reply to an order-detail query onto an object for XmlSerializer. To the
 * fields inherited from ServerResult<string> it adds the order itself, its payment lines, and
 * customer, delivery, packaging and invoice values. Every value except the nested objects keeps
 * the raw element text, so amounts such as ShippingFee or BoxPrice are strings the caller must
 * parse.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace TorveTor.Core.Common.Pay.Model.ServerResult
{
    /// <summary>
    /// 查询订单详情 的描述
    /// </summary>
    [XmlRoot("ServerResult", Namespace = "", IsNullable = false)]
    public class ServerResultOrderDetail : ServerResult<string>
    {
        /// <summary>
        /// The XML element is OrderDetail, although the property is named after its type.
        /// </summary>
        [XmlElement("OrderDetail")]
        public ClientOrderDetail ClientOrderDetail { get; set; }
        /// <summary>
        /// Payments are read from the shape OrderPay/Data, with each Data element becoming one item
        /// of the list.
        /// </summary>
        [XmlArray("OrderPay"), XmlArrayItem("Data")]
        public List<OrderPay> OrderPay { get; set; }
        [XmlElement("CustName")]
        public string CustName { get; set; }
        [XmlElement("CustAddr")]
        public string CustAddr { get; set; }
        [XmlElement("CustRemark")]
        public string CustRemark { get; set; }
        [XmlElement("CustTel")]
        public string CustTel { get; set; }
        [XmlElement("ShippingFee")]
        public string ShippingFee { get; set; }
        [XmlElement("BoxPrice")]
        public string BoxPrice { get; set; }
        [XmlElement("BoxNum")]
        public string BoxNum { get; set; }
        [XmlElement("Income")]
        public string Income { get; set; }

        [XmlElement("DeliveryTime")]
        public string DeliveryTime { get; set; }
        [XmlElement("MtBillStatus")]
        public string MtBillStatus { get; set; }
        /// <summary>
        /// 微信OpenId
        /// </summary>
        [XmlElement("OpenId")]
        public string OpenId { get; set; }

        [XmlElement("InvoiceType")]
        public string InvoiceType { get; set; }
        [XmlElement("InvoiceTitle")]
        public string InvoiceTitle { get; set; }
        [XmlElement("TaxpayerId")]
        public string TaxpayerId { get; set; }
    }
}
