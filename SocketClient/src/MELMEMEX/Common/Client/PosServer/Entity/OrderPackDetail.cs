using System.Xml.Serialization;

namespace MELMEMEX.Common.Client.PosServer.Entity
{
    /// <summary>
    /// One order line, bound to XML attributes. The attribute names are case-sensitive and their
    /// casing is mixed, e.g. "foodNo" next to "FoodType", so they must match the wire format
    /// exactly. Quantities, prices and flags stay strings and are not parsed or checked here. Flag
    /// values such as 'Y'/'N' and the FoodType codes are only described in comments.
    /// </summary>
    public class OrderPackDetail
    {
        /// <summary>
        /// 款号操作顺序
        /// </summary>
        [XmlAttribute("ItemSeq")]
        public string ItemSeq { get; set; }

        /// <summary>
        /// 款号
        /// </summary>
        [XmlAttribute("foodNo")]
        public string FoodNo { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        [XmlAttribute("foodName")]
        public string FoodName { get; set; }

        /// <summary>
        /// 款式类型 'S':单款,'P':组合,'M':套菜
        /// </summary>
        [XmlAttribute("FoodType")]
        public string FoodType { get; set; }

        /// <summary>
        /// 规格
        /// </summary>
        [XmlAttribute("ItemSize")]
        public string ItemSize { get; set; }

        /// <summary>
        /// 数量
        /// </summary>
        [XmlAttribute("SaleQty")]
        public string SaleQty { get; set; }

        /// <summary>
        /// 单价
        /// </summary>
        [XmlAttribute("SalePrice")]
        public string SalePrice { get; set; }

        /// <summary>
        /// 套菜号
        /// </summary>
        [XmlAttribute("SuitNo")]
        public string SuitNo { get; set; }

        /// <summary>
        /// 原款号
        /// </summary>
        [XmlAttribute("OrgFoodNo")]
        public string OrgFoodNo { get; set; }

        /// <summary>
        /// 套菜内款序号
        /// </summary>
        [XmlAttribute("SuitIndex")]
        public string SuitIndex { get; set; }

        /// <summary>
        /// 口味定义
        /// </summary>
        [XmlAttribute("TasteDef")]
        public string TasteDef { get; set; }

        /// <summary>
        /// 手输口味
        /// </summary>
        [XmlAttribute("TasteManual")]
        public string TasteManual { get; set; }

        /// <summary>
        /// 已打印标记 'Y' or 'N'
        /// </summary>
        [XmlAttribute("PrintState")]
        public string PrintState { get; set; }

        /// <summary>
        /// 临时款标记 'Y' or 'N'
        /// </summary>
        [XmlAttribute("TempFoodFlag")]
        public string TempFoodFlag { get; set; }

        /// <summary>
        /// 变价菜标记 'Y' or 'N'
        /// </summary>
        [XmlAttribute("CurrpriceFlag")]
        public string CurrpriceFlag { get; set; }

        /// <summary>
        /// 微餐厅会员OepnID
        /// </summary>
        [XmlAttribute("FromWxOpenId")]
        public string FromWxOpenId { get; set; }

        /// <summary>
        /// 整单折扣金额=菜品折扣+整单折扣
        /// </summary>
        [XmlAttribute("DiscAmt")]
        public string DiscAmt { get; set; }
    }
}
