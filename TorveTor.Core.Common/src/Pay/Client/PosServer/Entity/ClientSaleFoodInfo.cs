/*
 * Holds one sold item row from a POS server XML reply, filled by ClientSaleFoodInfoParser using
 * the attribute names given here. Flag and UseMemberPrice are marked XmlIgnore, so they never come
 * from the XML and keep their defaults until code sets them.
 */
using System.Xml.Serialization;

namespace TorveTor.Core.Common.Pay.Client.PosServer.Entity
{
    public class ClientSaleFoodInfo
    {
        [XmlAttribute("pluName")]
        public string PluName { get; set; }

        [XmlAttribute("saleQty")]
        public string SaleQty { get; set; }

        [XmlAttribute("unitName")]
        public string UnitName { get; set; }

        [XmlAttribute("SalePrice")]
        public string SalePrice { get; set; }

        [XmlAttribute("MemberPrice")]
        public string MemberPrice { get; set; }

        [XmlAttribute("FromWxOpenId")]
        public string FromWxOpenId { get; set; }

        /// <summary>
        /// The attribute name pluno differs from the property name FoodNo. The parser reads the
        /// same name.
        /// </summary>
        [XmlAttribute("pluno")]
        public string FoodNo { get; set; }

        [XmlAttribute("FoodType")]
        public string FoodType { get; set; }

        [XmlAttribute("TasteAmt")]
        public string TasteAmt { get; set; }

        [XmlAttribute("discFlag")]
        public string DiscFlag { get; set; }

        /// <summary>
        /// 标识符，用于客户端传递的菜目信息后区分是追加菜目还是取消菜目
        /// 0=取消菜目，1=追加菜目
        /// </summary>
        [XmlIgnore]
        public int Flag { get; set; }

        /// <summary>
        /// The parser never sets this property, so it stays false unless a caller assigns it.
        /// </summary>
        [XmlIgnore]
        public bool UseMemberPrice { get; set; }
    }
}
