/*
 * Describes one Row element whose menu fields are all read from XML attributes of that row rather
 * than from child elements. Every value stays a string, so numbers such as mnIndex and mnState
 * must be parsed by callers. Its root name Row matches the Row elements that
 * ServerResultWithReturnList reads.
 */
using System.Xml.Serialization;

namespace TorveTor.Core.Common.Pay.Model.ServerResult
{
    /// <summary>
    /// The ReturnList XML Result For  mpGetWxMpMenu Command
    /// </summary>
    [XmlRoot("Row", Namespace = "", IsNullable = false)]
    public class ServerResultReturnListWxMpMenu
    {
        [XmlAttribute("wxAppId")]
        public string WxAppId { get; set; }

        [XmlAttribute("mnId")]
        public string MnId { get; set; }

        [XmlAttribute("mnPrtId")]
        public string MnPrtId { get; set; }

        [XmlAttribute("mnType")]
        public string MnType { get; set; }

        [XmlAttribute("mnName")]
        public string MnName { get; set; }

        [XmlAttribute("mnKey")]
        public string MnKey { get; set; }

        [XmlAttribute("mnUrl")]
        public string MnUrl { get; set; }

        [XmlAttribute("mnText")]
        public string MnText { get; set; }

        [XmlAttribute("mnIndex")]
        public string MnIndex { get; set; }

        [XmlAttribute("mnState")]
        public string MnState { get; set; }
    }
}
