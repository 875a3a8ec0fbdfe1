/*
 * General ServerResult reply envelope, with the same ReturnList, Data and Row nesting as the other
 * result types. Its row content is typed as object, so one class can carry different row kinds.
 * The XmlInclude attributes register the extra types XmlSerializer may meet in the object-typed
 * members.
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
    [XmlInclude(typeof(Data))]
    [XmlInclude(typeof(ClientDeskPayInfo))]
    public class ServerResult
    {
        [XmlElement(ElementName = "ReturnCode")]
        public string ReturnCode { get; set; }

        /// <summary>
        /// Typed as object; the XmlInclude attributes on the class let Data and ClientDeskPayInfo
        /// appear here through xsi:type.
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

        /// <summary>
        /// These XmlInclude entries let RowData hold a DeskRowData or a
        /// List&lt;DeskSaleRowData&gt;; any other runtime type fails to serialize.
        /// </summary>
        [XmlInclude(typeof(DeskRowData))]
        [XmlInclude(typeof(List<DeskSaleRowData>))]
        public class Row
        {
            /// <summary>
            /// A single Row element, not a list. Without an xsi:type marker, XmlSerializer reads
            /// object-typed content as raw XML nodes.
            /// </summary>
            [XmlElement(ElementName = "Row")]
            public object RowData { get; set; }
        }
    }
}
