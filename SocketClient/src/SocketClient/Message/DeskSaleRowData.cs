using System.Xml.Serialization;

namespace SocketClient.Message
{
    /// <summary>
    /// 銷售明細檔
    /// </summary>
    [XmlRoot(ElementName = "Row", Namespace = "", IsNullable = false)]
    public class DeskSaleRowData
    {
        /// <summary>
        /// itemseq
        /// </summary>		
        [XmlAttribute("itemseq")]
        public string ItemSeq { get; set; }

        /// <summary>
        /// bcatno
        /// </summary>		
        [XmlAttribute("bcatno")]
        public string BCatNo { get; set; }

        /// <summary>
        /// bcatname
        /// </summary>		
        [XmlAttribute("bcatname")]
        public string BCatName { get; set; }

        /// <summary>
        /// scatno
        /// </summary>		
        [XmlAttribute("scatno")]
        public string SCatNo { get; set; }

        /// <summary>
        /// scatName
        /// </summary>		
        [XmlAttribute("scatName")]
        public string SCatName { get; set; }

        /// <summary>
        /// pluno
        /// </summary>		
        [XmlAttribute("pluno")]
        public string PluNo { get; set; }

        /// <summary>
        /// pluName
        /// </summary>		
        [XmlAttribute("pluName")]
        public string PluName { get; set; }

        /// <summary>
        /// unitName
        /// </summary>		
        [XmlAttribute("unitName")]
        public string UnitName { get; set; }

        /// <summary>
        /// itemsize
        /// </summary>		
        [XmlAttribute("itemsize")]
        public string ItemSize { get; set; }

        /// <summary>
        /// saleQty
        /// </summary>		
        [XmlAttribute("saleQty")]
        public string SaleQty { get; set; }

        /// <summary>
        /// SalePrice
        /// </summary>		
        [XmlAttribute("SalePrice")]
        public string SalePrice { get; set; }

        /// <summary>
        /// MemberPrice
        /// </summary>		
        [XmlAttribute("MemberPrice")]
        public string MemberPrice { get; set; }

        /// <summary>
        /// sellWay
        /// </summary>		
        [XmlAttribute("sellWay")]
        public string SellWay { get; set; }

        /// <summary>
        /// havePrtFlag
        /// </summary>		
        [XmlAttribute("havePrtFlag")]
        public string HavePrtFlag { get; set; }

        /// <summary>
        /// 商品型态
        /// </summary>		
        [XmlAttribute("FoodType")]
        public string FoodType { get; set; }

        /// <summary>
        /// 类组
        /// </summary>		
        [XmlAttribute("FlagGroup")]
        public string FlagGroup { get; set; }

        /// <summary>
        /// discFlag
        /// </summary>		
        [XmlAttribute("discFlag")]
        public string DiscFlag { get; set; }

        /// <summary>
        /// Attribute names are matched case-sensitively against the server's XML, so mixed
        /// spellings such as scatName and SalePrice must stay exactly as written. A row without
        /// this attribute leaves FromWxOpenId null.
        /// </summary>
        [XmlAttribute("FromWxOpenId")]
        public string FromWxOpenId { get; set; }

        /// <summary>
        /// Like every field in this row, FmText is kept as the raw attribute string; nothing is
        /// trimmed or checked during deserialization.
        /// </summary>
        [XmlAttribute("FmText")]
        public string FmText { get; set; }

        /// <summary>
        /// TasteAmt is a string, not a number, so a malformed amount still deserializes and only
        /// fails where a caller parses it.
        /// </summary>
        [XmlAttribute("TasteAmt")]
        public string TasteAmt { get; set; }
    }
}
