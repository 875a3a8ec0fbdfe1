/*
 * Deserialization target for a ServerResult reply whose rows are DeskRowData. The status fields
 * sit directly under the root element. The rows are reached through ReturnList, then a Data
 * element, then repeated Row elements.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace SocketClient.Message
{
    /// <summary>
    /// 查询客户端安装环境设置		
    /// </summary>
    [XmlRoot("ServerResult")]
    public class ServerDeskResult
    {
        [XmlElement(ElementName = "ReturnCode")]
        public string ReturnCode { get; set; }

        /// <summary>
        /// Typed as object, so its runtime type after deserialization depends on the XML and on the
        /// types the serializer knows.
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

        /// <summary>
        /// XmlRoot here only matters when Data is serialized on its own; nested, its element name
        /// comes from the ReturnList property.
        /// </summary>
        [XmlRoot(ElementName = "Data")]
        public class Data
        {
            [XmlElement(ElementName = "Data")]
            public Row RowData { get; set; }
        }

        public class Row
        {
            /// <summary>
            /// XmlElement on a list flattens it: each Row element becomes one item, with no wrapper
            /// element around them.
            /// </summary>
            [XmlElement(ElementName = "Row")]
            public List<DeskRowData> RowData { get; set; }
        }
    }
}
