/*
 * Result type for sales detail queries. It copies the ServerResult envelope fields and types its
 * rows as DeskSaleRowData, found under ReturnList, then Data, then repeated Row elements.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace SocketClient.Message
{
    /// <summary>
    /// 查询销售明细档		
    /// </summary>
    [XmlRoot("ServerResult")]
    [XmlInclude(typeof(Data))]
    public class ServiceSaleRowResult
    {
        [XmlElement(ElementName = "ReturnCode")]
        public string ReturnCode { get; set; }

        /// <summary>
        /// Typed as object, so what it holds after deserialization depends on the XML and the types
        /// the serializer knows.
        /// </summary>
        [XmlElement(ElementName = "ReturnValue")]
        public object ReturnValue { get; set; }

        [XmlElement(ElementName = "ReturnMsg")]
        public string ReturnMsg { get; set; }

        [XmlElement(ElementName = "ReturnMsgExt")]
        public string ReturnMsgExt { get; set; }

        [XmlElement(ElementName = "SessionId")]
        public Guid SessionId { get; set; }

        [XmlElement(ElementName = "XmlTokenStr")]
        public string XmlTokenStr { get; set; }

        [XmlElement(ElementName = "ReturnList")]
        public Data ReturnList { get; set; }

        [XmlRoot(ElementName = "Data")]
        public class Data
        {
            [XmlElement(ElementName = "Data")]
            public Row RowData { get; set; }
        }

        public class Row
        {
            /// <summary>
            /// The list is flattened: each Row element becomes one DeskSaleRowData, read from its
            /// XML attributes.
            /// </summary>
            [XmlElement(ElementName = "Row")]
            public List<DeskSaleRowData> RowData { get; set; }
        }
    }
}
