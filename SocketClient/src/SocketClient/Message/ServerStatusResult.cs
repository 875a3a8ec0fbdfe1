/*
 * Heartbeat reply: the ServerResult envelope plus a ParaList element whose attributes carry server
 * identification values.
 */
using System.Xml.Serialization;

namespace SocketClient.Message
{
    /// <summary>
    /// 心跳接收数据		
    /// </summary>
    [XmlRoot(ElementName = "ServerResult")]
    public class ServerStatusResult : ServerResult
    {
        /// <summary>
        /// XmlSerializer writes inherited members first, so ParaList follows the base envelope
        /// fields in the output.
        /// </summary>
        [XmlElement(ElementName = "ParaList")]
        public ParaList ParaList { get; set; }

    }

    /// <summary>
    /// 立即送出下载
    /// </summary>
    [XmlRoot(ElementName = "ParaList", Namespace = "", IsNullable = false)]
    public class ParaList
    {
        /// <summary>
        /// 伺服器DOG号		
        /// </summary>		
        [XmlAttribute("ServerDogNo")]
        public string ServerDogNo { get; set; }

        /// <summary>
        /// 伺服器系统版本号		
        /// </summary>		
        [XmlAttribute("ServerVer")]
        public string ServerVer { get; set; }
       
        /// <summary>
        /// 程序序列号		
        /// </summary>		
        [XmlAttribute("AppSerialId")]
        public string AppSerialId { get; set; }
    }
}
