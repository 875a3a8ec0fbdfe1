/*
 * Carries one standard item record for XmlSerializer, with every property mapped to an XML
 * attribute of the same name. Prices are decimals, and XmlSerializer writes them in invariant form
 * with a dot separator.
 */
using System.Xml.Serialization;

namespace TorveTor.Core.Common.Pay.Model.YCDBFile
{
    /// <summary>
    /// 标准菜品信息：通常用于流水中增加菜品记录，用于商品成本统计
    /// </summary>
    public class TsStdPluInfo
    {
        /// <summary>
        /// TId is an int attribute, so a non-numeric value in the XML makes deserialization throw,
        /// and a missing attribute leaves 0.
        /// </summary>
        [XmlAttribute("TId")]
        public int TId { get; set; }
        [XmlAttribute("PluNo")]
        public string PluNo { get; set; }
        [XmlAttribute("PluName")]
        public string PluName { get; set; }
        /// <summary>
        /// 数字工厂的缩写
        /// </summary>
        [XmlAttribute("PluSubName")]
        public string PluSubName { get; set; }
        [XmlAttribute("SpellName")]
        public string SpellName { get; set; }
        /// <summary>
        /// 大/小
        /// </summary>
        [XmlAttribute("ItemSize")]
        public string ItemSize { get; set; }
        [XmlAttribute("UnitName")]
        public string UnitName { get; set; }
        /// <summary>
        /// 厨房区域
        /// </summary>
        [XmlAttribute("PluArea")]
        public string PluArea { get; set; }
        /// <summary>
        /// 不使用
        /// </summary>
        [XmlAttribute("PluGrade")]
        public string PluGrade { get; set; }
        /// <summary>
        /// CostPrice and SalePrice are value types, so they are always written, even when zero, and
        /// an absent attribute reads back as 0.
        /// </summary>
        [XmlAttribute("CostPrice")]
        public decimal CostPrice { get; set; }
        [XmlAttribute("SalePrice")]
        public decimal SalePrice { get; set; }
    }
}
