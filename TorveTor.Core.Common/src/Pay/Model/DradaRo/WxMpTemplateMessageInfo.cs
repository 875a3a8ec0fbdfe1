/*
 * Describes one template message entry that XmlSerializer reads and writes. The name, short id,
 * content, type and mini-program flag are stored as XML attributes.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace TorveTor.Core.Common.Pay.Model.DradaRo
{
    /// <summary>
    /// 定义微信公众平台模板消息Info
    /// </summary>
    public class WxMpTemplateMessageInfo
    {
        /// <summary>
        /// 模板消息标题名
        /// </summary>
        [XmlAttribute("Name")]
        public string Name { get; set; }

        /// <summary>
        /// 模板消息短码
        /// </summary>
        [XmlAttribute("ShortId")]
        public string ShortId { get; set; }

        /// <summary>
        /// 模板消息内容
        /// </summary>
        [XmlAttribute("Content")]
        public string Content { get; set; }

        /// <summary>
        /// 模板消息类型
        /// </summary>
        [XmlAttribute("Type")]
        public string Type { get; set; }

        /// <summary>
        /// 是否小程序模板消息
        /// </summary>
        [XmlAttribute("IsMiniProgram")]
        public bool IsMiniProgram { get; set; }

        /// <summary>
        /// XmlIgnore keeps KeywordIdList and the template id below out of the XML, so after
        /// deserialization both stay null until code sets them.
        /// </summary>
        [XmlIgnore]
        public List<int> KeywordIdList { get; set; }

        [XmlIgnore]
        public string YcCShengHuoTemplateId { get; set; }
    }
}
