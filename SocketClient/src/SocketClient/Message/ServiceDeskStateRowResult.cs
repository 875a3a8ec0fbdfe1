/*
 * Result type for desk state queries. It repeats the ServerResult envelope fields instead of
 * inheriting them and types its rows as DeskStateRowData under ReturnList, Data and repeated Row
 * elements.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace SocketClient.Message
{
    /// <summary>
    /// 台号检索	
    /// </summary>
    [XmlRoot("ServerResult")]
    [XmlInclude(typeof(Data))]
    public class ServiceDeskStateRowResult
    {
        [XmlElement(ElementName = "ReturnCode")]
        public string ReturnCode { get; set; }

        [XmlElement(ElementName = "ReturnValue")]
        public object ReturnValue { get; set; }

        [XmlElement(ElementName = "ReturnMsg")]
        public string ReturnMsg { get; set; }

        [XmlElement(ElementName = "ReturnMsgExt")]
        public string ReturnMsgExt { get; set; }

        /// <summary>
        /// Must hold a valid GUID string when present; when the element is absent it stays
        /// Guid.Empty.
        /// </summary>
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
            /// Each Row element under the inner Data element becomes one DeskStateRowData, with no
            /// wrapper around the repeated Row elements.
            /// </summary>
            [XmlElement(ElementName = "Row")]
            public List<DeskStateRowData> RowData { get; set; }
        }
    }
}
