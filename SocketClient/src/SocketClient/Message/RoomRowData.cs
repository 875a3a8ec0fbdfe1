using System.Xml.Serialization;

namespace SocketClient.Message
{
    /// <summary>
    /// 营业场所资料		
    /// </summary>
    public class RoomRowData
    {
        /// <summary>
        /// 营业场所编号		
        /// </summary>		
        [XmlAttribute("roomno")]
        public string RoomNo { get; set; }

        /// <summary>
        /// 营业场所名称		
        /// </summary>		
        [XmlAttribute("roomName")]
        public string RoomName { get; set; }
    }
}
